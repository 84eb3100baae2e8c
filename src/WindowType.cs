/*
 * Two serializable enums, one for window title alignment and one for three window types, numbered
 * by declaration order.
 */
using System;
using UnityEngine;

[Serializable]
public enum WindowTitleAlign
{
	Side,
	Center,
}

[Serializable]
public enum WindowType
{
	Header,
	HeaderAndFooter,
	Quiz,
}
