/*
 * Draws the control bar and its buttons with the immediate-mode GUI and passes a click to
 * k.controlButtons.
 */
using System;
using UnityEngine;

/// <summary>
/// The bar along the bottom, with one button per control button.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlBar")]
public class kControlBar : kBar
{
	public float buttonWidth = 120f;

	public override void OnGUI()
	{
		if (!visible)
			return;
		float barHeight = GetVisibleHeight();
		GUI.Box(new Rect(0, Screen.height - barHeight, Screen.width, barHeight), string.Empty);
		ControlButtonStruct[] buttons = k.controlButtons.buttons;
		for (int i = 0; i < buttons.Length; i++)
		{
			// Buttons sit side by side from the left: with buttonWidth 120 and skinSize 1.5,
			// button 2 starts at x 360 and is 180 wide.
			if (GUI.Button(new Rect(i * buttonWidth * kGlobals.skinSize, Screen.height - barHeight, buttonWidth * kGlobals.skinSize, barHeight), buttons[i].text))
				k.controlButtons.Click(buttons[i]);
		}
	}
}
