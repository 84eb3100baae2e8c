using System;
using UnityEngine;

/// <summary>
/// A media player in a window; hideWhenPaused hides it while it is paused.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Window/Player")]
public class kPlayer : kAsset
{
	public bool hideWhenPaused;
}
