using System;
using UnityEngine;

/// <summary>
/// The master volume, applied to the engine's listener unless muted.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/AudioListener")]
public class kAudioListener : kAsset
{
	public float masterVolume = 1f;
	public bool mute;

	public virtual float GetMasterVolume()
	{
		return masterVolume;
	}

	public virtual void SetMasterVolume(float volume)
	{
		masterVolume = volume;
		AudioListener.volume = mute ? 0f : masterVolume;
	}
}
