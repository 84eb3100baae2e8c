/*
 * Drives image-drop mode end to end: a message from the hosting page switches it on, and the
 * service builds one JSON function for a screenshot or an exercise. It sends that function through
 * an external call, which the tests read back from Application.externalCalls. Start loads language
 * data holding Hint and Text exercise questions and sets one control button, whose text becomes
 * the title. Drop waits for the reply, and State decodes the base64 state_data and, unless told
 * otherwise, passes it through kConverter.SwapBrackets before parsing.
 */
using System;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

public class ImageDropTests
{
	static kText2D Label(string text, float x, float y, string hint = "") { return TextGameTests.Label(text, x, y, hint); }

	static void Start(Action host = null)
	{
		Scene.Start(Scene.Data(
			"dbinit.json", "{\"id\":\"s\",\"title\":\"The \\\"heart\\\"\"}", "service.json", "{}",
			"languages/en/service.json", "{\"external\":{\"exercise\":[{\"type\":\"Hint\",\"question\":\"Pair them\"},{\"type\":\"Text\",\"question\":\"Name them\"}]}}"), host: host);
		k.controlButtons.buttons = new[] { new ControlButtonStruct { id = "front", text = "Front", rawText = "Front" } };
	}

	/// The hosting page starts the mode; the message it gets back is returned.
	static JsonData Drop(ImageDropType type)
	{
		// Counting the calls first lets the wait tell the reply apart from calls made while the
		// scene started.
		int calls = Application.externalCalls.Count;
		GameObject.Find("Service").SendMessage("OnScreenshotModeEnabled", new object[] { type });
		Assert.True(Scene.Until(() => Application.externalCalls.Count > calls));
		object[] call = Application.externalCalls.Last();
		Assert.Equal(kConstants.VALDATROBOOK_MESSAGE_FUNCTION, call[0]);
		return JsonMapper.ToObject((string)call[1])["functions"][0];
	}

	static JsonData State(JsonData function, bool swapped = true)
	{
		// Board-game payloads are parsed without SwapBrackets, which is why swapped can be turned
		// off.
		string json = Encoding.UTF8.GetString(Convert.FromBase64String((string)function["state_data"]));
		return JsonMapper.ToObject(swapped ? kConverter.SwapBrackets(json) : json);
	}

	[Fact]
	public void AScreenshotGoesToThePageAsAnOpaquePng()
	{
		Start();
		// An alpha of 0.2 checks that the PNG sent to the page is opaque: the pixel read back has
		// the same green with alpha 1.
		k.cameraManager.GetCurrentCamera().camera.backgroundColor = new Color(0f, 1f, 0f, 0.2f);
		// The joystick is attached so the test can see it switched off during the mode and on
		// again once the page disables the mode.
		k.virtualJoystick.attached = true;
		Recorder recorder = Recorder.Add();
		JsonData function = Drop(ImageDropType.Screenshot);

		Assert.Equal("imageDrop", (string)function["function"]);
		Assert.Equal("Front", (string)function["title"]);
		Texture2D image = new Texture2D(1, 1);
		Assert.True(image.LoadImage(Convert.FromBase64String((string)function["image"])));
		Assert.Equal(new[] { 1024, 768 }, new[] { image.width, image.height });
		Assert.Equal(new Color(0f, 1f, 0f, 1f), image.GetPixel(5, 5));
		Assert.False(kGlobals.fullScreen);
		Assert.True(k.menuButtonBar.visible);
		Assert.Single(recorder.Of("OnScreenshotTaken"));
		Assert.False(k.imageDrop.IsTakingScreenshot());
		Assert.False(k.virtualJoystick.isActive);
		GameObject.Find("Service").SendMessage("OnScreenshotModeDisabled");
		Assert.True(k.virtualJoystick.isActive);
	}

	[Fact]
	public void TheTextExerciseSendsTheLabelsWithTheirPins()
	{
		Start();
		kText2D heart = Label("Heart", 0.8f, 0.6f);
		Label("Outside", 1.2f, 0.5f);
		kLine line = (kLine)new GameObject("Pin").AddComponent(typeof(kLine));
		// The pin's base object is the Heart label, so its pin coordinates go into answer_0, while
		// the Outside label at x 1.2 lies past the view and gives no answer.
		line.@base.@object = heart.gameObject;
		line.transform.position = new Vector3(0f, 0f, 10f);
		Recorder recorder = Recorder.Add();
		Scene.Frames(1);

		JsonData function = Drop(ImageDropType.Text);
		Assert.Equal("matching", (string)function["exercise_type"]);
		Assert.False(string.IsNullOrEmpty((string)function["image"]));
		JsonData state = State(function);
		// The title in dbinit.json holds escaped quotes, and it arrives intact after the base64
		// decode and the bracket swap.
		Assert.Equal("The \"heart\"", (string)state["exercise_title"]);
		Assert.Equal("Name them", (string)state["question_text"]);
		Assert.Equal(1, (int)state["num_of_answers"]);
		JsonData answer = state["answer_0"];
		Assert.Equal("Heart", (string)answer["text"]);
		// The four pin coordinates are rounded to three places before comparing, so small float
		// error in the conversion does not fail the test.
		Assert.Equal(new[] { 0.5, 0.5, 0.3, -0.1 }, new[] { "pinx1", "piny1", "pinx2", "piny2" }.Select(key => Math.Round((double)answer[key], 3)));
		Assert.Single(recorder.Of("OnExerciseShotTaken"));
	}

	[Fact]
	public void TheHintExerciseKeepsTheShownHintAndDropsDuplicateNames()
	{
		Start();
		Label("Heart", 0.5f, 0.5f);
		Label("Heart", 0.5f, 0.5f, "pumps blood");
		Label("Lung", 0.5f, 0.5f);
		JsonData state = State(Drop(ImageDropType.Hint));
		// The two Heart labels count as one name, and the hinted one supplies "pumps blood" as
		// answer_0 with a link to 1, the Heart name. Lung has no hint, which makes three answers.
		Assert.Equal(3, (int)state["num_of_answers"]);
		Assert.Equal(new[] { "pumps blood", "Heart", "Lung" }, new[] { 0, 1, 2 }.Select(i => (string)state["answer_" + i]["text"]));
		Assert.Equal("1", (string)state["answer_0"]["link"]);

		Start();
		for (int i = 0; i < 5; i++) Label("Name" + i, 0.5f, 0.5f, "hint" + i);
		for (int i = 0; i < 4; i++) Label("Other" + i, 0.5f, 0.5f);
		k.textHint.rawText = "hint4";
		state = State(Drop(ImageDropType.Hint));
		string[] texts = Enumerable.Range(0, (int)state["num_of_answers"]).Select(i => (string)state["answer_" + i]["text"]).ToArray();
		// Five hinted labels and four plain ones give eight texts, written as 3 + 3 + 2, keeping
		// the shown hint and exactly two of the plain names.
		Assert.Equal(3 + 3 + 2, texts.Length);
		Assert.Contains("hint4", texts);
		Assert.Equal(2, texts.Count(t => t.StartsWith("Other")));

		// More pairs with the shown hint than there is room for: one of them goes.
		Start();
		for (int i = 0; i < 4; i++) Label("Name" + i, 0.5f, 0.5f, "same");
		k.textHint.rawText = "same";
		state = State(Drop(ImageDropType.Hint));
		// Six answers come back here, against eight when the hints differ, with the shown hint at
		// answer_2.
		Assert.Equal(6, (int)state["num_of_answers"]);
		Assert.Equal("same", (string)state["answer_2"]["text"]);
	}

	[Fact]
	public void TheQuizExerciseTakesTheQuizWindowsFirstCorrectAnswer()
	{
		// The quiz objects are made in the host callback so they exist when the scene starts. The
		// second WindowQuiz has no question or answers, and the state still carries the first
		// one's data.
		Start(() =>
		{
			WindowQuiz quiz = (WindowQuiz)new GameObject("Quiz").AddComponent(typeof(WindowQuiz));
			quiz.question = "Which pumps?";
			quiz.answers = new[] { "Lung", "Heart", "Pump" };
			quiz.correctAnswers = new[] { 1, 2 };
			new GameObject("Empty quiz").AddComponent(typeof(WindowQuiz));
		});
		JsonData function = Drop(ImageDropType.Quiz);
		Assert.Equal("quiz", (string)function["exercise_type"]);
		JsonData state = State(function);
		Assert.Equal("Which pumps?", (string)state["question_text"]);
		Assert.Equal(3, (int)state["num_of_answers"]);
		Assert.Equal("Heart", (string)state["answer_1"]["text"]);
		// correctAnswers lists indices 1 and 2, and correct_answer reports the first of them, the
		// Heart entry.
		Assert.Equal(1, (int)state["correct_answer"]);
	}

	[Fact]
	public void TheInfoExerciseTurnsBoldWordsIntoGapsOneForNeighbours()
	{
		Start();
		// Bold runs become numbered gaps and italic tags are stripped to plain text. Lungs and
		// airways have only "and" between them, so just one of the two becomes a gap, and the test
		// accepts either.
		k.infoPage.selectedText = "The <b>heart</b> pumps the <i>blood</i> around. Air fills the <b>lungs</b> and <b>airways</b>.";
		JsonData function = Drop(ImageDropType.Info);
		Assert.Equal("completion", (string)function["exercise_type"]);
		// Unlike the other exercises, the info exercise is sent with no image.
		Assert.Null(function["image"]);
		JsonData state = State(function);
		string text = (string)state["completion_text"];
		Assert.Equal(2, (int)state["num_of_answers"]);
		Assert.Equal("heart", (string)state["answer_0"]["text"]);
		string kept = (string)state["answer_1"]["text"];
		Assert.Equal("The #ANSWER_0# pumps the blood around. Air fills the " + (kept == "lungs" ? "#ANSWER_1# and airways." : "lungs and #ANSWER_1#."), text);
		// No Info question in the language data: the question stays empty.
		Assert.Equal("", (string)state["question_text"]);

		// Empty bold runs, or bold runs of punctuation only, stay plain text: no answers.
		Start();
		k.infoPage.selectedText = "A <b></b> b <b>?!</b> c.";
		state = State(Drop(ImageDropType.Info));
		Assert.Equal(0, (int)state["num_of_answers"]);
		// The tags go and the double space left by the empty run collapses, giving "A b ?! c."
		Assert.Equal("A b ?! c.", (string)state["completion_text"]);
	}

	[Fact]
	public void TheBoardGameSendsThePairAndQuizExercises()
	{
		Start(() =>
		{
			WindowQuiz quiz = (WindowQuiz)new GameObject("Quiz").AddComponent(typeof(WindowQuiz));
			// Board-game quiz items sit on the quiz window. With two hinted labels only the quiz
			// exercise is sent, and with a third a pair exercise comes first.
			quiz.boardGameQuizItems = new[] { new QuizItem { question = "Q", answers = new[] { "a", "b" }, correctAnswer = 1 } };
		});
		Label("A", 0.5f, 0.5f, "ha");
		Label("B", 0.5f, 0.5f, "hb");
		k.imageDrop.SendBoardGameDatas();
		// Board-game payloads are read straight from the last external call instead of through
		// Drop, and their state is parsed unswapped.
		JsonData state = State(JsonMapper.ToObject((string)Application.externalCalls.Last()[1])["functions"][0], false);
		Assert.Equal(1, (int)state["num_of_exercises"]);
		Assert.Equal("quiz", (string)state["exercise_0"]["exercise_type"]);

		Label("C", 0.5f, 0.5f, "hc");
		k.imageDrop.SendBoardGameDatas();
		JsonData function = JsonMapper.ToObject((string)Application.externalCalls.Last()[1])["functions"][0];
		Assert.Equal("boardgame", (string)function["game_type"]);
		state = State(function, false);
		Assert.Equal(2, (int)state["num_of_exercises"]);
		Assert.Equal("pair", (string)state["exercise_0"]["exercise_type"]);
		// Three hinted labels give six answers, a hint and a name for each.
		Assert.Equal(6, (int)state["exercise_0"]["num_of_answers"]);
		Assert.Equal("b", (string)state["exercise_1"]["question_0"]["answer_1"]["text"]);

		Assert.True(k.imageDrop.HasTextForExercise());
	}

	[Fact]
	public void OnlyLabelsInsideTheViewCountForAnExercise()
	{
		Start();
		kText2D outside = Label("Far", 1.5f, 0.5f);
		// HasTextForExercise follows the label's current position without a frame passing: at x
		// 1.5 it is outside the view, and at 0.9 it is inside.
		Assert.False(k.imageDrop.HasTextForExercise());
		outside.transform.position = new Vector3(0.9f, 0.5f, 0f);
		Assert.True(k.imageDrop.HasTextForExercise());
	}
}
