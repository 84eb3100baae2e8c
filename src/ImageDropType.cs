using System;

/// <summary>
/// What the hosting page asks kImageDrop for.
/// </summary>
[Serializable]
public enum ImageDropType
{
	Screenshot,
	Text,
	Hint,
	Quiz,
	Info,
}
