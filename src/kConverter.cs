using System;
using System.Linq;
using System.Text;
using UnityEngine;

[Serializable]
public class kConverter
{
	public static string EncodeBase64(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// Swaps braces and brackets, so "{"a":[1]}" becomes "["a":{1}]".
	/// </summary>
	public static string SwapBrackets(string text)
	{
		return new string(text.Select(c => c == '{' ? '[' : c == '[' ? '{' : c == '}' ? ']' : c == ']' ? '}' : c).ToArray());
	}

	/// <summary>
	/// Escapes quote marks (and backslashes) so the text can stand inside a JSON string.
	/// </summary>
	public static string ReplaceQuoteMarks(string text)
	{
		return (text ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
	}

	/// <summary>
	/// Wraps the text to the width in the style, then reverses each line, for drawing right to
	/// left.
	/// </summary>
	public static string TextToRTL(string text, int width, GUIStyle style)
	{
		string result = string.Empty;
		string line = string.Empty;
		foreach (string word in text.Split(' '))
		{
			string candidate = line.Length == 0 ? word : line + " " + word;
			if (line.Length > 0 && style.CalcSize(new GUIContent(candidate)).x > width)
			{
				result += (result.Length > 0 ? "\n" : string.Empty) + new string(line.Reverse().ToArray());
				line = word;
			}
			else
				line = candidate;
		}
		return result + (result.Length > 0 ? "\n" : string.Empty) + new string(line.Reverse().ToArray());
	}
}
