/*
 * Runs a matching game over the scene's visible texts. Play collects eligible 2D and 3D texts as
 * items, hides their text, draws up to maxQuestion items with distinct text and fills the game
 * window with one button per drawn item. The player pairs a selected text with a selected button
 * in either order. A match reveals every item with that text and removes the button, while a
 * mismatch counts as wrong. When the last button is gone, DoCorrect shows a rating and ends play,
 * and Stop restores visibility and clears all state.
 */
using UnityEngine;

using System;
using System.Linq;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TextGame")]
public class kTextGame : kAsset
{
	// Variables
	[HideInInspector]
	public bool isPlaying;
	/// <summary>
	/// This is the requested number of questions; realMaxQuestion holds the number actually drawn.
	/// </summary>
	public int maxQuestion;
	/// <summary>
	/// Holds every eligible text found by the last Play; PlayNext reuses this list rather than
	/// collecting again.
	/// </summary>
	private TextGameItem[] availableItems;
	private TextGameItem[] gameItems;
	
	// Actual selected item
	private TextGameItem selectedItem;
	
	// Counters
	private int scoreCorrect;
	private int scoreWrong;
	private int realMaxQuestion;
	private int currentQuestion;
	
	// Constructors
	public kTextGame()
	{
		maxQuestion = kConstants.TEXTGAME_MAXQUESTION;
		
		availableItems = new TextGameItem[0];
		gameItems = new TextGameItem[0];
	}
	
	// Functions
	public virtual void Play()
	{
		ResetData();
		ResetScores();
		
		SetSelectedItem(null);
		
		kService.textManager.ClearSelected();
		availableItems = CollectAvailableItems();
		
		// With no eligible texts the game stays stopped and no window is shown.
		if (availableItems.Length == 0)
		{
			Debug.LogWarning(kLogMessages.WRN_TEXTGAME_NO_GAME_ITEMS);
			
			return ;
		}
		
		// Texts are hidden before the window appears, so each drawn text is shown only as a button
		// label.
		HideAvailableItemsText();
		
		gameItems = GetRandomItems(maxQuestion);
		// ResetScores set realMaxQuestion to maxQuestion, and it drops to the drawn count when
		// fewer are drawn, e.g. to 3 when maxQuestion is 10 but only 3 items come back.
		if (gameItems.Length < maxQuestion) realMaxQuestion = gameItems.Length;
		
		ShowScores();
		ShowWindow();
		
		isPlaying = true;
	}

	/// <summary>
	/// Runs the same collection as Play without changing any state, reporting whether Play would
	/// find items right now.
	/// </summary>
	public virtual bool CanPlay()
	{
		TextGameItem[] items = CollectAvailableItems();
		return items.Length > 0;
	}
	
	/// <summary>
	/// Starts another round on the list from the previous Play without collecting again; Stop
	/// empties that list, so this needs a Play since the last Stop.
	/// </summary>
	public virtual void PlayNext()
	{
		ResetScores();
		
		SetSelectedItem(null);
		
		kService.textManager.ClearSelected();
		
		HideAvailableItemsText();
		// Items hidden by HideNongameItems in the last round are made visible again before the new
		// draw.
		ShowAvailableItems();
		
		gameItems = GetRandomItems(maxQuestion);
		if (gameItems.Length < maxQuestion) realMaxQuestion = gameItems.Length;
		
		ShowScores();
		ShowWindow();
		
		isPlaying = true;
	}
	
	/// <summary>
	/// Restores visibility and text before ResetData empties the list, because the restore loops
	/// iterate availableItems.
	/// </summary>
	public virtual void Stop(bool hideImmediate)
	{
		SetSelectedItem(null);
		
		kService.textManager.ClearSelected();
		
		HideWindow(hideImmediate);
		ShowAvailableItems();
		ShowAvailableItemsText();
		
		ResetData();
		ResetScores();
		
		isPlaying = false;
	}
	
	public virtual void Stop()
	{
		Stop(false);
	}
	
	/// <summary>
	/// Works only during play, hiding or showing the items that were not drawn and share no text
	/// with a drawn one.
	/// </summary>
	public virtual void SetNongameItemsVisible(bool _state)
	{
		if (isPlaying)
		{
			if (_state) ShowNongameItems();
			else HideNongameItems();
		}
	}
	
	public virtual void SetSelectedItem(TextGameItem item)
	{
		selectedItem = item;
	}
	
	public virtual TextGameItem GetSelectedItem()
	{
		return selectedItem;
	}

	public virtual bool HasSelectedItem()
	{
		return (selectedItem != null);
	}
	
	/// <summary>
	/// Counts a match and advances. When the window reports no buttons left, it shows the rating
	/// from GetScoreEvaluation, reveals all texts and ends play; otherwise it moves the window to
	/// the next button.
	/// </summary>
	public virtual void DoCorrect()
	{
		scoreCorrect++;
		currentQuestion++;
		ShowScores();
		
		// Next
		kTextGameWindow tgw = kService.textGameWindow;
		if (tgw.GetButtonsCount() == 0)
		{
			tgw.SetEvaluationIndex(GetScoreEvaluation());
			tgw.SetEvaluation(true);
			
			// Back
			ShowAvailableItemsText();
			isPlaying = false;
		}
		else
		{
			tgw.DoNext();
		}
	}
	
	public virtual void DoWrong()
	{
		scoreWrong++;
		ShowScores();
	}
	
	private void ResetScores()
	{
		scoreCorrect = 0;
		scoreWrong = 0;
		currentQuestion = 0;
		realMaxQuestion = maxQuestion;
	}

	private void ResetData()
	{
		availableItems = new TextGameItem[0];
		gameItems = new TextGameItem[0];
	}

	/// <summary>
	/// Builds an item for each 2D and 3D text that is active or on a layer the current camera
	/// renders, is flagged visible, is not excluded from game mode, and has text other than empty
	/// or the triple-dots constant. Right-to-left data uses the raw text, newlines are stripped
	/// from the stored text, and the array grows by one per hit.
	/// </summary>
	private TextGameItem[] CollectAvailableItems()
	{
		TextGameItem[] _items = new TextGameItem[0];
		TextGameItem _item = null;
		string _text = string.Empty;
		
		kCameraControl currentControl = k.cameraManager.GetCurrentCamera();
		
		for(int i = 0; i < k.textManager.text2Ds.Length; i++)
		{		
			_text = !k.data.IsRightToLeft() ? k.textManager.text2Ds[i].GetText() : k.textManager.text2Ds[i].GetRawText();
			// A text on an inactive object still qualifies when its layer is in the current
			// camera's culling mask.
			if (k.textManager.text2Ds[i].gameObject.activeInHierarchy || ((currentControl) && (kUtils.IsLayerInLayerMask(k.textManager.text2Ds[i].gameObject.layer, currentControl.GetComponent<Camera>().cullingMask))))
			if (k.textManager.text2Ds[i].visible && k.textManager.text2Ds[i].excludedFrom != TextModeExclusion.GameOnly && k.textManager.text2Ds[i].excludedFrom != TextModeExclusion.AllModes && !kUtils.StringEmpty(_text) && _text != kConstants.STRING_TRIPLE_DOTS)
			{
				_item = new TextGameItem();
				
				_item.text = kUtils.RemoveNewlines(_text);
				_item.textComponent = k.textManager.text2Ds[i];
				
				_items = (TextGameItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TextGameItem), _items, new TextGameItem[] { _item });
			}
		}
		
		for(int i = 0; i < k.textManager.text3Ds.Length; i++)
		{
			_text = !k.data.IsRightToLeft() ? k.textManager.text3Ds[i].GetText() : k.textManager.text3Ds[i].GetRawText();
			if (k.textManager.text3Ds[i].gameObject.activeInHierarchy || ((currentControl) && (kUtils.IsLayerInLayerMask(k.textManager.text3Ds[i].gameObject.layer, currentControl.GetComponent<Camera>().cullingMask))))
			if (k.textManager.text3Ds[i].visible && k.textManager.text3Ds[i].excludedFrom != TextModeExclusion.GameOnly && k.textManager.text3Ds[i].excludedFrom != TextModeExclusion.AllModes && !kUtils.StringEmpty(_text) && _text != kConstants.STRING_TRIPLE_DOTS)
			{
				_item = new TextGameItem();
				
				_item.text = kUtils.RemoveNewlines(_text);
				_item.textComponent = k.textManager.text3Ds[i];
				
				_items = (TextGameItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TextGameItem), _items, new TextGameItem[] { _item });
			}
		}
		
		return _items;
	}

	public virtual TextGameItem[] GetAvailableItems()
	{
		return availableItems;
	}
	
	/// <summary>
	/// Clears all used flags and caps count at the list size, then draws random items that are
	/// unused and whose text is not yet drawn. Each draw retries up to 300 times, and if none fits
	/// that slot is skipped, so the result can be shorter than count. With 5 items holding only 3
	/// distinct texts and count 5, for example, 3 items come back.
	/// </summary>
	private TextGameItem[] GetRandomItems(int count)
	{
		double MAX_RETRY = 300;
		
		TextGameItem[] gameItems = new TextGameItem[0];
		
		ResetAvailableItems();
		
		if (count > availableItems.Length) count = availableItems.Length;
		
		for(int i = 0; i < count; i++)
		{
			if (AreAllAvailableItemsUsed()) ResetAvailableItems();
			
			int itemindex = UnityEngine.Random.Range(0, availableItems.Length);
			TextGameItem item = availableItems[itemindex];
			
			double retrycount = 0;
			while ((item.used || IsStringInItems(item.text, gameItems) || kUtils.StringEmpty(item.text) || item.text == kConstants.STRING_TRIPLE_DOTS) && retrycount < MAX_RETRY)
			{
				itemindex = UnityEngine.Random.Range(0, availableItems.Length);
				item = availableItems[itemindex];
				retrycount++;
			}
			
			if (retrycount < MAX_RETRY)
			{
				item.used = true;
				item.done = false;
				
				gameItems = (TextGameItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TextGameItem), gameItems, new TextGameItem[] { item });
			}
		}
		
		// Set used for items with the same text
		for (int i = 0; i < availableItems.Length; i++)
		{
			// Marks every item that shares text with a drawn one as used, so the used flag covers
			// all copies of a drawn text.
			TextGameItem tmpitem = availableItems[i];
			if (IsStringInItems(tmpitem.text, gameItems) && !tmpitem.used)
			{
				tmpitem.used = true;
				tmpitem.done = false;
			}
		}
		
		return gameItems;
	}
	
	/// <summary>
	/// Uses StringsEqual with true as the third argument, the same comparison the match checks use,
	/// and returns false for null items.
	/// </summary>
	private bool IsStringInItems(string s, TextGameItem[] items)
	{
		bool retquality = false;
		
		if (items != null)
		{
			foreach (TextGameItem i in items)
			{
				if (kUtils.StringsEqual(s, i.text, true))
				{
					retquality = true;
					break;
				}
			}
		}
		
		return retquality;
	}

	/// <summary>
	/// Returns true for an empty list.
	/// </summary>
	private bool AreAllAvailableItemsUsed()
	{
		bool retquality = true;
		
		foreach (TextGameItem t in availableItems)
		{
			if (!t.used)
			{
				retquality = false;
				break;
			}
		}
		
		return retquality;
	}
	
	private void ResetAvailableItems()
	{
		foreach (TextGameItem t in availableItems)
		{
			t.used = false;
			t.done = false;
		}
	}

	/// <summary>
	/// Only items whose component is flagged visible get their text back, and 3D texts refresh
	/// their collider after the hidden-state change.
	/// </summary>
	private void ShowAvailableItemsText()
	{
		foreach (TextGameItem t in availableItems)
		{
			if ((t.IsText2D()) && (t.AsText2D().visible)) t.AsText2D().SetHiddenState(TextHiddenState.Visible);
			else if ((t.IsText3D()) && (t.AsText3D().visible))
			{
				t.AsText3D().SetHiddenState(TextHiddenState.Visible);
				t.AsText3D().UpdateCollider();
			}
		}
	}
	
	/// <summary>
	/// Hides every item's text regardless of the visible flag.
	/// </summary>
	private void HideAvailableItemsText()
	{
		foreach (TextGameItem t in availableItems)
		{
			if (t.IsText2D())
			{
				t.AsText2D().SetHiddenState(TextHiddenState.Hidden);
			}
			else if (t.IsText3D())
			{
				t.AsText3D().SetHiddenState(TextHiddenState.Hidden);
				t.AsText3D().UpdateCollider();
			}
		}
	}
	
	/// <summary>
	/// A hidden item that was selected is deselected both here and in the text manager.
	/// </summary>
	private void HideNongameItems()
	{
		foreach (TextGameItem t in availableItems)
		{
			if ((!gameItems.Contains(t)) && (!IsStringInItems(t.text, gameItems)))
			{
				if (t.IsText2D()) t.AsText2D().SetVisible(false, true);
				else if (t.IsText3D()) t.AsText3D().SetVisible(false, true);
				
				// Unselect items
				if (Equals(selectedItem, t))
				{
					SetSelectedItem(null);
					kService.textManager.ClearSelected();
				}
			}
		}
	}
	
	private void ShowNongameItems()
	{
		foreach (TextGameItem t in availableItems)
		{
			if((!gameItems.Contains(t)) && (!IsStringInItems(t.text, gameItems)))
			{
				if (t.IsText2D()) t.AsText2D().SetVisible(true, true);
				else if (t.IsText3D()) t.AsText3D().SetVisible(true, true);
			}
		}
	}
	
	private void ShowAvailableItems()
	{
		foreach (TextGameItem t in availableItems)
		{
			if (t.IsText2D()) t.AsText2D().SetVisible(true, true);
			else if (t.IsText3D()) t.AsText3D().SetVisible(true, true);
		}
	}
	
	/// <summary>
	/// Finds the item wrapping the clicked 2D text by reference, or null when that text was not
	/// collected.
	/// </summary>
	private TextGameItem GetItem(kText2D text2D)
	{
		TextGameItem item = null;
		
		foreach (TextGameItem t in availableItems)
		{
			if ((t.IsText2D()) && (text2D == t.AsText2D()))
			{
				item = t;
				break;
			}
		}
		return item;
	}
	
	private TextGameItem GetItem(kText3D text3D)
	{
		TextGameItem item = null;
		
		foreach (TextGameItem t in availableItems)
		{
			if ((t.IsText3D()) && (text3D == t.AsText3D()))
			{
				item = t;
				break;
			}
		}
		
		return item;
	}

	/// <summary>
	/// Rebuilds the window for the round with one button per drawn item and the rating hidden. It
	/// applies the current mode again and calls Show only if the window is not already enabled.
	/// </summary>
	private void ShowWindow()
	{
		kTextGameWindow tgw = kService.textGameWindow;
		
		// Reset window
		tgw.ResetWindow();
		
		// Create buttons
		for (int i = 0; i < gameItems.Length; i++)
		{
			tgw.AddButton(gameItems[i]);
		}
		
		tgw.SetEvaluation(false);
		tgw.SetMode(tgw.mode);
		
		if (!tgw.enabled) tgw.Show();
	}
	
	private void HideWindow(bool immediate)
	{
		if (immediate) kService.textGameWindow.HideImmediate();
		else kService.textGameWindow.Hide();
	}
	
	/// <summary>
	/// Sends both counts, the number of questions answered and realMaxQuestion to the window.
	/// </summary>
	private void ShowScores()
	{
		kService.textGameWindow.SetScores(scoreCorrect, scoreWrong, currentQuestion, realMaxQuestion);
	}

	/// <summary>
	/// Rates 0 to 4 from questions divided by attempts as a rounded percentage. With 10 questions,
	/// 10 correct and 2 wrong: 10/12*100 = 83.33, rounded to 83, which is not above 83 and so rates
	/// 3. With no wrong answers the result is 100, which rates 4.
	/// </summary>
	private int GetScoreEvaluation()
	{
		int retevaluation = 0;

		int result = (int)Mathf.Round((realMaxQuestion * 1.0f) / ((scoreCorrect + scoreWrong)) * 100);
		
		if (result > 83) retevaluation = 4;
		else if (result > 71) retevaluation = 3;
		else if (result > 62) retevaluation = 2;
		else if (result > 55) retevaluation = 1;
		else retevaluation = 0;
		
		return retevaluation;
	}
	
	/// <summary>
	/// During play, checks the window's selected button against the selected item and ignores items
	/// already done. A match reveals and marks done every item with the same text, removes the
	/// button, clears the selection and returns true. A mismatch marks both the item and the button
	/// wrong, counts it and returns false.
	/// </summary>
	public virtual bool DoCheckButtonWithItem()
	{
		bool retquality = false;
		
		if (isPlaying)
		{
			TextGameButton button = kService.textGameWindow.GetSelectedButton();
			if ((button != null) && (selectedItem != null) && (!selectedItem.done))
			{
				if (kUtils.StringsEqual(button.rawText, selectedItem.text, true))
				{
					selectedItem.done = true;

					if (selectedItem.IsText2D())
					{
						selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
					}
					else if (selectedItem.IsText3D())
					{
						selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
						selectedItem.AsText3D().UpdateCollider();
					}
					
					// All copies of the text are revealed because only one of them had a button.
					foreach (TextGameItem t in availableItems)
					{
						if (kUtils.StringsEqual(t.text, selectedItem.text, true))
						{
							if (t.IsText2D()) t.AsText2D().SetHiddenState(TextHiddenState.Visible);
							else if (t.IsText3D())
							{
								t.AsText3D().SetHiddenState(TextHiddenState.Visible);
								t.AsText3D().UpdateCollider();
							}
							
							t.done = true;
						}
					}
					
					kService.textGameWindow.UnselectButton(button);
					kService.textGameWindow.RemoveButton(button);

					// The selection is cleared before DoCorrect, which may end the game.
					SetSelectedItem(null);

					DoCorrect();
					retquality = true;
				}
				else
				{
					if (selectedItem.IsText2D())
						selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong);
					else if (selectedItem.IsText3D())
						selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);
					
					button.SetState(TextGameButtonState.Wrong);
					
					DoWrong();
				}
			}
		}
		
		return retquality;
	}
	
	/// <summary>
	/// Performs the same check as DoCheckButtonWithItem but is entered from a text click and
	/// requires a selected button up front. On a mismatch it marks only the item wrong and leaves
	/// the button's state unchanged.
	/// </summary>
	public virtual bool DoCheckItemWithButton()
	{
		bool retquality = false;
		
		if ((isPlaying) && (selectedItem != null) && (kService.textGameWindow.HasSelectedButton()))
		{
			TextGameButton button = kService.textGameWindow.GetSelectedButton();
			if ((button != null) && (selectedItem != null) && (!selectedItem.done))
			{
				if (kUtils.StringsEqual(button.rawText, selectedItem.text, true))
				{
					selectedItem.done = true;
					
					if (selectedItem.IsText2D())
					{
						selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
					}
					else if (selectedItem.IsText3D())
					{
						selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
						selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
						selectedItem.AsText3D().UpdateCollider();
					}
					
					foreach (TextGameItem t in availableItems)
					{
						if (kUtils.StringsEqual(t.text, selectedItem.text, true))
						{
							if (t.IsText2D()) t.AsText2D().SetHiddenState(TextHiddenState.Visible);
							else if (t.IsText3D())
							{
								t.AsText3D().SetHiddenState(TextHiddenState.Visible);
								t.AsText3D().UpdateCollider();
							}
							
							t.done = true;
						}
					}
					
					kService.textGameWindow.UnselectButton(button);
					kService.textGameWindow.RemoveButton(button);
					
					SetSelectedItem(null);
					
					DoCorrect();
					retquality = true;
				}
				else
				{
					if (selectedItem.IsText2D())
						selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong);
					else if (selectedItem.IsText3D())
						selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);
					
					DoWrong();
				}
			}
		}
		
		return retquality;
	}
	
	/// <summary>
	/// Expects the clicked kText2D and its TextRegion in params, and counts only clicks on the text
	/// region of a collected item. The text's state after the click decides the outcome: any state
	/// other than Normal selects the item and checks the pair if a button is already selected,
	/// while Normal deselects both.
	/// </summary>
	public override void OnText2DClick(object[] @params)
	{
		if (isPlaying)
		{
			kText2D text2D  = @params[0] as kText2D;
			TextRegion region = (TextRegion)@params[1];
			
			TextGameItem item = GetItem(text2D);

			if ((item != null) && (region == TextRegion.Text))
			{
				if (text2D.GetSelectedState() != TextSelectedState.Normal)
				{
					
					SetSelectedItem(item);
					if (kService.textGameWindow.HasSelectedButton())
					DoCheckItemWithButton();
				}
				else
				{
					kService.textGameWindow.UnselectButton();
					SetSelectedItem(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Mirrors OnText2DClick for 3D texts.
	/// </summary>
	public override void OnText3DClick(object[] @params)
	{
		if (isPlaying)
		{
			kText3D text3D  = @params[0] as kText3D;
			TextRegion region = (TextRegion)@params[1];
			
			TextGameItem item = GetItem(text3D);
			
			if ((item != null) && (region == TextRegion.Text))
			{
				if (text3D.GetSelectedState() != TextSelectedState.Normal)
				{
					
					SetSelectedItem(item);
					if (kService.textGameWindow.HasSelectedButton())
					DoCheckItemWithButton();
				}
				else
				{
					kService.textGameWindow.UnselectButton();
					SetSelectedItem(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Has no per-frame work; the game runs from direct calls and click events.
	/// </summary>
	public override void Main() {}
}
