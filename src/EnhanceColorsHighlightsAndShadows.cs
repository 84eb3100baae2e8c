/*
 * Applies the same tint mapping as EnhanceColors to two global colours, one for the dark tint and
 * one for the bright tint, every frame in edit and play mode, and sets both to black on disable.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class EnhanceColorsHighlightsAndShadows : MonoBehaviour
{
	[Range(0f, 1f)]
	public float globalStrength;

	[Space(10f)]
	public Color32 tintColorDark;

	public Color32 tintColorBright;

	public EnhanceColorsHighlightsAndShadows()
	{
		globalStrength = 1f;
		tintColorDark = Color.grey;
		tintColorBright = Color.grey;
	}

	public virtual void Update()
	{
		Shader.SetGlobalColor("_EnhanceColorDark", FixColor(tintColorDark));
		Shader.SetGlobalColor("_EnhanceColorBright", FixColor(tintColorBright));
	}

	public virtual Color FixColor(Color c)
	{
		// Grey at any strength, or any tint at zero strength, comes out near black, which matches
		// the value set in OnDisable.
		c = Color32.Lerp(Color.grey, c, c.a * globalStrength);
		c.r = 1f - c.r * 2f;
		c.g = 1f - c.g * 2f;
		c.b = 1f - c.b * 2f;
		c.a = 1f;
		return c;
	}

	public virtual void OnDisable()
	{
		Shader.SetGlobalColor("_EnhanceColorDark", Color.black);
		Shader.SetGlobalColor("_EnhanceColorBright", Color.black);
	}
}
