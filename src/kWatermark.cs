/*
 * Draws the texture at its own size in kScreen.rect's bottom-right corner, faded by alpha, then
 * resets GUI.color so later GUI is not faded.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Watermark")]
public class kWatermark : kAsset
{
	public Texture2D texture;
	public float alpha = 1f;

	public override void OnGUI()
	{
		if (texture && alpha > 0f)
		{
			GUI.color = new Color(1f, 1f, 1f, alpha);
			GUI.DrawTexture(new Rect(kScreen.rect.right - texture.width, kScreen.rect.bottom - texture.height, texture.width, texture.height), texture);
			GUI.color = Color.white;
		}
	}
}
