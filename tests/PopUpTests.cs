/*
 * Checks the rotating pop-ups that ask the user to rate the app or to visit other offers. Start
 * loads their language texts, adds the popup interface and controller with short time thresholds
 * and a play id, and returns the controller. Answer waits until a button with the given text is
 * drawn, clicks the centre of the last such button and runs a frame, so each answer is in
 * PlayerPrefs before the test reads it. DeleteplayerPrefs is called between answers before the
 * next pop-up is awaited.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PopUpTests
{
	const string Texts = "{\"standalone_android\":{\"rate_us_title\":\"Rate us\",\"rate_us_desc\":\"d\",\"rate_us_accept\":\"Rate\",\"rate_us_later\":\"Later\",\"rate_us_cancel\":\"No\"," +
		"\"show_galvodex_app_title\":\"Our app\",\"show_galvodex_app_desc\":\"d\",\"show_galvodex_app_accept\":\"Get it\",\"show_galvodex_app_cancel\":\"No\"," +
		"\"show_galvodex_library_title\":\"Library\",\"show_galvodex_library_desc\":\"d\",\"show_galvodex_library_accept\":\"Visit\",\"show_galvodex_library_cancel\":\"No\"}}";

	static PopUpController Start(string texts)
	{
		Scene.Start(Scene.Data("dbinit.json", "{}", "service.json", "{}", "languages/en/service.json", texts));
		GameObject popUps = new GameObject("PopUps");
		popUps.AddComponent(typeof(PopupInterface));
		PopUpController controller = (PopUpController)popUps.AddComponent(typeof(PopUpController));
		// Small thresholds let a pop-up appear within the frame counts the tests wait.
		controller.secondsTreshold = 1;
		controller.laterTreshold = 2;
		controller.playId = "com.example.viewer";
		return controller;
	}

	static void Answer(string button)
	{
		Assert.True(Scene.Until(() => Scene.Drawn(button)));
		Scene.Click(GUI.draws.Last(d => d.kind == "Button" && d.text == button).rect.center);
		Scene.Frames(1);
	}

	[Fact]
	public void PopUpsRotateAndTheirAnswersAreKept()
	{
		PopUpController controller = Start(Texts);
		Answer("Later");
		Assert.Equal("later", PlayerPrefs.GetString("RateUs"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateLaterCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("index"));
		Scene.Frames(40);
		Assert.False(Scene.Drawn("Our app"));

		controller.DeleteplayerPrefs();
		Answer("Get it");
		Assert.Equal("accept", PlayerPrefs.GetString("ShowGalvoDexApp"));
		Assert.Equal("market://details?id=com.quanovex.elnono3dviewer", Application.openedURLs.Last());

		controller.DeleteplayerPrefs();
		Answer("Visit");
		Assert.Equal("accept", PlayerPrefs.GetString("ShowGalvoDexMediaLibrary"));
		Assert.StartsWith("http://www.galvodex.example/", Application.openedURLs.Last());

		controller.DeleteplayerPrefs();
		Answer("Rate");
		// The rating URL is built from the controller's playId.
		Assert.Equal("market://details?id=com.example.viewer", Application.openedURLs.Last());
		Assert.Equal(1, PlayerPrefs.GetInt("index"));
	}

	[Fact]
	public void AMissingTextStopsThePopUps()
	{
		Start("{\"standalone_android\":{\"rate_us_title\":\"Rate us\"}}");
		Scene.Frames(80);
		// Only the title is given, so looking up the description fails and is logged. No answer is
		// stored, yet the rotation index has still moved to 1.
		Assert.True(Scene.Logged("Language set fail:standalone_android/rate_us_desc"));
		Assert.False(PlayerPrefs.HasKey("RateUs"));
		Assert.Equal(1, PlayerPrefs.GetInt("index"));
	}
}
