/*
 * Serializable record of a clicked 2D or 3D text and the region that was hit, starting with no
 * region.
 */
using System;

[Serializable]
public class TextClickStruct : System.Object
{
	public kText2D text2D;
	public kText3D text3D;
	public TextRegion region;

	public TextClickStruct()
	{
		region = TextRegion.None;
	}
}
