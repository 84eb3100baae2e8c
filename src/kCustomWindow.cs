using System;
using UnityEngine;

/// <summary>
/// A window over the 3D view; it is open while it is enabled.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Window/CustomWindow")]
public class kCustomWindow : kAsset
{
	public string title = string.Empty;
	public Rect windowRect = new Rect(20f, 60f, 300f, 200f);

	public virtual void Show()
	{
		enabled = true;
	}

	public virtual void Hide()
	{
		enabled = false;
	}

	public virtual void HideImmediate()
	{
		enabled = false;
	}

	public override void OnGUI()
	{
		GUI.Box(windowRect, title);
	}
}
