using System;

/// <summary>
/// The part of the screen the 3D view keeps once the page and the bars are taken off.
/// </summary>
[Serializable]
public class VirtualScreenRect
{
	public int left;
	public int right;
	public int top;
	public int bottom;
	public int width;
	public int height;

	public VirtualScreenRect()
	{
	}

	public VirtualScreenRect(int _left, int _right, int _top, int _bottom)
	{
		left = _left;
		right = _right;
		top = _top;
		bottom = _bottom;
	}

	public override string ToString()
	{
		return "left " + left + ", right " + right + ", top " + top + ", bottom " + bottom + " (" + width + " x " + height + ")";
	}
}
