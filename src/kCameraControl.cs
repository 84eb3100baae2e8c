using System;
using UnityEngine;

/// <summary>
/// Base of the program's cameras: the target, the transition settings, and zooming by the
/// ZoomMethod within viewSizeMin..viewSizeMax. A zoom past a limit activates that limit's
/// overflow event object, when CameraZoomOverflowSettings handed one over.
/// </summary>
[Serializable]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Teltatix Assets NG/Camera/CameraControl")]
public class kCameraControl : kAsset
{
	public Transform target;
	public ZoomMethod zoomMethod = ZoomMethod.Position;
	public float viewSizeMin = 1f;
	public float viewSizeMax = 100f;
	public float fadingSpeed = 2f;
	public float flyingSpeed = 1f;
	public FlyingInterpolation flyingInterpolation = FlyingInterpolation.SmoothStep;
	public FlyingMethod flyingMethod = FlyingMethod.Direct;
	[NonSerialized] public Texture2D backgroundTexture;
	[NonSerialized] public Vector3 originalPosition;
	[NonSerialized] public Quaternion originalRotation = Quaternion.identity;
	[NonSerialized] public float originalFieldOfView = 60f;
	[NonSerialized] public Vector3 originalTargetPosition;
	private GameObject overflowMinEvent;
	private GameObject overflowMaxEvent;

	public override void Awake()
	{
		UpdateCameraOriginals();
		if (target)
			UpdateTargetOriginals();
		if (k.cameraManager)
			k.cameraManager.AddCamera(this);
	}

	public virtual void OnDestroy()
	{
		if (k.cameraManager)
			k.cameraManager.RemoveCamera(this);
	}

	public virtual void UpdateCameraOriginals()
	{
		originalPosition = transform.position;
		originalRotation = transform.rotation;
		originalFieldOfView = camera.fieldOfView;
	}

	public virtual void UpdateTargetOriginals()
	{
		originalTargetPosition = target.position;
	}

	public virtual void SetOverflowMinEvent(GameObject eventObject)
	{
		overflowMinEvent = eventObject;
	}

	public virtual void SetOverflowMaxEvent(GameObject eventObject)
	{
		overflowMaxEvent = eventObject;
	}

	/// <summary>
	/// The distance to the target, the field of view or the orthographic size, by zoomMethod.
	/// </summary>
	public virtual float GetViewSize()
	{
		if (zoomMethod == ZoomMethod.FieldOfView)
			return camera.fieldOfView;
		if (zoomMethod == ZoomMethod.Orthographic)
			return camera.orthographicSize;
		return target ? Vector3.Distance(transform.position, target.position) : 0f;
	}

	public virtual void SetViewSize(float size)
	{
		if (zoomMethod == ZoomMethod.FieldOfView)
			camera.fieldOfView = size;
		else if (zoomMethod == ZoomMethod.Orthographic)
			camera.orthographicSize = size;
		else if (target)
			transform.position = target.position - transform.forward * size;
	}

	/// <summary>
	/// A positive amount zooms in (makes the view size smaller).
	/// </summary>
	public virtual void Zoom(float amount)
	{
		float size = GetViewSize() - amount;
		if (size < viewSizeMin)
		{
			size = viewSizeMin;
			if (overflowMinEvent)
				overflowMinEvent.SetActive(true);
		}
		else if (size > viewSizeMax)
		{
			size = viewSizeMax;
			if (overflowMaxEvent)
				overflowMaxEvent.SetActive(true);
		}
		SetViewSize(size);
	}
}
