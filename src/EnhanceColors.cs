/*
 * Publishes a tint colour, contrast and saturation as global shader values every frame, in edit
 * mode too, scaled by globalStrength, and sets them back to neutral values when disabled.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class EnhanceColors : MonoBehaviour
{
	[Range(0f, 1f)]
	[Space(10f)]
	public float globalStrength;

	[Space(10f)]
	public Color32 tintColor;

	[Range(0f, 1f)]
	public float enhanceContrast;

	[Range(0f, 2f)]
	public float saturation;

	public EnhanceColors()
	{
		globalStrength = 1f;
		tintColor = Color.grey;
		saturation = 1f;
	}

	public virtual void Update()
	{
		Shader.SetGlobalColor("_EnhanceColor", FixColor(tintColor));
		Shader.SetGlobalFloat("_EnhanceContrast", enhanceContrast * globalStrength);
		// Saturation is sent as an offset from 1, so the default of 1 sends 0.
		Shader.SetGlobalFloat("_EnhanceSaturation", (saturation - 1f) * globalStrength);
	}

	public virtual Color FixColor(Color c)
	{
		// Blends from grey toward the tint by its alpha times strength, then maps each channel to
		// 1 - 2c, so grey gives about 0, full white gives -1 and black gives 1.
		c = Color32.Lerp(Color.grey, c, c.a * globalStrength);
		c.r = 1f - c.r * 2f;
		c.g = 1f - c.g * 2f;
		c.b = 1f - c.b * 2f;
		c.a = 1f;
		return c;
	}

	public virtual void OnDisable()
	{
		Shader.SetGlobalColor("_EnhanceColor", Color.black);
		Shader.SetGlobalFloat("_EnhanceContrast", 0f);
		Shader.SetGlobalFloat("_EnhanceSaturation", 0f);
	}
}
