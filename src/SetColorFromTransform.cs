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

	/// <summary>
	/// Each position axis becomes a colour channel, and alpha comes from alphaObject's z; a missing
	/// object yields 0, which blacks out those channels.
	/// </summary>
	public void Update()
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		if ((bool)colorObject)
		{
			num = colorObject.localPosition.x;
			num2 = colorObject.localPosition.y;
			num3 = colorObject.localPosition.z;
		}
		float num4 = 0f;
		if ((bool)alphaObject)
		{
			num4 = alphaObject.localPosition.z;
		}
		Color color = new Color(num, num2, num3, num4);
		// Multiplies the colour cached in Start from material matID.
		renderer.materials[matID].color = thisColor * color * multiplier;
	}
}
