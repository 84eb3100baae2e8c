using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Both enums serialize by position, so reordering members alters saved windows.
/// </summary>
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
