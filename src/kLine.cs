using System;
using UnityEngine;

/// <summary>
/// One end of a kLine: the object it starts from.
/// </summary>
[Serializable]
public class kLinePoint
{
	public GameObject @object;
}

/// <summary>
/// A line from a label (its base object) to a pin, the line's own position; it adds itself to
/// the label's lines.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Text/Line")]
public class kLine : kAsset
{
	public kLinePoint @base = new kLinePoint();

	public override void Start()
	{
		kText text = @base.@object ? (kText)@base.@object.GetComponent(typeof(kText)) : null;
		if (text)
			text.lines = (kLine[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kLine), text.lines, new kLine[] { this });
	}
}
