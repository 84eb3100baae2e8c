using System;

/// <summary>
/// A label's selection: Normal is not selected.
/// </summary>
[Serializable]
public enum TextSelectedState
{
	Normal,
	Selected,
	Wrong,
}
