using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The test mode's screenshot panel. While its functions are active: Space captures the screen at
/// the resolution multiplier into the player's data folder, C turns the free-fly camera on and
/// off; in free fly WASDQE move the current camera, the right mouse button turns it and the middle
/// one pans it, with the clip planes and field of view of the fields. A field that does not parse
/// keeps its last value.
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
	private float superSize = 1f;
	private float cameraMovementSpeed = 1f;
	private float cameraLookAroundSpeed = 1f;
	private float nearClipPlane = 0.3f;
	private float farClipPlane = 1000f;
	private float fieldOfView = 60f;

	public virtual void ActivateFunctions(bool state)
	{
		functionsActive = state;
	}

	public virtual bool GetFreeFlyCameraStatus()
	{
		return freeFlyCamera;
	}

	public virtual void Update()
	{
		if (!functionsActive)
			return;
		superSize = ParseValue(superSizeValue, superSize);
		cameraMovementSpeed = ParseValue(cameraMovementSpeedValue, cameraMovementSpeed);
		cameraLookAroundSpeed = ParseValue(cameraLookAroundSpeedValue, cameraLookAroundSpeed);
		nearClipPlane = ParseValue(nearClipPlaneValue, nearClipPlane);
		farClipPlane = ParseValue(farClipPlaneValue, farClipPlane);
		fieldOfView = ParseValue(fieldOfViewValue, fieldOfView);
		if (Input.GetKeyDown(KeyCode.Space))
			Application.CaptureScreenshot(Path.Combine(Application.persistentDataPath, "Screenshot_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".png"), (int)superSize);
		if (Input.GetKeyDown(KeyCode.C))
			freeFlyCamera = !freeFlyCamera;
		kCameraControl cameraControl = k.cameraManager ? k.cameraManager.GetCurrentCamera() : null;
		if (freeFlyCamera && cameraControl)
			FreeFly(cameraControl);
	}

	public virtual void FreeFly(kCameraControl cameraControl)
	{
		Transform cameraTransform = cameraControl.transform;
		Vector3 move = new Vector3(Axis(KeyCode.D, KeyCode.A), Axis(KeyCode.E, KeyCode.Q), Axis(KeyCode.W, KeyCode.S));
		cameraTransform.position = cameraTransform.position + cameraTransform.rotation * move * (cameraMovementSpeed * Time.deltaTime);
		Vector3 mouse = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0f);
		if (Input.GetMouseButton(1))
		{
			Vector3 angles = cameraTransform.eulerAngles;
			cameraTransform.eulerAngles = new Vector3(angles.x - mouse.y * cameraLookAroundSpeed, angles.y + mouse.x * cameraLookAroundSpeed, 0f);
		}
		if (Input.GetMouseButton(2))
			cameraTransform.position = cameraTransform.position - cameraTransform.rotation * mouse * cameraMovementSpeed;
		cameraControl.camera.nearClipPlane = nearClipPlane;
		cameraControl.camera.farClipPlane = farClipPlane;
		cameraControl.camera.fieldOfView = fieldOfView;
	}

	private float Axis(KeyCode positive, KeyCode negative)
	{
		return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
	}

	private float ParseValue(string text, float lastValue)
	{
		float value;
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : lastValue;
	}
}
