using System;

/// <summary>
/// The device's performance level that kScreen sizes the resolution by.
/// </summary>
[Serializable]
public enum PerformanceLevel
{
	Low,
	Medium,
	High,
}
