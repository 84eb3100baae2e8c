/*
 * Counts frames in Update and turns each interval of at least updateInterval seconds into a rate;
 * HasFPS is false until the first interval ends.
 */
using System;
using UnityEngine;

/// <summary>
/// Frames per second over each interval, and their average since start.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/FPS")]
public class kFPS : kAsset
{
	public float updateInterval = 0.5f;
	private float elapsed;
	private int frames;
	private float fps;
	private float fpsSum;
	private int fpsCount;

	public override void Update()
	{
		frames++;
		elapsed += Time.deltaTime;
		if (elapsed >= updateInterval)
		{
			// For example 31 frames over 0.52 seconds gives about 59.6.
			fps = frames / elapsed;
			fpsSum += fps;
			fpsCount++;
			frames = 0;
			elapsed = 0f;
		}
	}

	public virtual bool HasFPS()
	{
		return fpsCount > 0;
	}

	public virtual string GetFPSText()
	{
		return fps.ToString("F1");
	}

	public virtual string GetAverageFPSText()
	{
		// A plain mean of interval rates, not weighted by interval length.
		return (fpsCount > 0 ? fpsSum / fpsCount : 0f).ToString("F1");
	}
}
