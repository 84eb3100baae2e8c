/*
 * Serializable enum of six window icon kinds, numbered implicitly from 0 in declaration order.
 */
using System;
using UnityEngine;

[Serializable]
public enum WindowIconType
{
	None,
	Custom,
	Quiz,
	OtherGame,
	TextGame,
	Eye,
}
