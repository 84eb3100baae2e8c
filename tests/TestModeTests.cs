/*
 * Checks the test mode overlay drawn over a built scene: its labels, version notes and frame rate
 * readouts, the buttons and toggles that act on cameras, the console, events, the cache and
 * screenshots, the remembered unannoying mode, and video mode. Tests find drawn controls by kind
 * and text in GUI.draws, click their centres through Scene.Click and then read the state those
 * clicks change.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TestModeTests
{
	/// <summary>
	/// Returns the first label containing the text; First throws if no such label was drawn.
	/// </summary>
	static GUIDraw Label(string text) { return GUI.draws.First(d => d.kind == "Label" && d.text.Contains(text)); }

	[Fact]
	public void TheOverlayShowsVersionsTheSceneAndTheNotes()
	{
		Scene.Build(Scene.StandardData());
		Scene.Frames(1);
		// The overlay is drawn in the very first frame, before the scene has started.
		Assert.True(Scene.Drawn("[0]  Main Camera  (kCameraFixed)   [Data] {"));

		Assert.True(Scene.Until(() => kGlobals.sceneStarted));
		k.controlButtons.buttons = new[] { new ControlButtonStruct { id = "btn1", text = "One" } };
		k.testMode.SetBrowser("Firefox");
		k.testMode.SetDebugString("debug text");
		k.control.editorVersion = "4.7";
		k.siteLock.hijacked = true;
		k.downloadManager.useProxy = true;
		object renderer = new object();
		k.testMode.AddVersionNote(renderer, "Renderer", "1.2");
		k.testMode.AddVersionNote("loader", "Loader", "3");
		// A note added again for the same owner replaces its text, so only 1.3 is drawn for the
		// renderer.
		k.testMode.AddVersionNote(renderer, "Renderer", "1.3");
		Scene.Frames(20);

		Assert.Equal("<color=#660303>" + kService.versionString + "</color>", GUI.draws.First(d => d.kind == "Label").text);
		Assert.True(Label("Browser: Firefox").rect.y < Label("Editor version: 4.7 Player version: <color=#FF0000>" + Application.unityVersion + "</color>").rect.y);
		Assert.True(Scene.Drawn("[0]  Main Camera  (kCameraFixed)  -  btn1"));
		Assert.False(Scene.Drawn("[Done]"));
		Assert.True(Scene.Drawn(kConstants.FPS_CURRENT + ": 3") && Scene.Drawn(kConstants.FPS_AVERAGE + ": 3"));
		Assert.True(Scene.Drawn("debug text"));
		// Notes stack upwards in 20-pixel steps from 30 above the bottom, in the order they were
		// first added.
		Assert.Equal(kScreen.rect.bottom - 30, Label("Renderer: 1.3").rect.y);
		Assert.Equal(kScreen.rect.bottom - 50, Label("Loader: 3").rect.y);
		Assert.False(Scene.Drawn("Renderer: 1.2"));

		k.testMode.silentMode = true;
		Scene.Frames(1);
		Assert.False(Scene.Drawn(kService.versionString));
	}

	[Fact]
	public void TheButtonsAndTogglesDoTheirJobs()
	{
		Texture2D crosshair = new Texture2D(8, 8);
		// The crosshair texture is registered before the Service object is created, so it is in
		// place when the scene starts.
		Scene.Start(Scene.StandardData(), host: () => Resources.Register(kConstants.TESTMODE_CROSSHAIR_TEXTURE, crosshair));
		new GameObject("Side").AddComponent(typeof(kCameraFixed));
		// An object with the render player's unique name and a Recorder receives the ClearCache
		// message sent by the Clear cache toggle.
		Recorder renderPlayer = (Recorder)new GameObject(kConstants.RENDERPLAYER_UNIQUE_NAME).AddComponent(typeof(Recorder));
		Scene.Frames(1);

		Scene.Click(Scene.Find("Button", "Next"));
		Assert.Equal("Side", k.cameraManager.GetCurrentCamera().name);
		Scene.Click(Scene.Find("Button", "Prev"));
		Assert.Equal("Main Camera", k.cameraManager.GetCurrentCamera().name);
		Scene.Click(Scene.Find("Toggle", "Camera flying"));
		Scene.Click(Scene.Find("Button", "Next"));
		// With camera flying on, the next camera change uses a Match transition.
		Assert.Equal(TransitionType.Match, k.cameraManager.GetCurrentTransition().type);

		Scene.Click(Scene.Find("Toggle", "Console"));
		Debug.Log("hello console");
		Scene.Frames(1);
		Assert.Matches("[0-9]+: hello console", Label("hello console").text);
		Scene.Click(Scene.Find("Toggle", "Copy console"));
		Assert.Contains("hello console", GUIUtility.systemCopyBuffer);
		Scene.Click(Scene.Find("Button", kConstants.TESTMODE_BUTTON_CONSOLE_CLEAR));
		Scene.Frames(1);
		Assert.False(Scene.Drawn("hello console"));
		Assert.Equal(string.Empty, kService.log.log);

		Scene.Click(Scene.Find("Toggle", "Log events"));
		Assert.True(kService.events.logEvents);
		Scene.Click(Scene.Find("Toggle", "Crosshair"));
		Scene.Frames(1);
		// The crosshair is centred: (1024-8)/2 gives 508 and (768-8)/2 gives 380.
		Assert.Equal(new Rect(508, 380, 8, 8), GUI.draws.Single(d => d.texture == crosshair).rect);
		Scene.Click(Scene.Find("Toggle", "Clear cache"));
		Assert.Single(renderPlayer.Of("ClearCache"));
		Scene.Click(Scene.Find("Toggle", "Hijacked"));
		Assert.True(k.testMode.UseHijackedMaterial());
	}

	[Fact]
	public void UnannoyingModeMutesAndIsRememberedAndTheScreenshotPanelDrivesTheTaker()
	{
		ScreenshotTaker taker = null;
		Scene.Start(Scene.StandardData(), host: () => taker = (ScreenshotTaker)new GameObject("ScreenshotTaker").AddComponent(typeof(ScreenshotTaker)));
		kCustomWindow window = (kCustomWindow)new GameObject("Window").AddComponent(typeof(kCustomWindow));
		kPlayer player = (kPlayer)window.gameObject.AddComponent(typeof(kPlayer));
		Scene.Frames(1);

		Scene.Click(Scene.Find("Toggle", "Unannoying mode"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID));

		Scene.Click(Scene.Find("Toggle", "Screenshot"));
		Assert.True(taker.functionsActive);
		Assert.True(player.hideWhenPaused);
		// The Near Clip Plane control appears only while the taker's freeFlyCamera is on.
		Assert.False(Scene.Drawn("Near Clip Plane"));
		taker.freeFlyCamera = true;
		Scene.Frames(1);
		Assert.True(Scene.Drawn("Near Clip Plane"));
		Scene.Click(Scene.Find("Toggle", "Screenshot"));
		Assert.False(taker.functionsActive);

		string prefs = Application.persistentDataPath;
		// Build gives persistentDataPath a new folder before the host callback runs, so resetting
		// it there lets the second start read the saved preference.
		Scene.Start(Scene.StandardData(), host: () => Application.persistentDataPath = prefs);
		Assert.True(Scene.Drawn("[x] " + kConstants.TESTMODE_TOGGLE_UNANNOYING_MODE));
	}

	[Fact]
	public void TheScreenshotPanelTakesPicturesAndFliesTheCamera()
	{
		ScreenshotTaker taker = null;
		Scene.Start(Scene.StandardData(), 320, 240, () => taker = (ScreenshotTaker)new GameObject("ScreenshotTaker").AddComponent(typeof(ScreenshotTaker)));
		Scene.Frames(1);
		Scene.Click(Scene.Find("Toggle", "Screenshot"));
		// A super size of 2 doubles the 320x240 screen, so the single PNG in persistentDataPath is
		// expected at 640x480.
		taker.superSizeValue = "2";
		Input.keys.Add(KeyCode.Space);
		Scene.Frames(1);
		Input.keys.Clear();
		Texture2D picture = new Texture2D(2, 2);
		picture.LoadImage(System.IO.File.ReadAllBytes(System.IO.Directory.GetFiles(Application.persistentDataPath, "*.png").Single()));
		Assert.Equal(new[] { 640, 480 }, new[] { picture.width, picture.height });

		// C, then W held for a second at the movement speed of 1.
		Transform camera = k.cameraManager.GetCurrentCamera().transform;
		Input.keys.Add(KeyCode.C);
		Scene.Frames(1);
		Input.keys.Clear();
		Input.keys.Add(KeyCode.W);
		// Build sets the frame time to 1/32 s, so 32 frames make up the second.
		Scene.Frames(32);
		Input.keys.Clear();
		Assert.Equal(new Vector3(0f, 0f, 1f), camera.position);
	}

	[Fact]
	public void VideoModeSilencesTheOverlayAndReplaysTheScene()
	{
		Scene.Start(Scene.StandardData());
		ControlButtonStruct button = new ControlButtonStruct { id = "b" };
		k.controlButtons.buttons = new[] { button };
		kAnimationPlayer animation = (kAnimationPlayer)new GameObject("Animation").AddComponent(typeof(kAnimationPlayer));
		Recorder recorder = Recorder.Add();
		Scene.Frames(10);

		k.testMode.StartCoroutine(k.testMode.VideoMode());
		// The coroutine's first part runs within StartCoroutine, so these checks hold before any
		// frame runs.
		Assert.True(k.testMode.silentMode);
		Assert.False(k.toolBar.visible || k.controlBar.visible);
		// The replay clicks the first control button and changes to the current camera, so both
		// event arguments are the same object.
		Assert.Equal(new object[] { button, button }, recorder.Of("OnControlButtonClick").Single());
		object[] change = recorder.Of("OnBeforeCameraChange").Single();
		Assert.Same(change[0], change[1]);
		Assert.False(animation.isPlaying);
		// The animation is held just past time 0. At 1/32 s a frame, 60 frames are 1.875 s and 68
		// are 2.125 s, so playback resumes within that span.
		Assert.Equal(0.0001f, animation.time);
		Scene.Frames(60);
		Assert.False(animation.isPlaying);
		Scene.Frames(8);
		Assert.True(animation.isPlaying);
	}
}
