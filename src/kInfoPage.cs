using System;
using UnityEngine;

/// <summary>
/// The page of information texts; bold words are marked with &lt;b&gt; tags.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/InfoPage")]
public class kInfoPage : kPage
{
	public string selectedText = string.Empty;

	public override void Awake()
	{
		base.Awake();
		id = "info";
	}

	public virtual string GetSelectedText()
	{
		return selectedText;
	}

	protected override void Content(bool isRTL, Event @event)
	{
		GUILayout.Label(selectedText, "Info Label");
	}
}
