// Test helpers: builds the scene as the host does, on data files a test writes, and serves HTTP
// replies a test sets on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
	/// What the program logged since the scene was built.
	public static readonly List<string> logs = new List<string>();
	static Scene() { Application.logMessageReceived += (condition, trace, type) => { lock (logs) logs.Add(condition); }; }
	public static bool Logged(string text) { lock (logs) return logs.Exists(l => l.Contains(text)); }

	public static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// A data folder holding the given files (path relative to it, text).
	public static string Data(params string[] pathsAndTexts)
	{
		string folder = NewFolder();
		for (int i = 0; i < pathsAndTexts.Length; i += 2)
		{
			string path = Path.Combine(folder, pathsAndTexts[i]);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, pathsAndTexts[i + 1]);
		}
		return folder;
	}

	public static string StandardData(string dbinit = "{\"id\":\"scene1\",\"title\":\"Scene one\"}")
	{
		return Data("dbinit.json", dbinit, "service.json", "{\"settings\":{}}", "languages/en/service.json", "{\"rightToLeft\":false}");
	}

	/// A fresh engine and program state, then the camera and the Service object as the host builds them.
	/// host: what the host puts in the scene (or registers) before the Service object.
	public static void Build(string dataFolder, int width = 1024, int height = 768, Action host = null)
	{
		Host.Reset();
		Screen.SetSize(width, height);
		lock (logs) logs.Clear();
		Host.deltaTime = 1f / 32f;
		kGlobals.sceneStarted = kGlobals.sceneStartedWithErrors = kGlobals.fullScreen = kGlobals.telrilia = false;
		kGlobals.languageId = "en";
		kGlobals.skinSize = 1f;
		kData.dbinit = kData.service = null;
		kData.language = new LanguageData();
		Application.persistentDataPath = NewFolder();
		if (host != null) host();
		new GameObject("Main Camera").AddComponent(typeof(kCameraFixed));
		new GameObject("Service").AddComponent(typeof(kService));
		k.dataSource.baseUrl = new Uri(dataFolder + "/").AbsoluteUri;
	}

	public static void Start(string dataFolder, int width = 1024, int height = 768, Action host = null)
	{
		Build(dataFolder, width, height, host);
		Assert.True(Host.RunUntil(() => kGlobals.sceneStarted || kGlobals.sceneStartedWithErrors, 1000), "the scene did not start");
	}

	public static void Frames(int count) { Host.RunFrames(count); }

	public static bool Until(Func<bool> condition) { return Host.RunUntil(condition, 2000); }

	public static void Click(Vector2 position)
	{
		Host.pendingEvents.Add(new UnityEngine.Event { type = EventType.MouseDown, screenMousePosition = position });
		Host.pendingEvents.Add(new UnityEngine.Event { type = EventType.MouseUp, screenMousePosition = position });
		Host.Frame();
	}

	/// The centre of the first draw of that kind whose text contains the given text.
	public static Vector2 Find(string kind, string text)
	{
		foreach (GUIDraw draw in GUI.draws)
			if (draw.kind == kind && draw.text.Contains(text)) return draw.rect.center;
		throw new Exception(kind + " '" + text + "' was not drawn");
	}

	public static bool Drawn(string text) { return GUI.draws.Exists(d => d.text.Contains(text)); }
}

/// An HTTP server on 127.0.0.1 answering each path with the reply a test set; it records requests.
sealed class TestServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly Dictionary<string, Func<HttpListenerRequest, (int, byte[])>> routes = new Dictionary<string, Func<HttpListenerRequest, (int, byte[])>>();
	public readonly List<string> requests = new List<string>();
	public readonly string url;

	public TestServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Text(string path, string text) { routes[path] = r => (200, Encoding.UTF8.GetBytes(text)); }
	public void Bytes(string path, byte[] bytes) { routes[path] = r => (200, bytes); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			// A thread of its own, so a slow reply does not hold up the thread pool the downloads use.
			new Thread(() => Answer(context)) { IsBackground = true }.Start();
		}
	}

	/// A reply that outlives its test (the listener closed) is dropped.
	void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		lock (requests) requests.Add(context.Request.Url.PathAndQuery);
		(int status, byte[] body) reply = routes.ContainsKey(path) ? routes[path](context.Request) : (404, Encoding.UTF8.GetBytes("not found"));
		try
		{
			context.Response.StatusCode = reply.status;
			context.Response.KeepAlive = false;
			context.Response.OutputStream.Write(reply.body, 0, reply.body.Length);
			context.Response.Close();
		}
		catch (Exception) { }
	}

	public void Dispose() { listener.Stop(); listener.Close(); }
}
