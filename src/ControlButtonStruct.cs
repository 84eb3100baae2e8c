using System;
using UnityEngine;

/// <summary>
/// A control bar button: its id, its shown and raw text, and its thumbnail.
/// </summary>
[Serializable]
public class ControlButtonStruct
{
	public string id;
	public string text;
	public string rawText;
	public Texture2D thumbnail;

	public ControlButtonStruct()
	{
		id = string.Empty;
		text = string.Empty;
		rawText = string.Empty;
	}
}
