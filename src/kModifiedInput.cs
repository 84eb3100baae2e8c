using System;
using UnityEngine;

/// <summary>
/// Keeps the pointer's position before and after a component handles it, so the movement it
/// used up can be told from the rest.
/// </summary>
[Serializable]
public class kModifiedInput : kAsset
{
	[NonSerialized] public Vector3 oldMousePosition;
	[NonSerialized] public Vector3 newMousePosition;
	[NonSerialized] public int oldTouchCount;
	[NonSerialized] public int newTouchCount;

	public virtual void StoreOldAxes()
	{
		oldMousePosition = Input.mousePosition;
		oldTouchCount = Input.touchCount;
	}

	public virtual void StoreNewAxes()
	{
		newMousePosition = Input.mousePosition;
		newTouchCount = Input.touchCount;
	}
}
