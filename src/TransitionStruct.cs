using System;
using UnityEngine;

/// <summary>
/// Settings of a transition: speedMultiplier scales its speed.
/// </summary>
[Serializable]
public class TransitionFadeSettings
{
	public float speedMultiplier = 1f;
}

/// <summary>
/// A camera change that takes frames: smoothTime runs from 0 to 1 per second at its flight's speed
/// over the flight's length (without a flight or its length, at its fade's speed per second). A
/// lookAtTarget turns the flying camera to it; a callbackObject gets OnTransitionEnd when it ends.
/// </summary>
[Serializable]
public class TransitionStruct
{
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public TransitionType type;
	public FadingStruct fader;
	public FlyingStruct flyingStruct;
	public Transform lookAtTarget;
	public TransitionFadeSettings settings;
	public GameObject callbackObject;
	public float smoothTime;

	public virtual float GetSpeed()
	{
		float speed = flyingStruct != null && flyingStruct.length > 0f ? flyingStruct.speed / flyingStruct.length : fader != null ? fader.speed : 1f;
		return speed * (settings != null ? settings.speedMultiplier : 1f);
	}

	public virtual CameraChangeMethod GetChangeMethod()
	{
		return type == TransitionType.Match || type == TransitionType.FadingMatch ? CameraChangeMethod.Match : CameraChangeMethod.Switch;
	}
}
