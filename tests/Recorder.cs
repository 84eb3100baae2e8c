// Test helper: a component that keeps the events it receives, as a scene object would get them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each handler stores its event name with its arguments in arrival order, so tests can check both
/// what was sent and how often. The handlers are public methods named after the messages, as
/// Unity's name-based SendMessage delivery needs.
/// </summary>
public class Recorder : MonoBehaviour
{
	public List<KeyValuePair<string, object[]>> events = new List<KeyValuePair<string, object[]>>();
	/// <summary>
	/// Adds a fresh recorder on its own GameObject, so it sees only events sent after this call.
	/// </summary>
	public static Recorder Add() { return (Recorder)new GameObject("Recorder").AddComponent(typeof(Recorder)); }
	void Keep(string name, object[] args) { events.Add(new KeyValuePair<string, object[]>(name, args)); }
	/// <summary>
	/// Returns the argument arrays for one event name in arrival order. The list is built anew on
	/// each call, so events arriving later are not added to it.
	/// </summary>
	public List<object[]> Of(string name) { return events.FindAll(e => e.Key == name).ConvertAll(e => e.Value); }
	public void OnReady(object[] args) { Keep("OnReady", args); }
	public void OnExternalLoaded(object[] args) { Keep("OnExternalLoaded", args); }
	public void OnRelatedUpdated(object[] args) { Keep("OnRelatedUpdated", args); }
	public void OnExecuteRelated(object[] args) { Keep("OnExecuteRelated", args); }
	public void OnSkinChanged(object[] args) { Keep("OnSkinChanged", args); }
	public void OnScreenResize(object[] args) { Keep("OnScreenResize", args); }
	public void OnScreenOrientationChanged(object[] args) { Keep("OnScreenOrientationChanged", args); }
	public void OnScreenshot(object[] args) { Keep("OnScreenshot", args); }
	public void OnScreenshotTaken(object[] args) { Keep("OnScreenshotTaken", args); }
	public void OnExerciseShotTaken(object[] args) { Keep("OnExerciseShotTaken", args); }
	public void OnBeforeCameraChange(object[] args) { Keep("OnBeforeCameraChange", args); }
	public void OnCameraChanged(object[] args) { Keep("OnCameraChanged", args); }
	public void OnHasAccessToScene(object[] args) { Keep("OnHasAccessToScene", args); }
	public void OnExecuteMenu3D(object[] args) { Keep("OnExecuteMenu3D", args); }
	public void OnText2DClick(object[] args) { Keep("OnText2DClick", args); }
	public void OnControlButtonClick(object[] args) { Keep("OnControlButtonClick", args); }
	public void LoadBundle(object[] args) { Keep("LoadBundle", args); }
	public void ClearCache(object[] args) { Keep("ClearCache", args); }
	/// <summary>
	/// The string array is kept as the object array through array covariance, which is how the
	/// loader test compares it with a string array.
	/// </summary>
	public void SetupLogo(string[] args) { Keep("SetupLogo", args); }
	/// <summary>
	/// The single string is wrapped in a one-element array to fit the stored shape.
	/// </summary>
	public void SetAnswer(string answer) { Keep("SetAnswer", new object[] { answer }); }
}
