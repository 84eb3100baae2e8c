using System;

/// <summary>
/// How a camera transition fades.
/// </summary>
[Serializable]
public enum FadingMethod
{
	None,
	CameraView,
}
