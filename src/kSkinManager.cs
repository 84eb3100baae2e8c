using System;
using UnityEngine;

/// <summary>
/// The current GUI skin and its size, which follows the screen height. With none set in the scene,
/// it makes the program's default skin.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/SkinManager")]
public class kSkinManager : kAsset
{
	public GUISkin skin;

	public override void Awake()
	{
		if (!skin)
		{
			skin = new GUISkin();
			// The related page's thumbnail frame (square) and title, as kRelatedPage measures them.
			GUIStyle relatedImage = new GUIStyle();
			relatedImage.name = "Related Image";
			relatedImage.fixedWidth = relatedImage.fixedHeight = 110;
			relatedImage.margin = new RectOffset(4, 4, 4, 4);
			GUIStyle relatedLabel = new GUIStyle();
			relatedLabel.name = "Related Label";
			relatedLabel.margin = new RectOffset(5, 5, 5, 5);
			skin.customStyles = new GUIStyle[] { relatedImage, relatedLabel };
		}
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
