using System;
using UnityEngine;

/// <summary>
/// A fade from one camera's view to another's; alpha follows the transition's smoothTime.
/// </summary>
[Serializable]
public class FadingStruct
{
	public kCameraControl fromCamera;
	public kCameraControl targetCamera;
	public FadingMethod method;
	public float speed;
	public Texture2D texture;
	public float alpha;

	public FadingStruct(kCameraControl _fromCamera, kCameraControl _targetCamera, FadingMethod _method, float _speed, Texture2D _texture)
	{
		fromCamera = _fromCamera;
		targetCamera = _targetCamera;
		method = _method;
		speed = _speed;
		texture = _texture;
	}
}
