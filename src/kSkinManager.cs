using System;
using UnityEngine;

/// <summary>
/// The current GUI skin and its size, which follows the screen height.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/SkinManager")]
public class kSkinManager : kAsset
{
	public GUISkin skin;

	public override void Awake()
	{
		if (!skin)
			skin = new GUISkin();
	}

	public virtual GUISkin GetCurrentGUISkin()
	{
		return skin;
	}

	public virtual void SetOptimalSkinSize()
	{
		kGlobals.skinSize = Screen.height / kConstants.SKIN_REFERENCE_HEIGHT;
		k.events.DoSkinChanged();
	}
}
