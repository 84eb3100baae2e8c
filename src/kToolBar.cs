using System;
using UnityEngine;

/// <summary>
/// The bar along the top, showing the scene's title from dbinit.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ToolBar")]
public class kToolBar : kBar
{
	public virtual string GetTitleRawText()
	{
		return kJson.JsonToString(kJson.JsonGetData(kData.dbinit, "title"));
	}

	public override void OnGUI()
	{
		if (visible)
			GUI.Box(new Rect(0, 0, Screen.width, GetVisibleHeight()), GetTitleRawText());
	}
}
