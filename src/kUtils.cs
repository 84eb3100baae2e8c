/*
 * Stateless static helpers for strings, arrays, addresses, screen coordinates, layer masks, the
 * clipboard and frame waits; the string tests are ordinal and each edit returns a new value.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[Serializable]
public class kUtils
{
	public static bool StringEmpty(string s)
	{
		return string.IsNullOrEmpty(s);
	}

	public static bool StringsEqual(string a, string b)
	{
		return StringsEqual(a, b, false);
	}

	public static bool StringsEqual(string a, string b, bool ignoreCase)
	{
		// No culture rules apply; two nulls count as equal, a null and a string do not.
		return string.Equals(a, b, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
	}

	public static bool IsStringInArray(string s, string[] array, bool ignoreCase)
	{
		foreach (string item in array)
			if (StringsEqual(s, item, ignoreCase)) return true;
		return false;
	}

	public static T[] RemoveItemFromArrayAtIndex<T>(T[] array, int index)
	{
		// An index outside the array removes nothing: index 5 of three items gives a copy of all
		// three.
		return array.Where((item, i) => i != index).ToArray();
	}

	public static string RemoveNewlines(string s)
	{
		return s.Replace("\r", string.Empty).Replace("\n", " ");
	}

	public static int GetLineCount(string s)
	{
		// Counts newline characters: "a\nb" gives 1 and a string without one gives 0.
		return s.Split('\n').Length - 1;
	}

	public static bool HasProtocol(string url)
	{
		// "://" must come after at least one character, so a string starting with it has no
		// protocol.
		return url != null && url.IndexOf("://") > 0;
	}

	/// <summary>
	/// http:// goes only on an address with no protocol; file:// and the others stay.
	/// </summary>
	public static string AddHttpProtocol(string url)
	{
		return HasProtocol(url) ? url : "http://" + url;
	}

	/// <summary>
	/// http:// becomes https:// only when the player page itself is served over https.
	/// </summary>
	public static string ForceSecureProtocol(string url)
	{
		if (Application.absoluteURL.StartsWith("https://") && url.StartsWith("http://"))
			return "https://" + url.Substring(7);
		return url;
	}

	public static string ClearUrlParameterListFromEnd(string url)
	{
		int end = url.IndexOfAny(new char[] { '?', '#' });
		return end >= 0 ? url.Substring(0, end) : url;
	}

	public static string ExtractDirectory(string url)
	{
		// The last slash is kept; with none, LastIndexOf gives -1 and the result is empty.
		return url.Substring(0, url.LastIndexOf('/') + 1);
	}

	public static string ExtractFileName(string url)
	{
		return url.Substring(url.LastIndexOf('/') + 1);
	}

	public static string ExtractName(string fileName)
	{
		fileName = ExtractFileName(fileName);
		int dot = fileName.LastIndexOf('.');
		// Only the last dot counts: "a.tar.gz" gives "a.tar".
		return dot >= 0 ? fileName.Substring(0, dot) : fileName;
	}

	public static string ExtractExtension(string url)
	{
		string fileName = ExtractFileName(url);
		int dot = fileName.LastIndexOf('.');
		return dot >= 0 ? fileName.Substring(dot + 1) : string.Empty;
	}

	/// <summary>
	/// Screen positions count from the bottom, GUI positions from the top.
	/// </summary>
	public static Vector2 ReverseY(Vector2 position)
	{
		return new Vector2(position.x, Screen.height - position.y);
	}

	public static bool IsLayerInLayerMask(int layer, int layerMask)
	{
		return (layerMask & (1 << layer)) != 0;
	}

	public static void CopyTextToClipboard(string text)
	{
		GUIUtility.systemCopyBuffer = text;
	}

	public static IEnumerator WaitFrames(int count)
	{
		// Each null yield waits one frame, so a count of 0 or less ends at once.
		for (int i = 0; i < count; i++)
			yield return null;
	}
}
