/*
 * Tints renderer materials from a cached starting colour toward a per-slot target colour every
 * frame, for slots flagged in isUsed. Start caches the starting colours from renderer.materials.
 * Update blends each used slot either by the manual state value or by where a dummy transform sits
 * along one local axis between dummyLimits. Refresh, which nothing in this class calls, reloads
 * the material list and pushes toggleAll and globalColor into every slot when they differ from the
 * last applied values.
 */
using System;
using UnityEngine;

[Serializable]
public class Dummymator : MonoBehaviour
{
	/// <summary>
	/// Only its length is used, as the number of slots to process; colours are read and written
	/// through renderer.materials.
	/// </summary>
	public Material[] materials;

	public bool[] isUsed;

	public Color[] targetColors;

	public float state;

	public bool useDummy;

	public Transform dummyObject;

	public DummyAxis dummyUsedAxis;

	public Vector2 dummyLimits;

	public bool toggleAll;

	public Color globalColor;

	private bool tempToggleAll;

	private Color tempGlobalColor;

	public int axisIndex;

	public int modeIndex;

	private Color[] tempColors;

	public Dummymator()
	{
		// The slot arrays have 50 entries, so indexing by material only works for up to 50
		// materials.
		isUsed = new bool[50];
		targetColors = new Color[50];
		dummyUsedAxis = DummyAxis.y;
		dummyLimits = new Vector2(0f, 1f);
		tempColors = new Color[50];
	}

	public void Start()
	{
		for (int i = 0; i < materials.Length; i++)
		{
			tempColors[i] = renderer.materials[i].color;
		}
	}

	public void Update()
	{
		for (int i = 0; i < materials.Length; i++)
		{
			if (isUsed[i])
			{
				if (useDummy)
				{
					float factor = 0f;
					if (dummyUsedAxis == DummyAxis.x)
					{
						// Maps the clamped coordinate to 0..1 within the limits; with limits (0,
						// 1) and local x of 0.25 the factor is 0.25. The limits must differ, since
						// their gap is the divisor.
						factor = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.x, dummyLimits.x, dummyLimits.y) - dummyLimits.x) / Mathf.Abs(dummyLimits.x - dummyLimits.y);
					}
					else
					{
						if (dummyUsedAxis == DummyAxis.y)
						{
							factor = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.y, dummyLimits.x, dummyLimits.y) - dummyLimits.x) / Mathf.Abs(dummyLimits.x - dummyLimits.y);
						}
						else if (dummyUsedAxis == DummyAxis.z)
						{
							factor = Mathf.Abs(Mathf.Clamp(dummyObject.localPosition.z, dummyLimits.x, dummyLimits.y) - dummyLimits.x) / Mathf.Abs(dummyLimits.x - dummyLimits.y);
						}
					}
					renderer.materials[i].color = Color.Lerp(tempColors[i], targetColors[i], factor);
				}
				else
				{
					// state is the lerp factor itself; Color.Lerp clamps it to 0..1.
					renderer.materials[i].color = Color.Lerp(tempColors[i], targetColors[i], state);
				}
			}
		}
	}

	public void Refresh()
	{
		materials = renderer.sharedMaterials;
		// Comparing against the last applied value means hand-edited slots keep their values until
		// toggleAll itself flips.
		if (tempToggleAll != toggleAll)
		{
			tempToggleAll = toggleAll;
			int i = 0;
			while (i < isUsed.Length)
			{
				isUsed[i] = toggleAll;
				i++;
			}
		}
		if (tempGlobalColor != globalColor)
		{
			tempGlobalColor = globalColor;
			int i = 0;
			while (i < targetColors.Length)
			{
				targetColors[i] = globalColor;
				i++;
			}
		}
	}
}
