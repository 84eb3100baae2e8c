using System;

/// <summary>
/// The camera change a transition ends with.
/// </summary>
[Serializable]
public enum TransitionType
{
	Switch,
	Match,
	FadingSwitch,
	FadingMatch,
}
