/*
 * Checks how the service starts a scene from the data files. With all files present, it loads
 * them, picks the language named in dbinit and raises OnReady once. Without service.json, it logs
 * the download error and starts with errors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheServiceLoadsTheDataFilesAndStartsTheScene()
	{
		string data = Scene.Data(
			"dbinit.json", "{\"id\":\"scene7\",\"title\":\"Heart\",\"language\":\"de\"}",
			"service.json", "{\"settings\":{\"relatedImgAddress\":\"img\"}}",
			"languages/de/service.json", "{\"rightToLeft\":true,\"greeting\":\"Hallo\"}");
		// dbinit names de, so the language file is read from languages/de. Its rightToLeft of true
		// makes the data right to left.
		Scene.Build(data);
		Recorder recorder = Recorder.Add();
		Assert.True(Scene.Until(() => kGlobals.sceneStarted));

		Assert.Single(recorder.Of("OnReady"));
		Assert.False(kGlobals.sceneStartedWithErrors);
		Assert.Equal(InitState.Done, k.service.GetInitState());
		Assert.Equal("Heart", kJson.JsonToString(kJson.JsonGetData(kData.dbinit, "title")));
		Assert.Equal("scene7", kData.sceneId);
		Assert.Equal("img", kJson.JsonToString(kJson.JsonGetData(kData.service, "settings/relatedImgAddress")));
		Assert.Equal("Hallo", kJson.JsonToString(kJson.JsonGetData(k.languageData.service, "greeting")));
		Assert.Same(kData.language, k.languageData);
		Assert.True(k.data.IsRightToLeft());
		Assert.Same(k.events, kService.events);
		Assert.Same(k.textManager, kService.textManager);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AMissingDataFileIsLoggedAndTheSceneStartsWithErrors()
	{
		string data = Scene.Data("dbinit.json", "{\"id\":\"x\"}", "languages/en/service.json", "{}");
		Scene.Build(data);
		string log = string.Empty;
		// A local callback collects the log text. The finally removes it, so it does not stay
		// attached to the static event for later tests.
		Application.LogCallback keep = (condition, trace, type) => log += condition;
		Application.logMessageReceived += keep;
		try { Assert.True(Scene.Until(() => kGlobals.sceneStartedWithErrors)); }
		finally { Application.logMessageReceived -= keep; }

		Assert.False(kGlobals.sceneStarted);
		Assert.Contains(kLogMessages.ERR_DATA_DOWNLOAD_ERROR + "service.json", log);
		Assert.Null(kData.service);
		Assert.Equal("x", kData.sceneId);
		// The test mode overlay goes on once the scene has started, with errors too.
		Scene.Frames(2);
		Assert.True(Scene.Drawn("[0]  Main Camera  (kCameraFixed)"));
	}
}
