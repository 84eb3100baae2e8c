/*
 * Wraps one text component for the text game with its plain text and its used and done flags. Type
 * checks go through the shared text manager. The selection queries read the wrapped component's
 * selected state and return false when the component is neither a 2D nor a 3D text.
 */
using UnityEngine;

using System;

[Serializable]
public class TextGameItem : System.Object
{
	// Variables
	public string text;
	public Component textComponent;
	/// <summary>
	/// Used is set while the item is drawn or shares text with a drawn item; done marks an item
	/// that has been matched.
	/// </summary>
	public bool used;
	public bool done;

	// Constructors
	public TextGameItem()
	{
		text = string.Empty;
	}

	// Functions
	public virtual bool IsText2D()
	{
		return kService.textManager.IsText2D(textComponent);
	}
	
	public virtual bool IsText3D()
	{
		return kService.textManager.IsText3D(textComponent);
	}
	
	public virtual kText2D AsText2D()
	{
		// Null when the component is not a 2D text, so callers test IsText2D first.
		return (IsText2D() ? textComponent as kText2D : null);
	}
	
	public virtual kText3D AsText3D()
	{
		return (IsText3D() ? textComponent as kText3D : null);
	}

	public virtual bool IsSelected()
	{
		bool result = false;
		
		if (IsText2D())
		{
			result = AsText2D().GetSelectedState() == TextSelectedState.Selected;
		}
		else if (IsText3D())
		{
			result = AsText3D().GetSelectedState() == TextSelectedState.Selected;
		}
		
		return result;
	}
	
	public virtual bool IsWrong()
	{
		bool result = false;
		
		if (IsText2D())
		{
			result = AsText2D().GetSelectedState() == TextSelectedState.Wrong;
		}
		else if (IsText3D())
		{
			result = AsText3D().GetSelectedState() == TextSelectedState.Wrong;
		}
		
		return result;
	}
}
