using System;
using UnityEngine;

/// <summary>
/// A camera that stays where the scene puts it.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Camera/CameraFixed")]
public class kCameraFixed : kCameraControl
{
}
