using System;
using UnityEngine;

/// <summary>
/// The on-screen joystick of touch devices; it draws only when attached, active and visible.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/VirtualJoystick")]
public class kVirtualJoystick : kAsset
{
	public bool attached;
	public bool isActive = true;
	public bool isVisible = true;
	public float size = 120f;

	public virtual bool IsAttached()
	{
		return attached;
	}

	public virtual void SetActive(bool state)
	{
		isActive = state;
	}

	public virtual void SetVisible(bool state)
	{
		isVisible = state;
	}

	public override void OnGUI()
	{
		if (attached && isActive && isVisible)
			GUI.Box(new Rect(kScreen.rect.left + 20, kScreen.rect.bottom - size * kGlobals.skinSize - 20, size * kGlobals.skinSize, size * kGlobals.skinSize), string.Empty);
	}
}
