/*
 * Finds every kCustomWindow on active objects at each call and keeps the enabled ones, so a
 * disabled window counts as closed.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/WindowManager")]
public class kWindowManager : kAsset
{
	/// <summary>
	/// The windows open now.
	/// </summary>
	public virtual kCustomWindow[] GetActiveWindows()
	{
		return ((kCustomWindow[])FindObjectsOfType(typeof(kCustomWindow))).Where(window => window.enabled).ToArray();
	}
}
