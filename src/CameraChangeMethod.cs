using System;

/// <summary>
/// How kCameraManager went to a camera: cut to it, or moved into its place.
/// </summary>
[Serializable]
public enum CameraChangeMethod
{
	Switch,
	Match,
}
