using System;
using UnityEngine;

/// <summary>
/// Base of the screen's bars: a height at skin size 1, shown or hidden.
/// </summary>
[Serializable]
public class kBar : kAsset
{
	public float height = 40f;
	public bool visible = true;

	public virtual float GetVisibleHeight()
	{
		return visible ? height * kGlobals.skinSize : 0f;
	}

	public virtual void Show()
	{
		visible = true;
	}

	public virtual void Hide()
	{
		visible = false;
	}

	public virtual void HideImmediate()
	{
		visible = false;
	}
}
