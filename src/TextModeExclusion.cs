using System;

/// <summary>
/// The modes a label stays out of.
/// </summary>
[Serializable]
public enum TextModeExclusion
{
	None,
	GameOnly,
	AllModes,
}
