using System;

/// <summary>
/// How a narration phase fits its audio segment.
/// </summary>
[Serializable]
public enum NarrationPhaseSegmentType
{
	Stretch,
	Fixed,
}
