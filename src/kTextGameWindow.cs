/*
 * Holds the quiz window's state as the text game sets it: a button per added item, the four score
 * numbers and whether the evaluation is shown. OnGUI draws the score line and then either the
 * evaluation text or the buttons, passing a pressed button to SelectButton, which keeps at most
 * one button selected. DoNext returns every button to Normal between questions.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The label quiz's window: one button per question, the scores, and the evaluation at the end.
/// Choosing a button while a label is selected checks the pair.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Text/TextGameWindow")]
public class kTextGameWindow : kCustomWindow
{
	public int mode;
	/// <summary>
	/// Indexed by evaluationIndex in OnGUI, so the index set must lie from 0 to the array's length
	/// minus one.
	/// </summary>
	public string[] evaluationTexts = new string[] { "Try again", "Not bad", "Good", "Very good", "Excellent" };
	private TextGameButton[] buttons = new TextGameButton[0];
	private TextGameButton selectedButton;
	private int scoreCorrect;
	private int scoreWrong;
	private int currentQuestion;
	private int maxQuestion;
	private bool evaluation;
	private int evaluationIndex;

	public override void Awake()
	{
		// Disabled from the start, so Unity calls no OnGUI and the window stays hidden until
		// something enables it.
		enabled = false;
	}

	public virtual void ResetWindow()
	{
		buttons = new TextGameButton[0];
		selectedButton = null;
		evaluation = false;
	}

	public virtual void AddButton(TextGameItem item)
	{
		buttons = buttons.Concat(new TextGameButton[] { new TextGameButton(item.text) }).ToArray();
	}

	public virtual void RemoveButton(TextGameButton button)
	{
		buttons = buttons.Where(b => b != button).ToArray();
	}

	public virtual int GetButtonsCount()
	{
		return buttons.Length;
	}

	public virtual TextGameButton[] GetButtons()
	{
		return buttons;
	}

	public virtual void SetMode(int _mode)
	{
		mode = _mode;
	}

	public virtual void SetScores(int correct, int wrong, int current, int max)
	{
		scoreCorrect = correct;
		scoreWrong = wrong;
		currentQuestion = current;
		maxQuestion = max;
	}

	public virtual void SetEvaluation(bool state)
	{
		evaluation = state;
	}

	public virtual void SetEvaluationIndex(int index)
	{
		evaluationIndex = index;
	}

	public virtual int GetEvaluationIndex()
	{
		return evaluationIndex;
	}

	public virtual bool HasSelectedButton()
	{
		return selectedButton != null;
	}

	public virtual TextGameButton GetSelectedButton()
	{
		return selectedButton;
	}

	/// <summary>
	/// Choosing the selected button again unselects it; with a label selected the pair is checked.
	/// </summary>
	public virtual void SelectButton(TextGameButton button)
	{
		if (selectedButton == button)
		{
			UnselectButton(button);
			return;
		}
		// The earlier button goes back to Normal first, which keeps the selection to one button.
		UnselectButton();
		selectedButton = button;
		button.SetState(TextGameButtonState.Selected);
		if (k.textGame.HasSelectedItem())
			k.textGame.DoCheckButtonWithItem();
	}

	public virtual void UnselectButton(TextGameButton button)
	{
		// The state is reset for any button passed, while selectedButton is cleared only when it
		// is that button.
		button.SetState(TextGameButtonState.Normal);
		if (selectedButton == button)
			selectedButton = null;
	}

	public virtual void UnselectButton()
	{
		if (selectedButton != null)
			UnselectButton(selectedButton);
	}

	/// <summary>
	/// After a correct answer: the buttons marked wrong get a new chance.
	/// </summary>
	public virtual void DoNext()
	{
		foreach (TextGameButton button in buttons)
			button.SetState(TextGameButtonState.Normal);
		selectedButton = null;
	}

	public override void OnGUI()
	{
		base.OnGUI();
		float x = windowRect.x + 10f;
		float y = windowRect.y + 25f;
		// With 3 correct, 1 wrong and question 4 of 10 the line reads "3 / 1   4 / 10".
		GUI.Label(new Rect(x, y, windowRect.width - 20f, 25f), scoreCorrect + " / " + scoreWrong + "   " + currentQuestion + " / " + maxQuestion);
		if (evaluation)
		{
			GUI.Label(new Rect(x, y + 30f, windowRect.width - 20f, 25f), evaluationTexts[evaluationIndex]);
			return;
		}
		foreach (TextGameButton button in buttons.ToArray())
		{
			y += 30f;
			// A button in any state but Normal shows the state's name first, e.g. "[Selected]
			// Paris".
			if (GUI.Button(new Rect(x, y, windowRect.width - 20f, 25f), (button.state == TextGameButtonState.Normal ? string.Empty : "[" + button.state + "] ") + button.rawText))
				SelectButton(button);
		}
	}
}
