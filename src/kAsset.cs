using System;
using UnityEngine;

/// <summary>
/// Base of the program's components: the engine messages, and the handlers kEvents raises, all
/// virtual and empty until a component overrides them.
/// </summary>
[Serializable]
public class kAsset : MonoBehaviour
{
	public virtual void Awake() {}
	public virtual void Start() {}
	public virtual void Update() {}
	public virtual void OnGUI() {}
	public virtual void OnDisable() {}
	public virtual void OnDrawGizmos() {}
	public virtual void Main() {}
	public virtual void Initialize() {}

	// Event handlers, reached through kEvents
	public virtual void OnSkinChanged() {}
	public virtual void OnExternalLoaded(object[] @params) {}
	public virtual void OnLogChanged(params object[] @params) {}
	public virtual void OnBeforeCameraChange(params object[] @params) {}
	public virtual void OnExecuteRelated() {}
	public virtual void OnExecuteMenu3D() {}
	public virtual void OnText2DClick(object[] @params) {}
	public virtual void OnText3DClick(object[] @params) {}
	public virtual void OnScreenshotModeEnabled(object[] @params) {}
	public virtual void OnScreenshotModeDisabled() {}

	public virtual string GetClassName()
	{
		return GetType().Name;
	}

	public virtual bool InitializingInProgress()
	{
		return false;
	}
}
