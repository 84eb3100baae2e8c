using System;

/// <summary>
/// What an ExternalFileStruct holds.
/// </summary>
[Serializable]
public enum FileType
{
	None,
	Raw,
	Text,
	Texture,
	Audio,
}
