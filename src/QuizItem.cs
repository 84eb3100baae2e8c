using System;

/// <summary>
/// One quiz question with its answers and the index of the correct one.
/// </summary>
[Serializable]
public class QuizItem
{
	public string question;
	public string[] answers;
	public int correctAnswer;

	public QuizItem()
	{
		question = string.Empty;
		answers = new string[0];
	}
}
