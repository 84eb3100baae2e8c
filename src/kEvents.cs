/*
 * Delivers named events to the active objects of the scene by message broadcast. DoEvent searches
 * all game objects, keeps the roots and calls BroadcastMessage on each, which reaches the root and
 * its children, so any component with a method of that name taking one object[] gets the call.
 * Receivers read arguments by position, as kHint.OnText2DClick casts @params[0]. The typed DoX
 * wrappers only fix the event name and pack their arguments.
 */
using System;
using UnityEngine;

/// <summary>
/// Each DoX raises "OnX" with its arguments as one object[] on every object in the scene.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Events")]
public class kEvents : kAsset
{
	public bool logEvents;

	public virtual void DoEvent(string eventName, object[] args)
	{
		// This log goes through kLog.HandleLog, which raises OnLogChanged through DoEvent and logs
		// again; kLog's raising flag stops that loop after one round.
		if (logEvents)
			Debug.Log("Event: " + eventName);
		// FindObjectsOfType returns only active objects, and it scans the whole scene on every
		// event.
		foreach (GameObject root in FindObjectsOfType(typeof(GameObject)))
		{
			// Only roots broadcast, because a broadcast already reaches every descendant; sending
			// from children too would deliver the event more than once.
			if (root.transform.parent == null)
				root.BroadcastMessage(eventName, args, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The name is used as given, with no "On" prefix added.
	/// </summary>
	public virtual void DoCustomEvent(string eventName, object[] args) { DoEvent(eventName, args); }
	public virtual void DoReady() { DoEvent("OnReady", new object[0]); }
	public virtual void DoSkinChanged() { DoEvent("OnSkinChanged", new object[0]); }
	public virtual void DoLogChanged(string condition, string stackTrace, LogType type) { DoEvent("OnLogChanged", new object[] { condition, stackTrace, type }); }
	public virtual void DoExternalLoaded(string id, string url, FileType type, ExternalFileStruct file) { DoEvent("OnExternalLoaded", new object[] { id, url, type, file }); }
	public virtual void DoBeforeCameraChange(kCameraControl from, kCameraControl to, CameraChangeMethod method, FlyingStruct flying, FadingStruct fading) { DoEvent("OnBeforeCameraChange", new object[] { from, to, method, flying, fading }); }
	public virtual void DoCameraChanged(kCameraControl from, kCameraControl to, CameraChangeMethod method, FlyingStruct flying, FadingStruct fading) { DoEvent("OnCameraChanged", new object[] { from, to, method, flying, fading }); }
	public virtual void DoExecuteRelated(RelatedStruct related) { DoEvent("OnExecuteRelated", new object[] { related }); }
	/// <summary>
	/// Same event name as the one-argument overload, so receivers of OnExecuteRelated see arrays of
	/// length one or two.
	/// </summary>
	public virtual void DoExecuteRelated(RelatedStruct related, string targetObjectId) { DoEvent("OnExecuteRelated", new object[] { related, targetObjectId }); }
	public virtual void DoExecuteMenu3D() { DoEvent("OnExecuteMenu3D", new object[0]); }
	public virtual void DoRelatedUpdated(bool hasRelated) { DoEvent("OnRelatedUpdated", new object[] { hasRelated }); }
	public virtual void DoText2DClick(kText2D text, TextRegion region) { DoEvent("OnText2DClick", new object[] { text, region }); }
	public virtual void DoText3DClick(kText3D text, TextRegion region) { DoEvent("OnText3DClick", new object[] { text, region }); }
	public virtual void DoControlButtonClick(ControlButtonStruct button, ControlButtonStruct lastButton) { DoEvent("OnControlButtonClick", new object[] { button, lastButton }); }
	public virtual void DoScreenOrientationChanged(ScreenOrientation from, ScreenOrientation to) { DoEvent("OnScreenOrientationChanged", new object[] { from, to }); }
	public virtual void DoScreenResize(VirtualScreenRect rect, int width, int height, bool physicalOnly) { DoEvent("OnScreenResize", new object[] { rect, width, height, physicalOnly }); }
	public virtual void DoScreenshot(Texture2D texture) { DoEvent("OnScreenshot", new object[] { texture }); }
	public virtual void DoScreenshotModeEnabled(ImageDropType type) { DoEvent("OnScreenshotModeEnabled", new object[] { type }); }
	public virtual void DoScreenshotModeDisabled() { DoEvent("OnScreenshotModeDisabled", new object[0]); }
	public virtual void DoScreenshotTaken() { DoEvent("OnScreenshotTaken", new object[0]); }
	public virtual void DoExerciseShotTaken() { DoEvent("OnExerciseShotTaken", new object[0]); }
}
