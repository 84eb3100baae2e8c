using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A quiz window: its question, its answers and the indices of the correct ones, plus the
/// questions it gives the board game.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Window/Quiz")]
public class WindowQuiz : kCustomWindow
{
	public string question = string.Empty;
	public string[] answers = new string[0];
	public int[] correctAnswers = new int[0];
	public QuizItem[] boardGameQuizItems = new QuizItem[0];

	public virtual int GetAnswersCount()
	{
		return answers.Length;
	}

	public virtual string GetRawQuestion()
	{
		return question;
	}

	public virtual string[] GetRawAnswers()
	{
		return answers;
	}

	public virtual int[] GetCorrectAnswers()
	{
		return correctAnswers;
	}

	public virtual QuizItem[] GetBoardGameQuizItems()
	{
		return boardGameQuizItems;
	}

	public override void OnGUI()
	{
		base.OnGUI();
		GUI.Label(new Rect(windowRect.x + 10f, windowRect.y + 25f, windowRect.width - 20f, 25f), question);
		for (int i = 0; i < answers.Length; i++)
			GUI.Label(new Rect(windowRect.x + 10f, windowRect.y + 55f + i * 25f, windowRect.width - 20f, 25f), answers[i]);
	}
}
