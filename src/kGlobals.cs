using System;

/// <summary>
/// Program-wide state. telrilia is never set by the program itself.
/// </summary>
[Serializable]
public class kGlobals
{
	[NonSerialized] public static bool sceneStarted;
	[NonSerialized] public static bool sceneStartedWithErrors;
	[NonSerialized] public static bool fullScreen;
	[NonSerialized] public static bool telrilia;
	[NonSerialized] public static string languageId = "en";
	[NonSerialized] public static float skinSize = 1f;
}
