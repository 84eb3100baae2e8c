using System;
using UnityEngine;

/// <summary>
/// Shows the hint of the last clicked label that has one; GetHint gives the hint shown.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Text/Hint")]
public class kHint : kAsset
{
	public string rawText = string.Empty;

	public virtual kHint GetHint()
	{
		return this;
	}

	public override void OnText2DClick(object[] @params)
	{
		kText2D text = @params[0] as kText2D;
		if (text && text.HasHint())
			rawText = text.hint;
	}

	public override void OnGUI()
	{
		if (!kUtils.StringEmpty(rawText))
			GUI.Label(new Rect(kScreen.rect.left + 20, kScreen.rect.top + 20, kScreen.rect.width - 40, 60), rawText);
	}
}
