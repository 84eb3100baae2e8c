using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A side page: shown on the right of the screen (on the left in right-to-left languages),
/// between the tool bar and the control bar, with its Content in a scroll view. A page is
/// visible while it is enabled.
/// </summary>
[Serializable]
public class kPage : kAsset
{
	public string id = string.Empty;
	public float width = 400f;
	protected bool initialized;
	protected bool guiUpdated;
	protected bool isScrolling;
	protected Rect contentScrollRect = kConstants.NULLRECT;
	protected Rect contentEntireRect = kConstants.NULLRECT;
	protected Vector2 scrollPosition = Vector2.zero;

	public override void Awake()
	{
		enabled = false;
		Initialize();
	}

	public override void Initialize()
	{
		initialized = true;
	}

	public virtual IEnumerator Show()
	{
		ShowImmediate();
		yield break;
	}

	public virtual void ShowImmediate()
	{
		k.pageManager.SetCurrentPage(this);
		enabled = true;
	}

	public virtual void Hide()
	{
		enabled = false;
	}

	public virtual float GetVisibleWidth()
	{
		return enabled ? Mathf.Min(width * kGlobals.skinSize, Screen.width) : 0f;
	}

	public virtual int GetContentMaxWidth()
	{
		return (int)(width * kGlobals.skinSize);
	}

	public virtual void ResetScrollPosition()
	{
		scrollPosition = Vector2.zero;
	}

	/// <summary>
	/// A one-finger drag scrolls the page.
	/// </summary>
	public override void Update()
	{
		isScrolling = Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved;
		if (isScrolling)
			scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
	}

	public override void OnGUI()
	{
		if (!initialized)
			return;
		GUI.skin = k.skinManager.GetCurrentGUISkin();
		bool isRTL = k.data.IsRightToLeft();
		float top = k.toolBar.GetVisibleHeight();
		Rect pageRect = new Rect(isRTL ? 0f : Screen.width - GetVisibleWidth(), top, GetVisibleWidth(), Screen.height - top - k.controlBar.GetVisibleHeight());
		GUI.BeginGroup(pageRect, string.Empty, "Page");
		contentScrollRect = new Rect(0f, 0f, pageRect.width, pageRect.height);
		scrollPosition = GUI.BeginScrollView(contentScrollRect, scrollPosition, contentEntireRect);
		GUILayout.BeginVertical(string.Empty, "Page Content");
		Content(isRTL, Event.current);
		GUILayout.EndVertical();
		if (Event.current.type == EventType.Repaint)
		{
			contentEntireRect = GUILayoutUtility.GetLastRect();
			guiUpdated = true;
		}
		GUI.EndScrollView();
		GUI.EndGroup();
	}

	protected virtual void Content(bool isRTL, Event @event)
	{
	}
}
