using System;

/// <summary>
/// An answer button of the text game window.
/// </summary>
[Serializable]
public class TextGameButton
{
	public string rawText;
	public TextGameButtonState state;

	public TextGameButton(string _rawText)
	{
		rawText = _rawText;
		state = TextGameButtonState.Normal;
	}

	public virtual void SetState(TextGameButtonState _state)
	{
		state = _state;
	}
}
