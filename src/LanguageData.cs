using System;
using LitJson;

/// <summary>
/// The current language: its id, its service texts and its writing direction. Alternate ids and
/// texts come from the "alternate" part of the language file, else they are the given ones.
/// </summary>
[Serializable]
public class LanguageData
{
	public string id;
	public bool rightToLeft;
	public JsonData service;

	public LanguageData()
	{
		id = string.Empty;
	}

	public virtual void SetData(string _id, JsonData _service)
	{
		id = _id;
		service = _service;
		rightToLeft = kJson.JsonToBoolean(kJson.JsonGetData(service, "rightToLeft"));
	}

	public static string GetAlternateLanguageId(string _id)
	{
		if (kData.language != null && kData.language.id == _id && kJson.JsonContainsKey(kData.language.service, "alternate/id"))
			return kJson.JsonToString(kJson.JsonGetData(kData.language.service, "alternate/id"));
		return _id;
	}

	public static string GetUppercaseLanguageId(string _id)
	{
		return _id.ToUpperInvariant();
	}

	public virtual string GetAlternateLanguageText(string text)
	{
		JsonData texts = kJson.JsonGetData(service, "alternate/texts");
		if (texts != null && texts.IsObject && texts.ContainsKey(text))
			return kJson.JsonToString(texts[text]);
		return text;
	}
}
