/*
 * Reads values out of LitJson trees leniently: a missing key, wrong kind or null node gives null,
 * empty, false or 0 instead of throwing, so callers chain these helpers without checks.
 */
using System;
using LitJson;

/// <summary>
/// JsonData helpers; keys are slash paths such as "access/reason".
/// </summary>
[Serializable]
public class kJson
{
	public static bool JsonContainsKey(JsonData data, string path)
	{
		return JsonGetData(data, path) != null;
	}

	public static JsonData JsonGetData(JsonData data, string path)
	{
		foreach (string key in path.Split('/'))
		{
			// For "access/reason" it steps into access, then reason; any missing step or
			// non-object gives null.
			if (data == null || !data.IsObject || !data.ContainsKey(key)) return null;
			data = data[key];
		}
		return data;
	}

	public static string JsonToString(JsonData data)
	{
		if (data == null) return string.Empty;
		return data.IsString ? (string)data : data.ToString();
	}

	public static bool JsonToBoolean(JsonData data)
	{
		if (data == null) return false;
		if (data.IsBoolean) return (bool)data;
		// Numbers go through JsonToInt, so 0.5 truncates to 0 and is false.
		if (data.IsInt || data.IsLong || data.IsDouble) return JsonToInt(data) != 0;
		string s = JsonToString(data).Trim().ToLower();
		return s == "true" || s == "1";
	}

	public static int JsonToInt(JsonData data)
	{
		if (data == null) return 0;
		if (data.IsInt) return (int)data;
		if (data.IsLong) return (int)(long)data;
		// The cast truncates toward zero: 2.9 gives 2.
		if (data.IsDouble) return (int)(double)data;
		int result;
		int.TryParse(JsonToString(data), out result);
		return result;
	}

	/// <summary>
	/// Drops a byte order mark and anything before the first brace or bracket.
	/// </summary>
	public static string CleanJsonDataString(string text)
	{
		if (text == null) return string.Empty;
		// The first '{' or '[' marks where JSON starts, which also drops a leading byte order
		// mark.
		int start = text.IndexOfAny(new char[] { '{', '[' });
		return start >= 0 ? text.Substring(start).Trim() : text.Trim();
	}
}
