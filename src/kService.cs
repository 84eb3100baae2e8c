/*
 * Brings the program up in two phases: Awake fills k with the services, then Start runs
 * InitializeService as a coroutine that moves initState from Data through Skin to Done. That
 * coroutine waits for the data load, sizes the skin, decides on the Galvodex API from the page
 * address, sets one of two started flags and raises ready. The other methods reach the render
 * player by its unique root name and pass the collected JSON message to the hosting page.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public enum InitState
{
	None,
	Data,
	Skin,
	Done,
}

/// <summary>
/// The program's start, on the object named "Service": Awake gets or adds every service component
/// and registers it in k (its own statics are the same objects); Start loads the data and starts
/// the scene.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Service")]
public class kService : kAsset
{
	[NonSerialized] public static string versionString = "Service version 1.0";
	/// <summary>
	/// Set in Awake together with the matching k fields, and null until a Service object has woken.
	/// </summary>
	[NonSerialized] public static kEvents events;
	[NonSerialized] public static kLog log;
	[NonSerialized] public static kFPS fps;
	[NonSerialized] public static kCameraManager cameraManager;
	[NonSerialized] public static kToolBar toolBar;
	[NonSerialized] public static kControlBar controlBar;
	[NonSerialized] public static kControlButtons controlButtons;
	[NonSerialized] public static kTextManager textManager;
	[NonSerialized] public static kTextGameWindow textGameWindow;
	/// <summary>
	/// Only Done ends initialization; None, Data and Skin all count as still in progress.
	/// </summary>
	private InitState initState = InitState.None;

	public override void Awake()
	{
		// Set before any service is fetched, so a service whose Awake runs inside AddComponent
		// below can already reach k.service.
		k.service = this;
		// Registered in this order, so each service finds the ones before it in its Awake.
		k.events = events = (kEvents)GetService(typeof(kEvents));
		k.log = log = (kLog)GetService(typeof(kLog));
		k.fps = fps = (kFPS)GetService(typeof(kFPS));
		k.control = (kControl)GetService(typeof(kControl));
		k.data = (kData)GetService(typeof(kData));
		// A one-time read of the static; a later reassignment of kData.language does not reach
		// k.languageData.
		k.languageData = kData.language;
		k.dataSource = (kDataSource)GetService(typeof(kDataSource));
		k.downloadManager = (kDownloadManager)GetService(typeof(kDownloadManager));
		k.external = (kExternal)GetService(typeof(kExternal));
		k.imageLoader = (ImageLoader)GetService(typeof(ImageLoader));
		k.performance = (kPerformance)GetService(typeof(kPerformance));
		k.skinManager = (kSkinManager)GetService(typeof(kSkinManager));
		k.pageManager = (kPageManager)GetService(typeof(kPageManager));
		k.relatedPage = (kRelatedPage)GetService(typeof(kRelatedPage));
		k.infoPage = (kInfoPage)GetService(typeof(kInfoPage));
		k.toolBar = toolBar = (kToolBar)GetService(typeof(kToolBar));
		k.controlBar = controlBar = (kControlBar)GetService(typeof(kControlBar));
		k.controlButtons = controlButtons = (kControlButtons)GetService(typeof(kControlButtons));
		k.menuButtonBar = (kMenuButtonBar)GetService(typeof(kMenuButtonBar));
		k.virtualJoystick = (kVirtualJoystick)GetService(typeof(kVirtualJoystick));
		k.windowManager = (kWindowManager)GetService(typeof(kWindowManager));
		k.windowDialogManager = (kWindowDialogManager)GetService(typeof(kWindowDialogManager));
		k.cameraManager = cameraManager = (kCameraManager)GetService(typeof(kCameraManager));
		k.audioListener = (kAudioListener)GetService(typeof(kAudioListener));
		k.watermark = (kWatermark)GetService(typeof(kWatermark));
		k.loader = (LoaderObjectManager)GetService(typeof(LoaderObjectManager));
		k.textManager = textManager = (kTextManager)GetService(typeof(kTextManager));
		k.textGame = (kTextGame)GetService(typeof(kTextGame));
		k.textGameWindow = textGameWindow = (kTextGameWindow)GetService(typeof(kTextGameWindow));
		k.textHint = (kHint)GetService(typeof(kHint));
		k.valdatroBookJsonInspector = (kValdatroBookJsonInspector)GetService(typeof(kValdatroBookJsonInspector));
		k.imageDrop = (kImageDrop)GetService(typeof(kImageDrop));
		k.galvoDexSceneAccessManager = (GalvoDexSceneAccessManager)GetService(typeof(GalvoDexSceneAccessManager));
		k.screen = (kScreen)GetService(typeof(kScreen));
		k.siteLock = (kSiteLock)GetService(typeof(kSiteLock));
		k.testMode = (kTestMode)GetService(typeof(kTestMode));
	}

	private Component GetService(Type type)
	{
		// A component placed on this object in the scene is reused; AddComponent runs only when
		// none is there, and Unity's bool test also treats a destroyed component as missing.
		Component service = GetComponent(type);
		return service ? service : gameObject.AddComponent(type);
	}

	public override void Start()
	{
		StartCoroutine(InitializeService());
	}

	public virtual IEnumerator InitializeService()
	{
		initState = InitState.Data;
		// The steps below wait until LoadData's coroutine has finished, whether or not it met
		// errors.
		yield return StartCoroutine(k.dataSource.LoadData());

		initState = InitState.Skin;
		k.skinManager.SetOptimalSkinSize();
		k.galvoDexSceneAccessManager.SetUsingGalvodexApi(!GalvoDexSceneAccessManager.IsUrlExcluded(Application.absoluteURL));

		initState = InitState.Done;
		// Exactly one started flag is set, by whether any load failed, and ready is raised in both
		// cases.
		if (k.dataSource.HasLoadingErrors())
			kGlobals.sceneStartedWithErrors = true;
		else
			kGlobals.sceneStarted = true;
		k.events.DoReady();
	}

	public virtual InitState GetInitState()
	{
		return initState;
	}

	public override bool InitializingInProgress()
	{
		return initState != InitState.Done;
	}

	public virtual GameObject GetRenderPlayerObject()
	{
		// The leading slash limits Find to root objects, so an object with that name under a
		// parent is not found.
		return GameObject.Find("/" + kConstants.RENDERPLAYER_UNIQUE_NAME);
	}

	public virtual bool HasRenderPlayer()
	{
		return GetRenderPlayerObject() != null;
	}

	public virtual void SendMessageToRenderPlayer(string message, object value)
	{
		GameObject renderPlayer = GetRenderPlayerObject();
		// Without a render player the message is dropped; DontRequireReceiver keeps Unity from
		// reporting an error when nothing on it handles the message.
		if (renderPlayer)
			renderPlayer.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Hands the collected message to the hosting page and starts a new one.
	/// </summary>
	public virtual void SendMsgToValdatroBook()
	{
		// The message is read before Clear runs; the other order would send an empty function
		// list.
		Application.ExternalCall(kConstants.VALDATROBOOK_MESSAGE_FUNCTION, k.valdatroBookJsonInspector.GetMessage());
		k.valdatroBookJsonInspector.Clear();
	}
}
