using System;

/// <summary>
/// The dummy's local axis that drives Dummymator.
/// </summary>
[Serializable]
public enum DummyAxis
{
	x,
	y,
	z,
}
