using System;

/// <summary>
/// The part of a label a click landed on.
/// </summary>
[Serializable]
public enum TextRegion
{
	None,
	Text,
	Pin,
}
