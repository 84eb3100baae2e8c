/*
 * Exercises the text game, which hides label texts, offers one answer button per distinct text and
 * scores the matches a player makes. Each test starts a fresh scene, builds labels through Label,
 * then drives k.textGame and k.textGameWindow by calls or by simulated clicks. Buttons are found
 * in GUI.draws, so a frame must run before a button can be clicked. Rounds are checked through
 * label texts, selection states, button counts and the window's rating index.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TextGameTests
{
	public static kText2D Label(string text, float x, float y, string hint = "")
	{
		// The object is named after the text, and the position is set before the kText2D component
		// is added.
		GameObject labelObject = new GameObject(text);
		labelObject.transform.position = new Vector3(x, y, 0f);
		kText2D label = (kText2D)labelObject.AddComponent(typeof(kText2D));
		label.hint = hint;
		label.SetText(text);
		return label;
	}

	/// Where a click lands on the label's text, in GUI coordinates.
	static void ClickLabel(kText2D label)
	{
		Rect r = label.GetGUITextComponent().GetScreenRect();
		// The x moves 2 units in from the rect's left edge, and the y is taken from Screen.height
		// less r.y and 10; with Screen.height 600 and r at (50, 100) the click lands on (52, 490).
		Scene.Click(new Vector2(r.x + 2, Screen.height - r.y - 10));
	}

	static void ChooseButton(string text)
	{
		// One frame runs first so that GUI.draws holds the window's current buttons.
		Scene.Frames(1);
		// EndsWith also matches button texts that carry a prefix, and only draws left of x 400
		// count.
		Scene.Click(GUI.draws.First(d => d.kind == "Button" && d.text.EndsWith(text) && d.rect.x < 400).rect.center);
	}

	[Fact]
	public void PlayHidesTheLabelsAndOpensTheWindowWithOneButtonPerText()
	{
		Scene.Start(Scene.StandardData());
		// The camera culls layer 5, which the unseen label is later put on.
		k.cameraManager.GetCurrentCamera().camera.cullingMask = ~(1 << 5);
		// "Heart" and "heart" differ only in case and yield one button, and the inactive "Valve"
		// still gets one, which gives the three buttons asserted below.
		kText2D[] playing = { Label("Heart", 0.5f, 0.2f), Label("heart", 0.5f, 0.3f), Label("Lung", 0.5f, 0.4f), Label("Valve", 0.5f, 0.5f) };
		playing[3].gameObject.SetActive(false);
		// A label whose text is already "..." gets no button.
		kText2D dots = Label("...", 0.5f, 0.6f);
		kText2D excluded = Label("Bone", 0.5f, 0.7f);
		excluded.excludedFrom = TextModeExclusion.GameOnly;
		kText2D unseen = Label("Skin", 0.5f, 0.8f);
		unseen.gameObject.layer = 5;
		unseen.gameObject.SetActive(false);

		Assert.True(k.textGame.CanPlay());
		k.textGame.Play();
		Assert.True(k.textGame.isPlaying);
		Assert.All(playing, label => Assert.Equal("...", label.GetText()));
		Assert.Equal("Bone", excluded.GetText());
		Assert.Equal(3, k.textGameWindow.GetButtonsCount());
		Assert.Equal(new[] { "heart", "lung", "valve" }, k.textGameWindow.GetButtons().Select(b => b.rawText.ToLower()).OrderBy(t => t));
		Assert.True(k.textGameWindow.enabled);
		Scene.Frames(1);
		// After one frame the window draws its counters, with 3 as the number of questions.
		Assert.True(Scene.Drawn("0 / 0   0 / 3"));

		k.textGame.Stop();
		Assert.Equal("Heart", playing[0].GetText());
		Assert.False(k.textGame.isPlaying);

		// Limiting the game to two questions lets the visibility check tell asked labels from the
		// others.
		k.textGame.maxQuestion = 2;
		k.textGame.Play();
		k.textGame.SetNongameItemsVisible(false);
		string[] asked = k.textGameWindow.GetButtons().Select(b => b.rawText.ToLower()).ToArray();
		// With non-game items hidden, a label stays visible exactly when its text was asked.
		Assert.All(playing, label => Assert.Equal(asked.Contains(label.GetRawText().ToLower()), label.visible));
		k.textGame.SetNongameItemsVisible(true);
		Assert.All(playing, label => Assert.True(label.visible));
	}

	[Fact]
	public void ALabelBuiltBeforeTheServiceTakesPart()
	{
		kText2D early = null;
		// The host callback builds the label before the service exists, and it must still join the
		// game.
		Scene.Start(Scene.StandardData(), host: () => early = Label("Heart", 0.5f, 0.2f));
		k.textGame.Play();
		Assert.True(k.textGame.isPlaying);
		Assert.Equal("...", early.GetText());
		Assert.Equal("Heart", k.textGameWindow.GetButtons().Single().rawText);
	}

	[Fact]
	public void WithNoLabelTheGameDoesNotStart()
	{
		Scene.Start(Scene.StandardData());
		// A label with empty text gives the game no items, so Play only logs a warning.
		kText2D empty = Label(string.Empty, 0.5f, 0.5f);
		Assert.False(k.textGame.CanPlay());
		k.textGame.Play();
		Assert.True(Scene.Logged(kLogMessages.WRN_TEXTGAME_NO_GAME_ITEMS));
		Assert.False(k.textGame.isPlaying);
		Assert.False(k.textGameWindow.enabled);
	}

	[Fact]
	public void AnsweringFromLabelsAndButtonsScoresTheRound()
	{
		Scene.Start(Scene.StandardData());
		// The two "Heart" labels share one question, so the button count drops from 3 to 2 when it
		// is answered.
		kText2D heart = Label("Heart", 0.5f, 0.2f), heart2 = Label("Heart", 0.6f, 0.3f), lung = Label("Lung", 0.5f, 0.4f), valve = Label("Valve", 0.5f, 0.5f);
		Recorder recorder = Recorder.Add();
		k.textGame.Play();
		Scene.Frames(1);

		// A label, then the matching button: every label with that text shows again.
		ClickLabel(heart);
		Assert.Equal(TextSelectedState.Selected, heart.GetSelectedState());
		Assert.Equal(new[] { true, false }, new[] { heart, lung }.Select(l => k.textGame.GetAvailableItems().Single(i => i.textComponent == l).IsSelected()));
		Assert.True(k.textGame.HasSelectedItem());
		ChooseButton("Heart");
		Assert.Equal("Heart", heart2.GetText());
		Assert.Equal(2, k.textGameWindow.GetButtonsCount());

		// A label, then a wrong button: both are marked wrong.
		ClickLabel(lung);
		ChooseButton("Valve");
		Assert.Equal(TextSelectedState.Wrong, lung.GetSelectedState());
		Assert.Equal(TextGameButtonState.Wrong, k.textGameWindow.GetButtons().Single(b => b.rawText == "Valve").state);
		Assert.Equal("...", lung.GetText());

		// Clicking the wrong label again unselects it and the button.
		ClickLabel(lung);
		Assert.False(k.textGame.HasSelectedItem() || k.textGameWindow.HasSelectedButton());

		// A button, then the labels: a wrong label is marked, the right one scores.
		ChooseButton("Lung");
		ClickLabel(valve);
		Assert.Equal(TextSelectedState.Wrong, valve.GetSelectedState());
		ClickLabel(valve);
		ChooseButton("Lung");
		ClickLabel(lung);
		Assert.Equal("Lung", lung.GetText());
		ClickLabel(valve);
		ChooseButton("Valve");
		Assert.False(k.textGame.isPlaying);
		// 3 questions in 5 attempts: 60, the second lowest rating.
		Assert.Equal(1, k.textGameWindow.GetEvaluationIndex());
		Assert.Equal(new object[] { heart, TextRegion.Text }, recorder.Of("OnText2DClick")[0]);

		// PlayNext restarts with every label hidden again and all three buttons back.
		k.textGame.PlayNext();
		Assert.True(k.textGame.isPlaying);
		Assert.Equal("...", heart.GetText());
		Assert.Equal(3, k.textGameWindow.GetButtonsCount());
	}

	[Fact]
	public void TheRatingFollowsQuestionsOverAttempts()
	{
		// Each pair holds a number of wrong attempts and the rating index expected after all five
		// labels are answered.
		foreach (int[] c in new[] { new[] { 0, 4 }, new[] { 1, 3 } })
		{
			Scene.Start(Scene.StandardData());
			kText2D[] labels = Enumerable.Range(0, 5).Select(i => Label("L" + i, 0.5f, 0.1f + i * 0.15f)).ToArray();
			k.textGame.Play();
			Scene.Frames(1);
			// Each pass selects labels[0], picks the wrong L1 button and clicks the label again to
			// clear the selection, which counts one wrong attempt.
			for (int wrong = 0; wrong < c[0]; wrong++)
			{
				ClickLabel(labels[0]);
				ChooseButton("L1");
				ClickLabel(labels[0]);
			}
			foreach (kText2D label in labels)
			{
				ClickLabel(label);
				// A second click is made when the first one did not leave the label Selected.
				if (label.GetSelectedState() != TextSelectedState.Selected) ClickLabel(label);
				ChooseButton(label.GetRawText());
			}
			// 5 of 5 gives 100, 5 of 6 gives 83: not above 83.
			Assert.Equal(c[1], k.textGameWindow.GetEvaluationIndex());
		}
	}
}
