using System;
using UnityEngine;

/// <summary>
/// A camera carried by a character controller.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Camera/CameraFirstPerson")]
public class kCameraFirstPerson : kCameraControl
{
	public CharacterController controller;
}
