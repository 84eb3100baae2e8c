/*
 * Each method forwards one player-wide setting to the engine or the shared k services.
 */
using System;
using UnityEngine;

/// <summary>
/// Player-wide controls: frame rate, full screen and mute.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Control")]
public class kControl : kAsset
{
	public string editorVersion = string.Empty;

	public virtual void SetFrameRate(int frameRate)
	{
		// Unity treats -1 as the platform default rate.
		Application.targetFrameRate = frameRate;
	}

	public virtual void SetFullScreen(bool state)
	{
		k.screen.SwitchToFullScreen(state);
	}

	public virtual void SetMute(bool state)
	{
		k.audioListener.mute = state;
		k.audioListener.SetMasterVolume(k.audioListener.GetMasterVolume());
	}
}
