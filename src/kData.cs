using System;
using LitJson;
using UnityEngine;

/// <summary>
/// The loaded data: dbinit, service and the current language. The statics and k.data are one
/// object; kData.language is k.languageData.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Data")]
public class kData : kAsset
{
	[NonSerialized] public static JsonData dbinit;
	[NonSerialized] public static JsonData service;
	[NonSerialized] public static LanguageData language = new LanguageData();
	[NonSerialized] public static string sceneId = string.Empty;

	public virtual bool IsRightToLeft()
	{
		return language != null && language.rightToLeft;
	}
}
