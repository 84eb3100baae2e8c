using System;
using UnityEngine;

[Serializable]
public enum FlyingInterpolation
{
	Linear,
	SmoothStep,
}

[Serializable]
public enum FlyingMethod
{
	Direct,
}

/// <summary>
/// A flight: interpolatedCamera moves and turns from the start pose (the camera it leaves) to its
/// own original pose as the transition's smoothTime goes from 0 to 1. Its speed is in scene units
/// per second over its length.
/// </summary>
[Serializable]
public class FlyingStruct
{
	public kCameraControl fromCamera;
	public kCameraControl interpolatedCamera;
	public float speed;
	public FlyingInterpolation interpolation;
	public FlyingMethod method;
	public bool turn;
	public Vector3 startPosition;
	public Quaternion startRotation;
	public float length;

	public FlyingStruct(kCameraControl _fromCamera, kCameraControl _toCamera, float _speed, FlyingInterpolation _interpolation, FlyingMethod _method, bool _turn)
	{
		fromCamera = _fromCamera;
		interpolatedCamera = _toCamera;
		speed = _speed;
		interpolation = _interpolation;
		method = _method;
		turn = _turn;
		startPosition = _fromCamera.transform.position;
		startRotation = _fromCamera.transform.rotation;
		length = Vector3.Distance(startPosition, _toCamera.originalPosition);
	}

	public virtual void Step(float smoothTime)
	{
		float t = interpolation == FlyingInterpolation.SmoothStep ? Mathf.SmoothStep(0f, 1f, smoothTime) : smoothTime;
		interpolatedCamera.transform.position = Vector3.Lerp(startPosition, interpolatedCamera.originalPosition, t);
		if (turn)
			interpolatedCamera.transform.rotation = Quaternion.Slerp(startRotation, interpolatedCamera.originalRotation, t);
	}
}
