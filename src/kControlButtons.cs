using System;
using UnityEngine;

/// <summary>
/// The scene's control buttons; the first is current until another is clicked.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlButtons")]
public class kControlButtons : kAsset
{
	public ControlButtonStruct[] buttons = new ControlButtonStruct[0];
	private ControlButtonStruct currentButton;

	public virtual ControlButtonStruct GetCurrentButton()
	{
		if (currentButton == null && buttons.Length > 0)
			currentButton = buttons[0];
		return currentButton;
	}

	public virtual void Click(ControlButtonStruct button)
	{
		ControlButtonStruct lastButton = GetCurrentButton();
		currentButton = button;
		k.events.DoControlButtonClick(button, lastButton);
	}
}
