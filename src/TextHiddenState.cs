using System;

/// <summary>
/// Whether a label's text is shown or hidden by a game.
/// </summary>
[Serializable]
public enum TextHiddenState
{
	Visible,
	Hidden,
}
