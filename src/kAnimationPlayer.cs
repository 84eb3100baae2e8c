using System;
using UnityEngine;

/// <summary>
/// Plays the scene's animation: time runs while playing, from uptime after a rewind.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Animation/AnimationPlayer")]
public class kAnimationPlayer : kAsset
{
	public float uptime;
	public float time;
	public bool isPlaying = true;

	public override void Update()
	{
		if (isPlaying)
			time += Time.deltaTime;
	}

	public virtual void Rewind()
	{
		time = uptime;
	}

	public virtual void Pause()
	{
		isPlaying = false;
	}

	public virtual void Play()
	{
		isPlaying = true;
	}
}
