using System;

/// <summary>
/// What PlatformDependentBehaviour does on a listed platform, and the quality levels it matches.
/// </summary>
[Serializable]
public enum PlatformDependentBehaviourEffect
{
	enable,
	disable,
	destroy,
}

[Serializable]
public enum PlatformDependentBehaviourQuality
{
	anyQuality,
	low,
	medium,
	high,
	mediumAndLow,
	mediumAndHigh,
}
