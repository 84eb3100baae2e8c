/*
 * Drives one material's colour from transforms: colorObject's local x, y and z give the red, green
 * and blue factors, and alphaObject's local z gives alpha. Each factor is multiplied with the
 * colour cached at Start and with multiplier.
 */
using System;
using UnityEngine;

[Serializable]
public class SetColorFromTransform : MonoBehaviour
{
	public float multiplier;

	public Transform colorObject;

	public Transform alphaObject;

	public int matID;

	private Color thisColor;

	public SetColorFromTransform()
	{
		multiplier = 1f;
	}

	public void Start()
	{
		thisColor = renderer.materials[matID].color;
	}

	public void Update()
	{
		float r = 0f;
		float g = 0f;
		float b = 0f;
		// A missing transform leaves its channels at 0, so the result is black without colorObject
		// and fully transparent without alphaObject. A position of (1, 0.5, 0) with multiplier 2
		// on white gives (2, 1, 0).
		if (colorObject)
		{
			r = colorObject.localPosition.x;
			g = colorObject.localPosition.y;
			b = colorObject.localPosition.z;
		}
		float a = 0f;
		if (alphaObject)
		{
			a = alphaObject.localPosition.z;
		}
		Color color = new Color(r, g, b, a);
		// Multiplies the colour cached in Start from material matID.
		renderer.materials[matID].color = thisColor * color * multiplier;
	}
}
