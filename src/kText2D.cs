/*
 * Binds kText's hooks to the GUIText on this object: text and visibility go to it, colour to its
 * material, and clicks become 2D text events.
 */
using System;
using UnityEngine;

/// <summary>
/// A screen label on a GUIText; a mouse-up on its text is a click.
/// </summary>
[Serializable]
[RequireComponent(typeof(GUIText))]
[AddComponentMenu("Teltatix Assets NG/Text/Text2D")]
public class kText2D : kText
{
	public virtual GUIText GetGUITextComponent()
	{
		return (GUIText)GetComponent(typeof(GUIText));
	}

	protected override void ApplyText()
	{
		GetGUITextComponent().text = GetText();
		GetGUITextComponent().enabled = visible;
	}

	protected override Color GetColor()
	{
		return GetGUITextComponent().material.color;
	}

	protected override void SetColor(Color color)
	{
		GetGUITextComponent().material.color = color;
	}

	protected override void RaiseClick(TextRegion region)
	{
		k.events.DoText2DClick(this, region);
	}

	public override void OnGUI()
	{
		Event current = Event.current;
		if (visible && current.type == EventType.MouseUp && current.button == 0)
		{
			Rect screenRect = GetGUITextComponent().GetScreenRect();
			// GetScreenRect counts y from the bottom, the GUI mouse from the top: on a 600-pixel
			// screen a GUI y of 100 is tested as 500.
			if (screenRect.Contains(kUtils.ReverseY(current.mousePosition)))
			{
				current.Use();
				Click(TextRegion.Text);
			}
		}
	}
}
