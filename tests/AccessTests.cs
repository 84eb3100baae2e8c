/*
 * Drives the access manager's request coroutines against a local TestServer that answers
 * scene_access.php and log_open_event.php. The checks cover which dialog opens, what reaches the
 * render player, and the Base64 JSON query that is sent. Each test restarts the scene with
 * standard data and points dataSource.baseUrl at the server. Run starts each request as a
 * coroutine on the access manager and steps the scene until it ends. A Recorder named as the
 * render player captures the calls made to it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class AccessTests
{
	static TestServer Start(string reply)
	{
		TestServer server = new TestServer();
		// The access reply goes in first, and the log endpoint answers ret true by default so that
		// granted opens can be logged; a test that needs another log reply calls Text again on the
		// same path.
		server.Text("/api/scene_access.php", reply);
		server.Text("/api/log_open_event.php", "{\"ret\":true}");
		Scene.Start(Scene.StandardData());
		// baseUrl is set only after Scene.Start, so the standard data cannot put its own address
		// back over the server's.
		k.dataSource.baseUrl = server.url;
		return server;
	}

	/// Runs the request to its end, as a coroutine of the access manager.
	static void Run(IEnumerator request)
	{
		bool finished = false;
		// Then flips finished only after the nested coroutine has fully ended, and Scene.Until
		// must see that happen or the assert fails.
		k.galvoDexSceneAccessManager.StartCoroutine(Then(request, () => finished = true));
		Assert.True(Scene.Until(() => finished));
	}

	static IEnumerator Then(IEnumerator request, Action done)
	{
		// Yielding a coroutine started on the manager waits for every nested yield of the request,
		// not just its first step.
		yield return k.galvoDexSceneAccessManager.StartCoroutine(request);
		done();
	}

	static Recorder renderPlayer;
	static Recorder Recorder { get { return renderPlayer; } }
	static void AddRenderPlayer()
	{
		// The object is named with RENDERPLAYER_UNIQUE_NAME so that calls aimed at the render
		// player land on this Recorder. Each test adds a new one, so earlier recordings never leak
		// in.
		renderPlayer = (Recorder)new GameObject(kConstants.RENDERPLAYER_UNIQUE_NAME).AddComponent(typeof(Recorder));
	}

	/// <summary>
	/// The fragment on the scene entry is dropped from what is sent: the query check below expects
	/// scene_id scene42.
	/// </summary>
	static object[] Bundle = new object[] { "main", "scene42#part", "sub" };

	[Fact]
	public void AGrantedBundleIsSentToTheRenderPlayer()
	{
		using (TestServer server = Start("{\"valid\":true,\"access\":{\"reason\":\"free\"},\"username\":\"ann\"}"))
		{
			AddRenderPlayer();
			k.galvoDexSceneAccessManager.SetSessionId("s1");
			Run(k.galvoDexSceneAccessManager.RequestOpenBundle(Bundle));
			Assert.Equal(Bundle, Recorder.Of("LoadBundle").Single());
			// The whole query string is the Base64 of the JSON, and session_id is the value given
			// to SetSessionId.
			string query = server.requests.Single().Split('?')[1];
			Assert.Equal("{\"session_id\":\"s1\",\"scene_id\":\"scene42\"}", Encoding.UTF8.GetString(Convert.FromBase64String(query)));
			Assert.Equal(string.Empty, k.windowDialogManager.openDialog);
		}
	}

	[Fact]
	public void TheReplyChoosesTheDialog()
	{
		// Each pair is a scene_access reply and the dialog it must open, and none of them may load
		// the bundle. For example, a valid session reply with 2 remaining still asks for premium
		// content, but with 0 remaining it hits the free limit. A forced reason asks even at 0,
		// and a reply that is not JSON is handled like an expired one.
		string[][] cases = new[]
		{
			new[] { "{\"valid\":true,\"access\":{\"reason\":\"force\"},\"weekly_limit\":{\"remaining\":0}}", "OpenPremiumContent" },
			new[] { "{\"valid\":true,\"access\":{\"reason\":\"session\"},\"weekly_limit\":{\"remaining\":2}}", "OpenPremiumContent" },
			new[] { "{\"valid\":true,\"access\":{\"reason\":\"session\"},\"weekly_limit\":{\"remaining\":0,\"reset_date\":\"monday\"}}", "FreeLimitReached" },
			new[] { "{\"valid\":false,\"access\":{\"reason\":\"demo_limit_reached\"}}", "FreeLimitReached" },
			new[] { "{\"valid\":false,\"access\":{\"reason\":\"session\"},\"weekly_limit\":{\"remaining\":0}}", "FreeLimitReached" },
			new[] { "{\"valid\":false,\"access\":{\"reason\":\"expired\"}}", "RegisterNewAccount" },
			new[] { "not json", "RegisterNewAccount" },
		};
		foreach (string[] c in cases)
			using (TestServer server = Start(c[0]))
			{
				AddRenderPlayer();
				Run(k.galvoDexSceneAccessManager.RequestOpenBundle(Bundle));
				Assert.Equal(c[1], k.windowDialogManager.openDialog);
				Assert.Empty(Recorder.Of("LoadBundle"));
			}
	}

	[Fact]
	public void WithNoServiceTheUserIsAskedToRegister()
	{
		// No server is started here, so the request cannot reach the access service. The bundle is
		// kept as the dialog's parameters in the default open mode.
		Scene.Start(Scene.StandardData());
		AddRenderPlayer();
		Run(k.galvoDexSceneAccessManager.RequestOpenBundle(Bundle));
		Assert.Equal("RegisterNewAccount", k.windowDialogManager.openDialog);
		Assert.Equal(Bundle, k.windowDialogManager.dialogParams);
		Assert.Equal(SceneOpenMode.Default, k.windowDialogManager.sceneOpenMode);
	}

	[Fact]
	public void EachRequestGoesOnWithItsOwnOpen()
	{
		// A reply that is valid but has no access reason lets each kind of request go on with its
		// own open.
		using (TestServer server = Start("{\"valid\":true}"))
		{
			AddRenderPlayer();
			// global:: is needed because this class's own Recorder property hides the type name
			// here.
			Recorder everywhere = global::Recorder.Add();
			RelatedStruct related = new RelatedStruct { id = "7", url = "https://open.example/7" };
			Run(k.galvoDexSceneAccessManager.RequestOpenRelated(new object[] { related, "valve" }));
			Assert.Equal(new object[] { related, "valve" }, everywhere.Of("OnExecuteRelated").Single());
			// The related open launches the related url with the second argument appended as its
			// fragment.
			Assert.Equal("https://open.example/7#valve", Application.openedURLs.Single());

			Run(k.galvoDexSceneAccessManager.RequestOpen3DMenu(new object[0]));
			Assert.Equal("NavigateToMenu3D", k.windowDialogManager.openDialog);
			Scene.Click(Scene.Find("Button", "OK"));
			Assert.Single(everywhere.Of("OnExecuteMenu3D"));

			Run(k.galvoDexSceneAccessManager.RequestOpenFrom3DMenu(new object[] { "main", "sub", "scene9" }));
			Assert.Single(everywhere.Of("OnHasAccessToScene"));
			// session_id is empty because this test never sets one, and the scene id is the third
			// element of a 3D menu open.
			Assert.EndsWith(Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"session_id\":\"\",\"scene_id\":\"scene9\"}")), server.requests.Last());
		}
	}

	[Fact]
	public void AcceptingPremiumContentLogsTheOpenAndGoesOn()
	{
		using (TestServer server = Start("{\"valid\":true,\"access\":{\"reason\":\"force\"},\"weekly_limit\":{\"remaining\":3,\"shop_link\":\"https://shop.example\"}}"))
		{
			AddRenderPlayer();
			Run(k.galvoDexSceneAccessManager.RequestOpenBundle(Bundle));
			// A frame passes so the premium dialog is drawn before its text is checked.
			Scene.Frames(1);
			Assert.True(Scene.Drawn("Remaining this week: 3"));
			Scene.Click(Scene.Find("Button", "Open"));
			Assert.Equal(Bundle, Recorder.Of("LoadBundle").Single());
			// The open is logged after the bundle loads, so the test waits for that request to
			// arrive.
			Assert.True(Scene.Until(() => server.requests.Any(r => r.StartsWith("/api/log_open_event.php?"))));
			Scene.Frames(3);
			Assert.Equal(string.Empty, k.windowDialogManager.openDialog);
		}
	}

	[Fact]
	public void TheLimitDialogOpensTheShop()
	{
		using (TestServer server = Start("{\"valid\":true,\"access\":{\"reason\":\"session\"},\"weekly_limit\":{\"remaining\":0,\"reset_date\":\"2026-12-20\",\"shop_link\":\"https://shop.example/buy\"}}"))
		{
			Run(k.galvoDexSceneAccessManager.RequestOpenBundle(Bundle));
			Scene.Frames(1);
			Assert.True(Scene.Drawn("2026-12-20"));
			Scene.Click(Scene.Find("Button", "Shop"));
			Assert.Equal("https://shop.example/buy", Application.openedURLs.Single());
			Assert.Equal(string.Empty, k.windowDialogManager.openDialog);
		}
	}

	[Fact]
	public void AnOpenThatIsNotLoggedIsForbidden()
	{
		// Both a ret of false and a reply with no ret count as an open that was not logged.
		foreach (string reply in new[] { "{\"ret\":false}", "{\"msg\":\"busy\"}" })
			using (TestServer server = Start("{}"))
			{
				server.Text("/api/log_open_event.php", reply);
				Run(k.galvoDexSceneAccessManager.LogOpenEvent());
				Assert.Equal("AccessForbidden", k.windowDialogManager.openDialog);
			}
	}

	[Fact]
	public void ExcludedAddressesAreMatchedWithTheirWwwForms()
	{
		Assert.True(GalvoDexSceneAccessManager.IsUrlExcluded(kConstants.GALVODEX_API_URL_EXCLUSIONS[0] + "/page"));
		Assert.True(GalvoDexSceneAccessManager.IsUrlExcluded(kConstants.GALVODEX_API_URL_EXCLUSIONS[1].Replace("//", "//www.") + "/page"));
		Assert.False(GalvoDexSceneAccessManager.IsUrlExcluded("https://other.example/page"));
	}
}
