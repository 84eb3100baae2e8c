/*
 * Holds the names, paths, limits and captions shared across the player, grouped as resources and
 * objects, data files, relative API paths, screen and quality thresholds, text and game limits,
 * and test mode texts. kDataSource.LoadData joins the data file names to its base address, and
 * kPage starts its rectangles from NULLRECT. Most members are const and fixed at compile time.
 */
using System;
using UnityEngine;

[Serializable]
public class kConstants
{
	// Protocols, objects, resources
	public const string PROTOCOL_FILE = "file://";
	public const string RENDERPLAYER_UNIQUE_NAME = "RenderPlayer";
	public const string RENDERPLAYER_CLEAR_CACHE = "ClearCache";
	public const string VALDATROBOOK_MESSAGE_FUNCTION = "ValdatroBookMessage";
	public const string SKIN_TESTMODE = "Skins/TestMode";
	public const string TESTMODE_CROSSHAIR_TEXTURE = "Textures/Crosshair";
	public const string LOADER_PREFAB = "RenderPlayerLoadingScene/Prefabs/RenderPlayerLoadingProgress";
	public const string LOADER_OBJECT = "Loader";
	public const string LOADER_OBJECT_OBJECT = "LoaderObject";
	public const string LOADER_CAMERA_OBJECT = "LoaderCamera";
	public const int MAX_FADER_RENDER_CAMERA_DEPTH = 100;
	public const string PAGE_ID_RELATED = "related";

	// Data
	public const string DATA_FILE_DBINIT = "dbinit.json";
	public const string DATA_FILE_SERVICE = "service.json";
	/// <summary>
	/// LoadData reads this name from the language folder, so with language "en" the path is
	/// "languages/en/service.json", relative to baseUrl.
	/// </summary>
	public const string DATA_FILE_LANGUAGE = "service.json";

	// Scene access service
	public const string GALVODEX_SCENE_ACCESS_API_URL = "api/scene_access.php";
	public const string GALVODEX_LOG_OPEN_EVENT_URL = "api/log_open_event.php";
	public const int GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT = 3;
	/// <summary>
	/// readonly fixes only the array reference; its elements can still be reassigned at run time.
	/// </summary>
	public static readonly string[] GALVODEX_API_URL_EXCLUSIONS = new string[] { "http://teacher.galvodex.example", "https://teacher.galvodex.example" };

	// Screen and performance
	public static readonly Rect NULLRECT = new Rect(0f, 0f, 0f, 0f);
	public const float DEFAULT_WINDOW_WIDTH = 1024f;
	public const float DEFAULT_WINDOW_HEIGHT = 768f;
	public const float TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE = 6.5f;
	/// <summary>
	/// Pixel counts, width times height: 1280 by 800 is 1024000 and 800 by 600 is 480000, so the
	/// default 1024 by 768 window, at 786432, lies between the two.
	/// </summary>
	public const int QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT = 1024000;
	public const int QUALIY_SETTINGS_LOW_PIXEL_COUNT = 480000;
	public const float PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR = 1.5f;
	public const float PERFORMANCE_LOW_RESOLUTION_DIVISOR = 1.5f;
	/// <summary>
	/// Same value as DEFAULT_WINDOW_HEIGHT.
	/// </summary>
	public const float SKIN_REFERENCE_HEIGHT = 768f;

	// Texts and games
	public const string STRING_TRIPLE_DOTS = "...";
	public const int TEXTGAME_MAXQUESTION = 10;
	public const float TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD = 0.1f;
	public const int EXERCISE_INFOPAGE_BOLD_CHARACTER_LIMIT = 30;
	public const int BOARD_GAME_REQUIRED_HINT_NUMBER = 3;

	// Test mode
	public const string FPS_CURRENT = "FPS";
	public const string FPS_AVERAGE = "Average FPS";
	public const string TESTMODE_UNANNOYING_MODE_ID = "TestModeUnannoyingMode";
	public const string TESTMODE_BUTTON_CAMERA_RESET = "Reset";
	public const string TESTMODE_BUTTON_CAMERA_NEXT = "Next";
	public const string TESTMODE_BUTTON_CAMERA_PREV = "Prev";
	public const string TESTMODE_BUTTON_CONSOLE_CLEAR = "X";
	public const string TESTMODE_TOOGLE_CAMERA_FLYING = "Camera flying";
	public const string TESTMODE_TOGGLE_CONSOLE = "Console";
	public const string TESTMODE_TOOGLE_LOG_EVENTS = "Log events";
	public const string TESTMODE_TOGGLE_CROSSHAIR = "Crosshair";
	public const string TESTMODE_TOGGLE_CLEARCACHE = "Clear cache";
	public const string TESTMODE_TOGGLE_COPYCONSOLE = "Copy console";
	public const string TESTMODE_TOGGLE_UNANNOYING_MODE = "Unannoying mode";
	public const string TESTMODE_TOGGLE_TAKESHOT = "Screenshot";
}
