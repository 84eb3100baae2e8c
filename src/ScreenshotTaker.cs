using System;
using UnityEngine;

/// <summary>
/// Settings of the test mode's screenshot panel, as the text fields edit them.
/// </summary>
[Serializable]
public class ScreenshotTaker : MonoBehaviour
{
	public string superSizeValue = "1";
	public string cameraMovementSpeedValue = "1";
	public string cameraLookAroundSpeedValue = "1";
	public string nearClipPlaneValue = "0.3";
	public string farClipPlaneValue = "1000";
	public string fieldOfViewValue = "60";
	public bool functionsActive;
	public bool freeFlyCamera;

	public virtual void ActivateFunctions(bool state)
	{
		functionsActive = state;
	}

	public virtual bool GetFreeFlyCameraStatus()
	{
		return freeFlyCamera;
	}
}
