/*
 * Every field is static, so there is one shared set per process, and each stays null until its
 * service is assigned. Readers that may run earlier check for that, as kCameraControl does with
 * cameraManager before registering.
 */
using System;

/// <summary>
/// The registry of the program's services; kService fills it in its Awake.
/// </summary>
[Serializable]
public class k
{
	/// <summary>
	/// Program reads service.GetInitState() once the scene has started.
	/// </summary>
	[NonSerialized] public static kService service;
	[NonSerialized] public static kEvents events;
	[NonSerialized] public static kLog log;
	[NonSerialized] public static kControl control;
	[NonSerialized] public static kData data;
	/// <summary>
	/// LanguageData's static helpers read kData.language, not this field.
	/// </summary>
	[NonSerialized] public static LanguageData languageData;
	/// <summary>
	/// Program writes dataSource.baseUrl right after adding the Service component, before any frame
	/// runs, so this field has to be filled by then.
	/// </summary>
	[NonSerialized] public static kDataSource dataSource;
	[NonSerialized] public static kDownloadManager downloadManager;
	[NonSerialized] public static kExternal external;
	[NonSerialized] public static ImageLoader imageLoader;
	[NonSerialized] public static kPerformance performance;
	[NonSerialized] public static kScreen screen;
	[NonSerialized] public static kSkinManager skinManager;
	[NonSerialized] public static kPageManager pageManager;
	[NonSerialized] public static kRelatedPage relatedPage;
	[NonSerialized] public static kInfoPage infoPage;
	[NonSerialized] public static kToolBar toolBar;
	[NonSerialized] public static kControlBar controlBar;
	[NonSerialized] public static kControlButtons controlButtons;
	[NonSerialized] public static kMenuButtonBar menuButtonBar;
	[NonSerialized] public static kVirtualJoystick virtualJoystick;
	[NonSerialized] public static kWindowManager windowManager;
	[NonSerialized] public static kWindowDialogManager windowDialogManager;
	/// <summary>
	/// kCameraControl registers and unregisters only when this is set. Cameras that woke earlier
	/// are found again by kCameraManager.Start.
	/// </summary>
	[NonSerialized] public static kCameraManager cameraManager;
	[NonSerialized] public static kAudioListener audioListener;
	[NonSerialized] public static kWatermark watermark;
	[NonSerialized] public static LoaderObjectManager loader;
	[NonSerialized] public static kTextManager textManager;
	[NonSerialized] public static kTextGame textGame;
	[NonSerialized] public static kTextGameWindow textGameWindow;
	[NonSerialized] public static kHint textHint;
	[NonSerialized] public static kImageDrop imageDrop;
	[NonSerialized] public static kValdatroBookJsonInspector valdatroBookJsonInspector;
	[NonSerialized] public static GalvoDexSceneAccessManager galvoDexSceneAccessManager;
	[NonSerialized] public static kSiteLock siteLock;
	[NonSerialized] public static kFPS fps;
	[NonSerialized] public static kTestMode testMode;
}
