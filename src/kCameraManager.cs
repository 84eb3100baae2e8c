/*
 * Keeps two pieces of state that every change goes through: the cameras array with cameraIndex
 * into it, and at most one running TransitionStruct. A cut updates the index at once in SwitchTo.
 * Match, a faded Switch or any other CreateTransitionStruct caller enables the target at once, but
 * cameraIndex stays on the old camera until Update completes the transition and calls MakeCurrent.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Knows the scene's cameras and the current one. Switch cuts to a camera, Match flies to it, and
/// a transition made with CreateTransitionStruct runs its smoothTime from 0 to 1 over the frames.
/// Start makes the first camera current as Switch does, so every listener knows it.
/// Each change raises OnBeforeCameraChange and OnCameraChanged with (from, to, change method,
/// flying, fading).
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/CameraManager")]
public class kCameraManager : kAsset
{
	public kCameraControl[] cameras = new kCameraControl[0];
	public int cameraIndex;
	public bool loaderCameraScreenshotFade;
	private TransitionStruct currentTransition;

	public override void Start()
	{
		// Cameras that woke before k.cameraManager was set never registered, so the scene is
		// searched again; AddCamera ignores those already listed.
		foreach (kCameraControl cameraControl in FindObjectsOfType(typeof(kCameraControl)))
			AddCamera(cameraControl);
		// cameraIndex starts at 0, so this cuts to the first camera; with no cameras SwitchTo gets
		// null and does nothing.
		SwitchTo(GetCurrentCamera());
	}

	public virtual void AddCamera(kCameraControl cameraControl)
	{
		if (!cameras.Contains(cameraControl))
			cameras = cameras.Concat(new kCameraControl[] { cameraControl }).ToArray();
	}

	public virtual void RemoveCamera(kCameraControl cameraControl)
	{
		kCameraControl current = GetCurrentCamera();
		cameras = cameras.Where(c => c != cameraControl).ToArray();
		// If the removed camera was current, IndexOf gives -1 and Max turns it into 0. Example:
		// with A, B, C and index 2 (C), removing A leaves B, C and index 1, still C.
		cameraIndex = Mathf.Max(0, GetCameraIndex(current));
	}

	public virtual kCameraControl GetCurrentCamera()
	{
		return cameras.Length > 0 ? cameras[Mathf.Clamp(cameraIndex, 0, cameras.Length - 1)] : null;
	}

	public virtual int GetCurrentCameraIndex()
	{
		return cameraIndex;
	}

	public virtual int GetCameraIndex(kCameraControl cameraControl)
	{
		return Array.IndexOf(cameras, cameraControl);
	}

	public virtual TransitionStruct GetCurrentTransition()
	{
		return currentTransition;
	}

	public virtual bool GetLoaderCameraScreenshotFade()
	{
		return loaderCameraScreenshotFade;
	}

	/// <summary>
	/// An index past either end wraps around.
	/// </summary>
	private kCameraControl GetCamera(int index)
	{
		// With 3 cameras, -1 gives (-1 % 3 + 3) % 3 = 2, the last camera, and 4 gives 1.
		return cameras.Length > 0 ? cameras[(index % cameras.Length + cameras.Length) % cameras.Length] : null;
	}

	private kCameraControl GetCamera(string cameraName)
	{
		// Destroyed entries are skipped. When no name matches this is null, and SwitchTo and
		// MatchTo then change nothing.
		return cameras.FirstOrDefault(c => c && c.name == cameraName);
	}

	public virtual void Switch(int index)
	{
		SwitchTo(GetCamera(index));
	}

	public virtual void Switch(string cameraName)
	{
		SwitchTo(GetCamera(cameraName));
	}

	public virtual void Switch(string cameraName, FadingMethod fadingMethod)
	{
		kCameraControl from = GetCurrentCamera();
		kCameraControl to = GetCamera(cameraName);
		if (!to)
			return;
		if (fadingMethod == FadingMethod.None)
		{
			SwitchTo(to);
			return;
		}
		// The fade speed comes from the camera being left. With no flight, GetSpeed uses it per
		// second: fadingSpeed 2 ends the fade in half a second.
		CreateTransitionStruct(from, to, TransitionType.FadingSwitch, CreateFadingStruct(from, to, fadingMethod, from.fadingSpeed, null), null, null, new TransitionFadeSettings(), null);
	}

	public virtual void Match(int index)
	{
		MatchTo(GetCamera(index));
	}

	public virtual void Match(string cameraName)
	{
		MatchTo(GetCamera(cameraName));
	}

	private void MatchTo(kCameraControl to)
	{
		kCameraControl from = GetCurrentCamera();
		// Match always turns and uses the leaving camera's flying settings. Speed 1 over a length
		// of 4 units gives GetSpeed 0.25, so four seconds.
		if (to)
			CreateTransitionStruct(from, to, TransitionType.Match, null, CreateFlyingStruct(from, to, from.flyingSpeed, from.flyingInterpolation, from.flyingMethod, true), null, new TransitionFadeSettings(), null);
	}

	private void SwitchTo(kCameraControl to)
	{
		if (!to)
			return;
		kCameraControl from = GetCurrentCamera();
		// A cut drops any running transition, so Update never finishes it later and makes its
		// camera current.
		currentTransition = null;
		k.events.DoBeforeCameraChange(from, to, CameraChangeMethod.Switch, null, null);
		MakeCurrent(from, to);
		k.events.DoCameraChanged(from, to, CameraChangeMethod.Switch, null, null);
	}

	private void MakeCurrent(kCameraControl from, kCameraControl to)
	{
		// The from != to test keeps the camera on when cutting to the one already current.
		if (from && from != to)
			from.camera.enabled = false;
		to.camera.enabled = true;
		// If to is not in cameras this stores -1, which GetCurrentCamera clamps to the first
		// camera.
		cameraIndex = GetCameraIndex(to);
	}

	public virtual FadingStruct CreateFadingStruct(kCameraControl from, kCameraControl to, FadingMethod method, float speed, Texture2D texture)
	{
		return new FadingStruct(from, to, method, speed, texture);
	}

	public virtual FlyingStruct CreateFlyingStruct(kCameraControl from, kCameraControl to, float speed, FlyingInterpolation interpolation, FlyingMethod method, bool turn)
	{
		return new FlyingStruct(from, to, speed, interpolation, method, turn);
	}

	/// <summary>
	/// Starts the transition, in place of one already running.
	/// </summary>
	public virtual TransitionStruct CreateTransitionStruct(kCameraControl from, kCameraControl to, TransitionType type, FadingStruct fader, FlyingStruct flyingStruct, Transform lookAtTarget, TransitionFadeSettings settings, GameObject callbackObject)
	{
		TransitionStruct transition = new TransitionStruct();
		transition.fromCamera = from;
		transition.toCamera = to;
		transition.type = type;
		transition.fader = fader;
		transition.flyingStruct = flyingStruct;
		transition.lookAtTarget = lookAtTarget;
		transition.settings = settings;
		transition.callbackObject = callbackObject;
		// A transition already running is replaced without ending, so its callbackObject never
		// gets OnTransitionEnd.
		currentTransition = transition;
		k.events.DoBeforeCameraChange(from, to, transition.GetChangeMethod(), flyingStruct, fader);
		// The target is enabled now so it renders during the flight or fade.
		to.camera.enabled = true;
		return transition;
	}

	public override void Update()
	{
		// The transition is held in a local so it can still be used after the field is cleared
		// below.
		TransitionStruct transition = currentTransition;
		if (transition == null)
			return;
		// Clamp01 stops smoothTime at 1, so the end step runs once. At speed 0.25 and 60 frames
		// per second, each frame adds about 0.0042.
		transition.smoothTime = Mathf.Clamp01(transition.smoothTime + Time.deltaTime * transition.GetSpeed());
		if (transition.flyingStruct != null)
		{
			transition.flyingStruct.Step(transition.smoothTime);
			// LookAt runs after Step, so it replaces the Slerp rotation whenever a look-at target
			// is set.
			if (transition.lookAtTarget)
				transition.flyingStruct.interpolatedCamera.transform.LookAt(transition.lookAtTarget.position);
		}
		if (transition.fader != null)
			transition.fader.alpha = transition.smoothTime;
		if (transition.smoothTime >= 1f)
		{
			// The field is cleared before the events and callback, so a handler that starts a new
			// transition keeps it.
			currentTransition = null;
			MakeCurrent(transition.fromCamera, transition.toCamera);
			k.events.DoCameraChanged(transition.fromCamera, transition.toCamera, transition.GetChangeMethod(), transition.flyingStruct, transition.fader);
			if (transition.callbackObject)
				transition.callbackObject.SendMessage("OnTransitionEnd", transition, SendMessageOptions.DontRequireReceiver);
		}
	}
}
