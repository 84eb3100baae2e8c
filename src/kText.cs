using System;
using UnityEngine;

/// <summary>
/// Base of the scene's labels: raw text, visibility, and the hidden and selected states the games
/// set. A hidden label shows "..."; a click on its text toggles its selection.
/// </summary>
[Serializable]
public class kText : kAsset
{
	public string rawText = string.Empty;
	public bool visible = true;
	public bool @fixed;
	public TextModeExclusion excludedFrom = TextModeExclusion.None;
	public string hint = string.Empty;
	public Color selectedColor = Color.yellow;
	public Color wrongColor = Color.red;
	[NonSerialized] public kLine[] lines = new kLine[0];
	protected TextHiddenState hiddenState = TextHiddenState.Visible;
	protected TextSelectedState selectedState = TextSelectedState.Normal;
	protected Color originalColor = Color.white;

	public override void Awake()
	{
		originalColor = GetColor();
		if (k.textManager)
			k.textManager.Register(this);
		ApplyText();
	}

	public virtual void OnDestroy()
	{
		if (k.textManager)
			k.textManager.Unregister(this);
	}

	public virtual void SetText(string text)
	{
		rawText = text;
		ApplyText();
	}

	/// <summary>
	/// The text as shown: "..." while hidden, turned right to left in such languages.
	/// </summary>
	public virtual string GetText()
	{
		if (hiddenState == TextHiddenState.Hidden)
			return kConstants.STRING_TRIPLE_DOTS;
		return k.data && k.data.IsRightToLeft() ? kConverter.TextToRTL(rawText, int.MaxValue, GUI.skin.label) : rawText;
	}

	public virtual string GetRawText()
	{
		return rawText;
	}

	public virtual bool HasHint()
	{
		return !kUtils.StringEmpty(hint);
	}

	public virtual void SetVisible(bool state, bool immediate)
	{
		visible = state;
		ApplyText();
	}

	public virtual bool GetStoredVisible()
	{
		return visible;
	}

	public virtual void SetHiddenState(TextHiddenState state)
	{
		hiddenState = state;
		ApplyText();
	}

	public virtual void SetSelectedState(TextSelectedState state)
	{
		selectedState = state;
		SetColor(state == TextSelectedState.Selected ? selectedColor : state == TextSelectedState.Wrong ? wrongColor : originalColor);
	}

	public virtual TextSelectedState GetSelectedState()
	{
		return selectedState;
	}

	/// <summary>
	/// A click on the text toggles the selection; the click is raised either way.
	/// </summary>
	public virtual void Click(TextRegion region)
	{
		if (region == TextRegion.Text)
			SetSelectedState(selectedState == TextSelectedState.Normal ? TextSelectedState.Selected : TextSelectedState.Normal);
		RaiseClick(region);
	}

	protected virtual void RaiseClick(TextRegion region)
	{
	}

	protected virtual void ApplyText()
	{
	}

	protected virtual Color GetColor()
	{
		return originalColor;
	}

	protected virtual void SetColor(Color color)
	{
	}

	public virtual void RestoreOriginalColor()
	{
		SetColor(originalColor);
	}
}
