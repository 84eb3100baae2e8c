using System;

/// <summary>
/// A view size and the cameras CameraViewSizeSettingsLock sets it on; name is rebuilt from them.
/// </summary>
[Serializable]
public class CameraViewSizeSettingsStruct
{
	public string name;
	public kCameraControl[] cameras;
	public float viewSize;

	public CameraViewSizeSettingsStruct()
	{
		name = string.Empty;
		cameras = new kCameraControl[0];
		viewSize = 5f;
	}
}
