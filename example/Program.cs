// The host's part, which the engine plays in a real player: it builds the scene (a camera and the
// Service object), points the data source at data/, runs the frames and prints what happened.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string dataFolder = Path.GetFullPath(args.Length > 0 ? args[0] : "data");

		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.AddComponent(typeof(kCameraFixed));
		GameObject service = new GameObject("Service");
		service.AddComponent(typeof(kService));
		k.dataSource.baseUrl = new Uri(dataFolder + "/").AbsoluteUri;

		bool started = Host.RunUntil(() => kGlobals.sceneStarted || kGlobals.sceneStartedWithErrors, 1000);
		Host.RunFrames(5);

		Console.WriteLine();
		Console.WriteLine("Data source:    " + k.dataSource.GetBaseUrl());
		Console.WriteLine("dbinit:         " + (kData.dbinit != null ? kData.dbinit.ToJson() : "(none)"));
		Console.WriteLine("service:        " + (kData.service != null ? kData.service.ToJson() : "(none)"));
		Console.WriteLine("language:       " + kData.language.id);
		Console.WriteLine("Init state:     " + k.service.GetInitState());
		Console.WriteLine("Scene started:  " + kGlobals.sceneStarted + (kGlobals.sceneStartedWithErrors ? " (with errors)" : string.Empty));
		Console.WriteLine("Current camera: " + k.cameraManager.GetCurrentCamera());
		Console.WriteLine("Virtual screen: " + kScreen.rect);
		Console.WriteLine("Overlay:        " + GUI.draws.Count + " draws, first: " + (GUI.draws.Count > 0 ? GUI.draws[0].text : string.Empty));
		return started && Host.exceptions.Count == 0 ? 0 : 1;
	}
}
