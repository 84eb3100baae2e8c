/*
 * Draws an on-screen test overlay with Unity's immediate-mode GUI: version and browser labels, the
 * current camera and init state, FPS, a debug string, version notes, a column of camera and option
 * controls, an optional scrolling log console and a centred crosshair. Update and OnGUI share
 * fields: OnGUI rebuilds consoleRect and the scrollable and canScroll flags, and Update reads them
 * on later frames to scroll the console with single-finger touch drags. OnLogChanged appends to
 * logString, and OnBeforeCameraChange records the index that the next and previous buttons use.
 * Setting silentMode, as VideoMode does, hides everything except the crosshair.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/TestMode")]
public class kTestMode : kModifiedInput
{
	public bool silentMode;
	public bool showButtons;
	public bool showConsole;
	public bool showCrosshair;
	public bool stackTraceInLog;
	private GUISkin skin;
	private Texture2D crosshair;
	private string logString = string.Empty;
	private string debugString = string.Empty;
	/// <summary>
	/// Screen area of the console in GUI coordinates. OnGUI rebuilds it while the console is shown,
	/// it keeps its last value after the console is hidden, and Update hit-tests touches against
	/// it.
	/// </summary>
	private Rect consoleRect = kConstants.NULLRECT;
	private Rect scrollRect = kConstants.NULLRECT;
	private Rect labelRect = kConstants.NULLRECT;
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// True when the log text is taller than the visible scroll area.
	/// </summary>
	private bool scrollable;
	/// <summary>
	/// Set from the last event that was neither Layout nor Repaint: false if that event was already
	/// marked Used once the console had been drawn.
	/// </summary>
	private bool canScroll;
	private bool cameraFlying;
	/// <summary>
	/// Starts at -1 until OnBeforeCameraChange runs, so the first Next click targets index 0 and
	/// the first Prev click targets -2.
	/// </summary>
	private int cameraIndex = -1;
	/// <summary>
	/// Holds at most one entry per owner. AddVersionNote updates an existing entry in place or
	/// appends a new one.
	/// </summary>
	private TestModeVersionNote[] versionNotes = new TestModeVersionNote[0];
	private string serviceVersion = "Service version: ";
	private string browser = string.Empty;
	private bool hasServiceLoaded;
	private bool clearCache;
	private bool copyConsole;
	private bool unannoyingMode;
	private bool useHijackedMaterial;
	/// <summary>
	/// Previous toggle value. Comparing against it means PlayerPrefs and mute are written only when
	/// the toggle flips, not on every GUI event.
	/// </summary>
	private bool lastUnannoyingMode;
	private bool takeScreenshot;
	/// <summary>
	/// Enables edge detection, so the window setup runs only on the pass where the screenshot
	/// toggle turns on.
	/// </summary>
	private bool lastTakeScreenshot;
	private ScreenshotTaker screenshotTaker;

	public override void Awake()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so the mode is off by default. Any
		// stored value above 0 turns it on.
		unannoyingMode = PlayerPrefs.GetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID) > 0;
		lastUnannoyingMode = unannoyingMode;
		skin = (GUISkin)Resources.Load(kConstants.SKIN_TESTMODE, typeof(GUISkin));
		crosshair = (Texture2D)Resources.Load(kConstants.TESTMODE_CROSSHAIR_TEXTURE, typeof(Texture2D));
		showButtons = true;

		// The screenshot controls appear only if a GameObject named ScreenshotTaker exists when
		// Awake runs. A later-created one is not picked up.
		if (GameObject.Find("ScreenshotTaker") != null){
			screenshotTaker = (ScreenshotTaker)GameObject.Find("ScreenshotTaker").GetComponent(typeof(ScreenshotTaker));
		}
	}

	public override void Update()
	{
		// Nothing runs until the scene has started, with or without errors.
		if (kGlobals.sceneStarted || kGlobals.sceneStartedWithErrors)
		{
			StoreOldAxes();

			if (!silentMode)
			{
				float scroll = 0;

				// don't scroll if multyple fingers are pressed
				if (Input.touchCount == 1 && scrollable && canScroll)
				{
					if (IsPositionOverScroll(Input.GetTouch(0).position))
					{
						// The drag's vertical delta in pixels is added directly. For example, a
						// drag of 15 pixels upward raises scrollPosition.y by 15 and shows later
						// log lines.
						scroll = Input.GetTouch(0).deltaPosition.y;
						scrollPosition.y += scroll;
					}
				}
			}
			StoreNewAxes();
		}
	}

	/// <summary>
	/// A coroutine that hides the overlay, the control bar and the tool bar, and re-clicks the
	/// current control button. It then switches to the current camera again and, if a
	/// kAnimationPlayer exists, rewinds and pauses it for two seconds before playing.
	/// </summary>
	public virtual IEnumerator VideoMode()
	{
		silentMode = true;
		k.controlBar.HideImmediate();
		k.toolBar.HideImmediate();
		ControlButtonStruct currentButton = k.controlButtons.GetCurrentButton();
		k.events.DoControlButtonClick(currentButton, currentButton);
		k.cameraManager.Switch(k.cameraManager.GetCurrentCamera().name);

		kAnimationPlayer animationPlayer = (kAnimationPlayer)FindObjectOfType(typeof(kAnimationPlayer));

		if(animationPlayer) {
			animationPlayer.uptime = 0.0001f;
			animationPlayer.Rewind();
			animationPlayer.Pause();
			yield return new WaitForSeconds(2);
			animationPlayer.Play();
		}
	}

	public virtual bool UseHijackedMaterial()
	{
		return useHijackedMaterial;
	}
		
	public virtual void SetBrowser(string _browser)
	{
		browser = _browser;
	}

	public virtual void SetDebugString(string s)
	{
		debugString = s;
	}
	/// <summary>
	/// Owners are compared with Boo runtime equality. A repeat call with the same owner replaces
	/// that note's name and version. A new owner is appended by building a new array one element
	/// longer.
	/// </summary>
	public virtual void AddVersionNote(object _owner, string _name, string _version)
	{
		int i;
		bool found = false;
		for (i = 0; i < versionNotes.Length; i++)
		{
			if (RuntimeServices.EqualityOperator(_owner, versionNotes[i].owner))
			{
				found = true;
				versionNotes[i].name = _name;
				versionNotes[i].version = _version;
				break;
			}
		}
		if (!found)
		{
			versionNotes = (TestModeVersionNote[])RuntimeServices.AddArrays(typeof(TestModeVersionNote), versionNotes, new TestModeVersionNote[]{
				new TestModeVersionNote(_owner, _name, _version)
			});
		}
	}

	private bool IsPositionOverScroll(Vector2 _position)
	{
		// Touch positions start at the bottom-left, while GUI rects start at the top-left, so the
		// position goes through kUtils.ReverseY before the test.
		return consoleRect.Contains(kUtils.ReverseY(_position));
	}

	public override void OnGUI()
	{
		if (!silentMode)
		{
			if (skin)
				GUI.skin = skin;

			// y grows by 20 when a browser line is shown, which pushes every later label down by
			// the same amount.
			int x = kScreen.rect.left + 20;
			int y = kScreen.rect.top;
			// The build version is tinted dark red while the download manager uses a proxy.
			GUI.Label(new Rect(x, y + 10, kScreen.rect.right - 20, 25), (k.downloadManager.UseProxy() ? "<color=#660303>" : string.Empty) + kService.versionString + (k.downloadManager.UseProxy() ? "</color>" : string.Empty));
			if (!kUtils.StringEmpty(browser))
			{
				y += 20;
				GUI.Label(new Rect(x, y + 10, kScreen.rect.right - 20, 25), RuntimeServices.op_Addition("Browser: ", browser));
			}
			GUI.Label(new Rect(x, y + 30, kScreen.rect.right - 20, 25), serviceVersion);
			string versionString = string.Empty;
			if (k.control.editorVersion != string.Empty)
				versionString += RuntimeServices.op_Addition("Editor version: ", k.control.editorVersion) + " ";
			// The player version turns red while the site lock reports hijacked.
			versionString += RuntimeServices.op_Addition("Player version: ", (!k.siteLock.hijacked ? Application.unityVersion : RuntimeServices.op_Addition(RuntimeServices.op_Addition("<color=#FF0000>", Application.unityVersion), "</color>")));
			GUI.Label(new Rect(x, y + 50, kScreen.rect.right - 20, 25), versionString);
			// Later labels are placed relative to y. The version line sits at y+50, so after this
			// step the scene line at the new y+50 lands 20 pixels lower, at the old y+70.
			y += 20;

			string sceneString = string.Empty;
			kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera();
			if (currentCamera)
				sceneString = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("[", kService.cameraManager.GetCurrentCameraIndex()), "]  "), currentCamera.name), "  ("), ((kAsset)currentCamera).GetClassName()), ")  ");
			ControlButtonStruct controlButton = kService.controlButtons.GetCurrentButton();
			if (controlButton != null)
				sceneString = RuntimeServices.op_Addition(sceneString, RuntimeServices.op_Addition("-  ", controlButton.id));
			if (((kAsset)k.service).InitializingInProgress())
				sceneString = RuntimeServices.op_Addition(sceneString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(" [", k.service.GetInitState()), "]"));
			if (k.service.GetInitState() == InitState.Data)
				sceneString = RuntimeServices.op_Addition(sceneString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(" {", k.dataSource.GetLoadingState()), "}"));

			GUI.Label(new Rect(x, y + 50, kScreen.rect.right - 20, 25), sceneString);
			if (kService.fps.HasFPS())
			{
				GUI.Label(new Rect(x, y + 70, 200, 25), RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.FPS_CURRENT, ": "), kService.fps.GetFPSText()));
				GUI.Label(new Rect(x, y + 90, 200, 25), RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.FPS_AVERAGE, ": "), kService.fps.GetAverageFPSText()));
			}
			GUI.Label(new Rect(x, y + 100, kScreen.rect.right - 20, 220), debugString);
			// Version notes stack upward from 30 pixels above the bottom edge, 20 pixels per note,
			// so the first note added sits lowest.
			int noteY = kScreen.rect.bottom - 30;
			int i;
			for (i = 0; i < versionNotes.Length; i++)
			{
				GUI.Label(new Rect(x, noteY, kScreen.rect.right - 20, 220), RuntimeServices.op_Addition(RuntimeServices.op_Addition(versionNotes[i].name, ": "), versionNotes[i].version));
				noteY -= 20;
			}
			if (showButtons)
			{
				kCameraManager camMan = kService.cameraManager;

				y = y + 10;
				// Buttons run from right to left (Reset, Next, Previous), each 90 pixels wide with
				// 10-pixel gaps. With flying on, Match is called instead of Switch. Reset uses the
				// manager's own cameraIndex, while Next and Prev step from the index captured in
				// OnBeforeCameraChange.
				if (GUI.Button(new Rect(kScreen.rect.right - 100, y, 90, 35), kConstants.TESTMODE_BUTTON_CAMERA_RESET))
				{
					if (cameraFlying)
						camMan.Match(camMan.cameraIndex);
					else
						camMan.Switch(camMan.cameraIndex);
				}
				if (GUI.Button(new Rect(kScreen.rect.right - 200, y, 90, 35), kConstants.TESTMODE_BUTTON_CAMERA_NEXT))
				{
					if (cameraFlying)
						camMan.Match(cameraIndex + 1);
					else
						camMan.Switch(cameraIndex + 1);
				}
				if (GUI.Button(new Rect(kScreen.rect.right - 300, y, 90, 35), kConstants.TESTMODE_BUTTON_CAMERA_PREV))
				{
					if (cameraFlying)
						camMan.Match(cameraIndex - 1);
					else
						camMan.Switch(cameraIndex - 1);
				}
				y = y + 50;
				cameraFlying = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), cameraFlying, kConstants.TESTMODE_TOOGLE_CAMERA_FLYING);
				y = y + 30;
				showConsole = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), showConsole, kConstants.TESTMODE_TOGGLE_CONSOLE);
				y = y + 30;
				// Writes straight into the shared event logger flag, so it also changes logging
				// outside this overlay.
				kService.events.logEvents = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 160, 30), kService.events.logEvents, kConstants.TESTMODE_TOOGLE_LOG_EVENTS);
				// Clears both the service log and the local copy shown in the console.
				if (GUI.Button(new Rect(kScreen.rect.right - 40, y - 2, 30, 20), kConstants.TESTMODE_BUTTON_CONSOLE_CLEAR))
				{
					kService.log.Clear();
					logString = string.Empty;
				}
				y = y + 30;
				showCrosshair = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), showCrosshair, kConstants.TESTMODE_TOGGLE_CROSSHAIR);
				y = y + 30;
				clearCache = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), clearCache, kConstants.TESTMODE_TOGGLE_CLEARCACHE);
				// clearCache and copyConsole act as one-shot buttons: the toggle is reset to false
				// in the same GUI pass, right after its action runs.
				if (clearCache)
				{
					clearCache = false;
					// The leading slash limits the lookup to a root-level object.
					// DontRequireReceiver keeps the broadcast from reporting an error when no
					// component handles the message.
					GameObject renderPlayer = GameObject.Find(RuntimeServices.op_Addition("/", kConstants.RENDERPLAYER_UNIQUE_NAME));
					if (renderPlayer)
						renderPlayer.BroadcastMessage(kConstants.RENDERPLAYER_CLEAR_CACHE, null, SendMessageOptions.DontRequireReceiver);
				}
				y = y + 30;
				copyConsole = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), copyConsole, kConstants.TESTMODE_TOGGLE_COPYCONSOLE);
				if (copyConsole)
				{
					copyConsole = false;
					kUtils.CopyTextToClipboard(logString);
				}
				y = y + 30;
				unannoyingMode = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), unannoyingMode, kConstants.TESTMODE_TOGGLE_UNANNOYING_MODE);
				if (lastUnannoyingMode != unannoyingMode)
				{
					if (unannoyingMode)
					{
						k.control.SetMute(true);
						PlayerPrefs.SetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID, 1);
					}
					else
					{
						PlayerPrefs.SetInt(kConstants.TESTMODE_UNANNOYING_MODE_ID, 0);
						k.control.SetMute(false);
					}
					// Saving at once keeps the choice across restarts, and Awake reads it back.
					PlayerPrefs.Save();
					lastUnannoyingMode = unannoyingMode;
				}
				y = y + 30;
				useHijackedMaterial = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), useHijackedMaterial, "Hijacked");

				if(screenshotTaker){

					y = y + 30;

					takeScreenshot = GUI.Toggle(new Rect(kScreen.rect.right - 300, y, 280, 30), takeScreenshot, kConstants.TESTMODE_TOGGLE_TAKESHOT);
					
					// While the toggle is on, ActivateFunctions(true) is called on every GUI
					// event. The panel swaps in the current skin's font and restores the overlay
					// font afterwards.
					if(takeScreenshot){
							
						y = y+30;


						screenshotTaker.ActivateFunctions(true);

						Font oldFont = GUI.skin.font;
						GUI.skin.font = k.skinManager.GetCurrentGUISkin().font;

						// Free-fly mode shows a 305-pixel box with six camera text fields and the
						// key help. Otherwise a 155-pixel box shows only the superSizeValue field
						// and the key help.
						if(screenshotTaker.GetFreeFlyCameraStatus()){

							GUI.Box(new Rect(kScreen.rect.right - 300, y, 290, 305), "");

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 230, 25), "Képfelbontás szorzó: ");
							screenshotTaker.superSizeValue = GUI.TextField(new Rect(kScreen.rect.right - 70, y, 60, 25), screenshotTaker.superSizeValue);
							y = y+30;

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 230, 25), "Mozgatási sebesség: ");
							screenshotTaker.cameraMovementSpeedValue = GUI.TextField(new Rect(kScreen.rect.right - 70, y, 60, 25), screenshotTaker.cameraMovementSpeedValue);
							y = y+30;

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 230, 25), "Forgatási sebesség: ");
							screenshotTaker.cameraLookAroundSpeedValue = GUI.TextField(new Rect(kScreen.rect.right - 70, y, 60, 25), screenshotTaker.cameraLookAroundSpeedValue);
							y = y+30;

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 230, 25), "Near Clip Plane: ");
							screenshotTaker.nearClipPlaneValue = GUI.TextField(new Rect(kScreen.rect.right - 70, y, 60, 25), screenshotTaker.nearClipPlaneValue);
							y = y+30;

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 230, 25), "Far Clip Plane: ");
							screenshotTaker.farClipPlaneValue = GUI.TextField(new Rect(kScreen.rect.right - 70, y, 60, 25), screenshotTaker.farClipPlaneValue);
							y = y+30;

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 230, 25), "Field Of View: ");
							screenshotTaker.fieldOfViewValue = GUI.TextField(new Rect(kScreen.rect.right - 70, y, 60, 25), screenshotTaker.fieldOfViewValue);
							y = y+30;

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"C\" gomb: Free fly kamera On/Off");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"Space\" gomb: Kép készítése");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"WASDQE\" gombok: Irányítás");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"Jobb egérgomb\": Forgatás");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"Középső egérgomb\": Pan");

						}else{

							GUI.Box(new Rect(kScreen.rect.right - 300, y, 290, 155), "");

							GUI.Label(new Rect(kScreen.rect.right - 300, y, 230, 25), "Képfelbontás szorzó: ");
							screenshotTaker.superSizeValue = GUI.TextField(new Rect(kScreen.rect.right - 70, y, 60, 25), screenshotTaker.superSizeValue);
							y = y+30;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"C\" gomb: Free fly kamera On/Off");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"Space\" gomb: Kép készítése");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"WASDQE\" gombok: Irányítás");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"Jobb egérgomb\": Forgatás");
							y = y+25;
							GUI.Label(new Rect(kScreen.rect.right - 300, y, 250, 25), "\"Középső egérgomb\": Pan");

						}
					
						GUI.skin.font = oldFont;

					}else{

						screenshotTaker.ActivateFunctions(false);

					}

					// Only on the pass where the toggle turns on, each active window that has a
					// kPlayer gets hideWhenPaused set to true. The loop reuses the counter i from
					// the version-note loop.
					if(lastTakeScreenshot != takeScreenshot && takeScreenshot == true){

						kCustomWindow[] windows = k.windowManager.GetActiveWindows();

						for (i = 0; i < windows.Length; i++) {

							kPlayer _player = windows[i].gameObject.GetComponent(typeof(kPlayer)) as kPlayer;

							if( _player != null) _player.hideWhenPaused = true;

						}

					}
					lastTakeScreenshot = takeScreenshot;

				}

				if (showConsole)
				{
					int largeWidth = kScreen.rect.right - 40;
					// The height is the wrapped text height capped at half the screen. For
					// example, on a screen 1000 pixels high with 800 pixels of text, the console
					// is 500 tall and its top sits 520 above the bottom edge.
					int desiredHeight = (int)GUI.skin.label.CalcHeight(new GUIContent(logString), largeWidth);
					int maxHeight = kScreen.rect.height / 2;

					consoleRect = new Rect(kScreen.rect.left + 20, kScreen.rect.bottom - ((desiredHeight <= maxHeight) ? desiredHeight : maxHeight) - 20, kScreen.rect.right - 40, (desiredHeight <= maxHeight) ? (float)desiredHeight : maxHeight) ;
					scrollRect = new Rect(5, 5, consoleRect.width - 10, consoleRect.height - 10);
					// Uses the full text height rather than the capped one, so the scroll view's
					// content can be taller than scrollRect.
					labelRect = new Rect(5, 5, consoleRect.width - 10, (float)(desiredHeight - 10));

					// Begin a scroll view and request a scroll bar layout.			
					GUI.BeginGroup(consoleRect, string.Empty, GUI.skin.box);
					// Both scrollbar styles are GUIStyle.none, so no bars are drawn.
					scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, labelRect, GUIStyle.none, GUIStyle.none);
					bool wordWrapOriginalValue = GUI.skin.box.wordWrap;
					GUI.skin.box.wordWrap = true;
					// We are inside the scrollview .. put something into see.
					GUI.Label(labelRect, logString);
					GUI.skin.box.wordWrap = wordWrapOriginalValue;
					// End the scrollview we began above.
					GUI.EndScrollView();
					GUI.EndGroup();
					// scrolling
					if (labelRect.height > scrollRect.height)
					{
						scrollable = true;
						// Layout and Repaint events carry no user input, so they leave canScroll
						// unchanged.
						if (UnityEngine.Event.current.type != EventType.Layout && UnityEngine.Event.current.type != EventType.Repaint)
							canScroll = UnityEngine.Event.current.type != EventType.Used;
					}
					else
					{
						scrollable = false;
						canScroll = false;
					}
				}
			}
		}

		// Drawn even in silent mode, centred on the screen. For example, a 32x32 texture on a
		// 1920x1080 screen is placed at (944, 524).
		if (showCrosshair && crosshair)
		{
			Rect rect = new Rect(Screen.width / 2 - crosshair.width / 2, Screen.height / 2 - crosshair.height / 2, crosshair.width, crosshair.height);
			GUI.DrawTexture(rect, crosshair);
		}
	}

	public override void OnLogChanged(params object[] @params)
	{
		// Each entry is prefixed with kUtils.GetLineCount of the text so far. params[0] is the
		// message, and params[1] is read as the stack trace only when stackTraceInLog is set.
		logString = RuntimeServices.op_Addition(logString, RuntimeServices.op_Addition(RuntimeServices.op_Addition(kUtils.GetLineCount(logString), ": "), @params[0]));
		if (stackTraceInLog)
			logString = RuntimeServices.op_Addition(logString, RuntimeServices.op_Addition("\n", @params[1]));
		logString = RuntimeServices.op_Addition(logString, "\n");
		// scroll down
		scrollPosition.y = Mathf.Infinity;
	}

	public override void OnBeforeCameraChange(params object[] @params)
	{
		// params[1] is taken as the camera about to become active. Anything that is not a
		// kCameraControl becomes null through the as cast.
		cameraIndex = kService.cameraManager.GetCameraIndex(@params[1] as kCameraControl);
	}

	public override void Main()
	{
	}
}
