/*
 * Keeps one performance level, High unless set in the inspector, and returns it through an
 * overridable getter.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Performance")]
public class kPerformance : kAsset
{
	public PerformanceLevel level = PerformanceLevel.High;

	public virtual PerformanceLevel GetLevel()
	{
		return level;
	}
}
