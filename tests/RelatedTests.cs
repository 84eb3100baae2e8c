/*
 * Covers the related-content page. Its list is downloaded from a local TestServer at the address
 * in dbinit.json, kept per language, and drawn as rows whose thumbnails load after the rows. Start
 * serves a two-entry list and a delayed thumbnail for entry 101, with language data that by
 * default maps the Heart title to The heart. ShowPage starts the page coroutine and waits until
 * that title and a texture are drawn. The tests check the request, the layout in both text
 * directions, and what clicks do with and without the scene access API.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RelatedTests
{
	const string List = "{\"101\":{\"title\":\"Heart\",\"category\":\"anatomy\",\"url\":\"https://open.example/101\"},\"102\":{\"title\":\"Lungs\",\"category\":\"anatomy\",\"url\":\"https://open.example/102\"}}";

	static TestServer Start(string language = "{\"alternate\":{\"id\":\"eng\",\"texts\":{\"Heart\":\"The heart\"}}}")
	{
		TestServer server = new TestServer();
		server.Text("/related.php", List);
		// The thumbnail comes after the page has drawn its rows, and moves them.
		byte[] thumbnail = new Texture2D(110, 110).EncodeToPNG();
		server.routes["/img/anatomy/101/110.jpg"] = r => { System.Threading.Thread.Sleep(200); return (200, thumbnail); };
		Scene.Start(Scene.Data(
			"dbinit.json", "{\"id\":\"scene1\",\"settings\":{\"relatedAddress\":\"" + server.url + "related.php\"},\"controls\":{\"related\":true}}",
			"service.json", "{\"settings\":{\"relatedImgAddress\":\"" + server.url + "img\"}}",
			"languages/en/service.json", language));
		return server;
	}

	static void ShowPage()
	{
		k.relatedPage.StartCoroutine(k.relatedPage.Show());
		Assert.True(Scene.Until(() => Scene.Drawn("The heart") && GUI.draws.Any(d => d.kind == "Texture")));
	}

	[Fact]
	public void UpdateRelatedDownloadsTheListAndKeepsItPerLanguage()
	{
		using (TestServer server = Start())
		{
			Recorder recorder = Recorder.Add();
			k.relatedPage.UpdateRelated();
			Assert.True(Scene.Until(() => recorder.Of("OnRelatedUpdated").Count == 1));
			Assert.Equal(new object[] { true }, recorder.Of("OnRelatedUpdated")[0]);
			Assert.True(k.relatedPage.HasRelated());
			// The request carries the scene id from dbinit.json and the language code in upper
			// case.
			Assert.Equal("/related.php?acmd=related_json&azon=scene1&lang_id=ENG", server.requests.Last());

			LitJson.JsonData english = kData.language.service;
			// Switching to de with empty data fetches the list again. Switching back to en is
			// answered from the list kept for en, so no request is made and HasRelated stays true.
			kData.language.SetData("de", new LitJson.JsonData());
			k.relatedPage.UpdateRelated();
			Assert.True(Scene.Until(() => recorder.Of("OnRelatedUpdated").Count == 2));
			Assert.EndsWith("lang_id=DE", server.requests.Last());
			kData.language.SetData("en", english);
			int requests = server.requests.Count;
			k.relatedPage.UpdateRelated();
			Scene.Frames(3);
			Assert.Equal(requests, server.requests.Count);
			Assert.True(k.relatedPage.HasRelated());
		}
	}

	[Fact]
	public void AnEmptyListIsAnnouncedToo()
	{
		using (TestServer server = Start())
		{
			// Replacing the route serves an empty object, and OnRelatedUpdated still fires, with
			// false.
			server.Text("/related.php", "{}");
			Recorder recorder = Recorder.Add();
			k.relatedPage.UpdateRelated();
			Assert.True(Scene.Until(() => recorder.Of("OnRelatedUpdated").Count == 1));
			Assert.Equal(new object[] { false }, recorder.Of("OnRelatedUpdated")[0]);
		}
	}

	[Fact]
	public void MissingSettingsAndFailedDownloadsAreLogged()
	{
		Scene.Start(Scene.StandardData());
		k.relatedPage.UpdateRelated();
		Assert.True(Scene.Logged(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE));

		Scene.Start(Scene.Data("dbinit.json", "{\"settings\":{\"relatedAddress\":\"related.php\"}}", "service.json", "{}", "languages/en/service.json", "{}"));
		k.relatedPage.UpdateRelated();
		Assert.True(Scene.Logged(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT));

		using (TestServer server = new TestServer())
		{
			Scene.Start(Scene.Data("dbinit.json", "{\"id\":\"s\",\"settings\":{\"relatedAddress\":\"related.php\"},\"controls\":{\"related\":true}}", "service.json", "{}", "languages/en/service.json", "{}"));
			// With the scheme stripped from the base URL, the test expects one request at the
			// server, a logged download error, and a download entry for a different fixed host.
			k.dataSource.baseUrl = server.url.Substring("http://".Length);
			k.relatedPage.UpdateRelated();
			Assert.True(Scene.Until(() => Scene.Logged(kLogMessages.ERR_RELATED_DOWNLOAD_ERROR)));
			Assert.Single(server.requests);
			Assert.Contains(k.downloadManager.downloads, d => d.url != null && d.url.StartsWith("http://www.learning-portal.example"));
		}
	}

	[Fact]
	public void ThePageDrawsARowPerEntryWithItsThumbnail()
	{
		using (TestServer server = Start())
		{
			ShowPage();
			GUIDraw title = GUI.draws.First(d => d.kind == "Label" && d.text == "The heart");
			GUIDraw thumbnail = GUI.draws.First(d => d.kind == "Texture");
			// Left-to-right rows stand at the right edge within the visible width, with the 110 by
			// 110 thumbnail to the left of the title.
			Assert.True(thumbnail.rect.x < title.rect.x);
			Assert.True(title.rect.x >= Screen.width - k.relatedPage.GetVisibleWidth());
			Assert.Equal(new[] { 110f, 110f }, new[] { thumbnail.rect.width, thumbnail.rect.height });
			Assert.True(Scene.Drawn("Lungs"));
			// The thumbnails load one at a time: the second is asked for once the first is in.
			Assert.True(Scene.Until(() => { lock (server.requests) return server.requests.Contains("/img/anatomy/102/110.jpg"); }));
		}
	}

	[Fact]
	public void RightToLeftPagesStandOnTheLeftWithTheTitleFirst()
	{
		using (TestServer server = Start("{\"rightToLeft\":true}"))
		{
			k.relatedPage.StartCoroutine(k.relatedPage.Show());
			// With rightToLeft set and no alternate texts, the title is drawn reversed as traeH.
			// The page stands at the left within the visible width, with the title before the
			// thumbnail.
			Assert.True(Scene.Until(() => Scene.Drawn("traeH") && GUI.draws.Any(d => d.kind == "Texture")));
			GUIDraw title = GUI.draws.First(d => d.text == "traeH");
			GUIDraw thumbnail = GUI.draws.First(d => d.kind == "Texture");
			Assert.True(title.rect.x < thumbnail.rect.x);
			Assert.True(thumbnail.rect.xMax <= k.relatedPage.GetVisibleWidth());
		}
	}

	[Fact]
	public void ClickingARowExecutesItAndLeavesFullScreen()
	{
		using (TestServer server = Start())
		{
			ShowPage();
			// With the access API off, a click opens the entry's URL directly.
			k.galvoDexSceneAccessManager.SetUsingGalvodexApi(false);
			// Full-screen mode is set first so the click can be seen to leave it, both in kGlobals
			// and on the Screen.
			k.control.SetFullScreen(true);
			Scene.Frames(1);
			Scene.Click(Scene.Find("Label", "The heart"));
			Assert.Equal(new[] { "https://open.example/101" }, Application.openedURLs);
			Assert.False(kGlobals.fullScreen);
			Assert.False(Screen.fullScreen);

			// After a skin change the rows are measured again where they now stand.
			Screen.SetSize(1024, 1152);
			k.skinManager.SetOptimalSkinSize();
			Scene.Frames(2);
			Scene.Click(Scene.Find("Label", "Lungs"));
			Assert.Equal("https://open.example/102", Application.openedURLs.Last());
		}
	}

	[Fact]
	public void ClicksBeforeTheStartOrWhileScrollingAreDropped()
	{
		using (TestServer server = Start())
		{
			ShowPage();
			k.galvoDexSceneAccessManager.SetUsingGalvodexApi(false);
			Vector2 heart = Scene.Find("Label", "The heart");
			// A click before the scene has started is dropped, and so is one while a touch is in
			// the Moved phase, which counts as scrolling.
			kGlobals.sceneStarted = false;
			Scene.Click(heart);
			kGlobals.sceneStarted = true;
			Input.touches.Add(new Touch { phase = TouchPhase.Moved });
			Scene.Click(heart);
			Input.touches.Clear();
			Assert.Empty(Application.openedURLs);
		}
	}

	[Fact]
	public void WithTheAccessApiAClickAsksForAccessFirst()
	{
		using (TestServer server = Start())
		{
			ShowPage();
			Scene.Click(Scene.Find("Label", "The heart"));
			// With the API left on, the click opens the RegisterNewAccount dialog with the clicked
			// entry as its first parameter, and no URL is opened.
			Assert.True(Scene.Until(() => k.windowDialogManager.openDialog != string.Empty));
			Assert.Equal("RegisterNewAccount", k.windowDialogManager.openDialog);
			Assert.Equal("101", ((RelatedStruct)k.windowDialogManager.dialogParams[0]).id);
			Assert.Empty(Application.openedURLs);
		}
	}
}
