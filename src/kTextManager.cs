using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Knows the scene's labels: it finds them when it starts, and a label that wakes later registers
/// itself.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Text/TextManager")]
public class kTextManager : kAsset
{
	[NonSerialized] public kText2D[] text2Ds = new kText2D[0];
	[NonSerialized] public kText3D[] text3Ds = new kText3D[0];

	public override void Start()
	{
		foreach (kText text in FindObjectsOfType(typeof(kText)))
			Register(text);
	}

	public virtual void Register(kText text)
	{
		if (text is kText2D && !text2Ds.Contains(text))
			text2Ds = text2Ds.Concat(new kText2D[] { (kText2D)text }).ToArray();
		else if (text is kText3D && !text3Ds.Contains(text))
			text3Ds = text3Ds.Concat(new kText3D[] { (kText3D)text }).ToArray();
	}

	public virtual void Unregister(kText text)
	{
		text2Ds = text2Ds.Where(t => t != text).ToArray();
		text3Ds = text3Ds.Where(t => t != text).ToArray();
	}

	public virtual bool IsText2D(Component component)
	{
		return component is kText2D;
	}

	public virtual bool IsText3D(Component component)
	{
		return component is kText3D;
	}

	public virtual void ClearSelected()
	{
		foreach (kText text in text2Ds.Cast<kText>().Concat(text3Ds))
			text.SetSelectedState(TextSelectedState.Normal);
	}

	/// <summary>
	/// Puts every label back to its own colour after a shot.
	/// </summary>
	public virtual void SetOriginalColors(ImageDropType type)
	{
		foreach (kText text in text2Ds.Cast<kText>().Concat(text3Ds))
			text.RestoreOriginalColor();
	}
}
