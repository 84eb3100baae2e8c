using System;

/// <summary>
/// Whether an external clip plays in 2D or 3D.
/// </summary>
[Serializable]
public enum ExternalAudioType
{
	TwoD,
	ThreeD,
}
