/*
 * Holds one pop-up at a time. Each public show method fills the fields through Open and sets
 * visible. OnGUI draws the box while visible, and a button click hides it and sends the answer to
 * this object's components.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows PopUpController's pop-ups; its buttons answer through SetAnswer with "accept",
/// "neutral" (later) or "cancel".
/// </summary>
[Serializable]
public class PopupInterface : MonoBehaviour
{
	public string title = string.Empty;
	public string description = string.Empty;
	public string acceptText = string.Empty;
	public string laterText = string.Empty;
	public string cancelText = string.Empty;
	public bool visible;

	public virtual void RateUsPopup(string _title, string _description, string _accept, string _later, string _cancel, bool maxLater)
	{
		// When maxLater is set, the later text is emptied, so OnGUI draws no middle button and
		// "neutral" cannot be answered.
		Open(_title, _description, _accept, maxLater ? string.Empty : _later, _cancel);
	}

	public virtual void ShowGalvoDexApp(string _title, string _description, string _accept, string _cancel)
	{
		Open(_title, _description, _accept, string.Empty, _cancel);
	}

	public virtual void ShowGalvoDexMedialibrary(string _title, string _description, string _accept, string _cancel)
	{
		Open(_title, _description, _accept, string.Empty, _cancel);
	}

	private void Open(string _title, string _description, string _accept, string _later, string _cancel)
	{
		title = _title;
		description = _description;
		acceptText = _accept;
		laterText = _later;
		cancelText = _cancel;
		visible = true;
	}

	private void Answer(string answer)
	{
		visible = false;
		// The box is hidden before SendMessage, so a SetAnswer handler that opens another pop-up
		// through Open stays visible.
		SendMessage("SetAnswer", answer, SendMessageOptions.DontRequireReceiver);
	}

	public void OnGUI()
	{
		if (!visible)
			return;
		// The box is a fixed 400 by 200 around the screen centre; on 1280 by 720 it spans x 440 to
		// 840 and y 260 to 460.
		Rect rect = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400, 200);
		GUI.Box(rect, title);
		GUI.Label(new Rect(rect.x + 20, rect.y + 30, rect.width - 40, 100), description);
		// The else-if chain acts on at most one button click per OnGUI call.
		if (GUI.Button(new Rect(rect.x + 10, rect.yMax - 45, 120, 35), acceptText))
			Answer("accept");
		else if (!kUtils.StringEmpty(laterText) && GUI.Button(new Rect(rect.x + 140, rect.yMax - 45, 120, 35), laterText))
			Answer("neutral");
		else if (GUI.Button(new Rect(rect.x + 270, rect.yMax - 45, 120, 35), cancelText))
			Answer("cancel");
	}
}
