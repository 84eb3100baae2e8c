using System;

/// <summary>
/// A text game button's state.
/// </summary>
[Serializable]
public enum TextGameButtonState
{
	Normal,
	Selected,
	Wrong,
}
