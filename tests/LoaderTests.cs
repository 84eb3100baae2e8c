/*
 * Tests the loading screen, which is built from a prefab registered with Resources during startup,
 * shown by fading out of the current camera into the loader's camera, and undone by switching
 * back. RegisterPrefab builds an inactive prefab holding a Recorder, a loader object 50 units
 * forward and a fixed loader camera, so the tests can read the calls the loader makes on it. Start
 * registers that prefab under the default loader path or a given one before the scene starts. The
 * fade tests check the camera flight, full-screen mode, hidden windows and a master volume that
 * falls with the transition.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoaderTests
{
	/// The loader prefab, as the host registers the engine asset.
	static void RegisterPrefab(string path)
	{
		GameObject prefab = new GameObject("Prefab");
		prefab.SetActive(false);
		prefab.AddComponent(typeof(Recorder));
		GameObject loaderObject = new GameObject(kConstants.LOADER_OBJECT_OBJECT);
		loaderObject.transform.parent = prefab.transform;
		loaderObject.transform.position = new Vector3(0f, 0f, 50f);
		GameObject loaderCamera = new GameObject(kConstants.LOADER_CAMERA_OBJECT);
		loaderCamera.transform.parent = prefab.transform;
		loaderCamera.AddComponent(typeof(kCameraFixed));
		Resources.Register(path, prefab);
	}

	static void Start(string prefabPath = kConstants.LOADER_PREFAB)
	{
		Scene.Start(Scene.StandardData(), host: () => RegisterPrefab(prefabPath));
	}

	[Fact]
	public void CreateBuildsTheLoaderOnceFromItsPrefab()
	{
		Start("RenderPlayerLoadingScene/Prefabs/RenderPlayerLoadingProgressFlat");
		// The SetupLogo call recorded below still comes from the prefab registered under the Flat
		// path, even after SetType("Unknown").
		k.loader.SetType("Flat");
		k.loader.SetType("Unknown");
		k.loader.Create("main", "sub", "p1");
		GameObject loader = GameObject.Find(kConstants.LOADER_OBJECT);
		Assert.Same(loader, k.loader.loaderGameObject);
		Assert.Equal(kConstants.MAX_FADER_RENDER_CAMERA_DEPTH, loader.GetComponentInChildren<Camera>().depth);
		Assert.Equal(kConstants.LOADER_OBJECT_OBJECT, k.loader.loaderObject.@object.name);
		Assert.Equal(kConstants.LOADER_CAMERA_OBJECT, k.loader.GetLoaderCamera().name);
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToLandscapeLeft);
		Assert.Equal(new string[] { "main", "sub", "p1", null }, ((Recorder)loader.GetComponent(typeof(Recorder))).Of("SetupLogo").Single());

		// A second Create with other arguments leaves exactly one LoaderObject in the scene.
		k.loader.Create("main", "sub", "p2");
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LoaderObject)));

		// The fallback prefab, built from the create flag in edit mode, keeps autorotation with the logo.
		Start();
		Application.isPlaying = false;
		Screen.autorotateToPortrait = true;
		k.loader.type = LoaderObjectType.Default;
		k.loader.create = true;
		Scene.Frames(1);
		Assert.NotNull(GameObject.Find(kConstants.LOADER_OBJECT));
		// The create flag is reset once the frame has acted on it.
		Assert.False(k.loader.create);
		k.loader.loaderGameObject = null;
		Screen.autorotateToPortrait = true;
		k.loader.Create(true);
		Assert.True(Screen.autorotateToPortrait);
	}

	[Fact]
	public void FadingOutFliesIntoTheLoaderAndMutesTheScene()
	{
		Start();
		kCameraControl main = k.cameraManager.GetCurrentCamera();
		main.target = new GameObject("Target").transform;
		main.target.position = new Vector3(0f, 0f, 10f);
		GameObject renderPlayer = new GameObject(kConstants.RENDERPLAYER_UNIQUE_NAME);
		kCustomWindow window = (kCustomWindow)new GameObject("Window").AddComponent(typeof(kCustomWindow));
		k.infoPage.ShowImmediate();
		k.audioListener.SetMasterVolume(0.8f);
		k.loader.Create();
		kCameraControl loaderCamera = k.loader.GetLoaderCamera();
		Recorder recorder = Recorder.Add();

		k.loader.DoFadeOut("main", "sub", "p1");
		// The loader camera starts at 75 degrees and stands 7.524 units short of the main camera's
		// target at z 10, that is at z 2.476. The change uses the Match method.
		Assert.Equal(75f, loaderCamera.camera.fieldOfView);
		Assert.Equal(10f - 7.524f, loaderCamera.originalPosition.z, 3);
		Assert.Equal(new object[] { main, loaderCamera, CameraChangeMethod.Match }, recorder.Of("OnBeforeCameraChange").Single().Take(3));
		Assert.True(kGlobals.fullScreen);
		Assert.False(k.infoPage.enabled || window.enabled);
		Assert.Equal(0f, k.watermark.alpha);
		Assert.Same(renderPlayer.transform, k.loader.loaderObject.transform.parent);

		// At the example's frame time the flight of 2.476 units at 20 per second outlasts the
		// loader's three Updates, and the volume follows it down.
		Scene.Frames(2);
		TransitionStruct transition = k.cameraManager.GetCurrentTransition();
		// The volume is 0.8 times one minus the transition's smoothTime, so it falls as the flight
		// advances and is 0 once the loader camera is current.
		Assert.Equal(0.8f * (1f - transition.smoothTime), k.audioListener.GetMasterVolume(), 3);
		Scene.Frames(1);
		// A disabled helper camera named _dummy_camera carries the interpolation, and after the
		// third frame the loader camera is back at 60 degrees.
		Assert.Equal("_dummy_camera", transition.flyingStruct.interpolatedCamera.name);
		Assert.False(transition.flyingStruct.interpolatedCamera.camera.enabled);
		Assert.Equal(60f, loaderCamera.camera.fieldOfView);
		Scene.Frames(3);
		Assert.Same(loaderCamera, k.cameraManager.GetCurrentCamera());
		Assert.Equal(0f, k.audioListener.GetMasterVolume());

		// Switching back to the main camera restores the 0.8 volume set before the fade.
		k.cameraManager.Switch(main.name);
		Assert.Equal(0.8f, k.audioListener.GetMasterVolume());
	}

	[Fact]
	public void AScreenshotFadeFreezesTheSceneBehindTheLoader()
	{
		Start();
		kCameraControl main = k.cameraManager.GetCurrentCamera();
		main.camera.backgroundColor = Color.red;
		// With loaderCameraScreenshotFade on, the main camera's view is captured into a background
		// texture shared with the loader camera. The main camera then culls nothing, the joystick
		// is hidden at once, and the transition is a FadingSwitch.
		k.cameraManager.loaderCameraScreenshotFade = true;
		k.loader.Create();
		k.loader.DoFadeOut("main", "sub", "p1");
		Assert.False(k.virtualJoystick.isVisible);
		Scene.Frames(1);
		Assert.Same(main.backgroundTexture, k.loader.GetLoaderCamera().backgroundTexture);
		Assert.Equal(Color.red, main.backgroundTexture.GetPixel(3, 3));
		Assert.Equal(0, main.camera.cullingMask);
		Assert.Equal(TransitionType.FadingSwitch, k.cameraManager.GetCurrentTransition().type);

		// An orthographic camera fades without flying.
		Start();
		k.cameraManager.GetCurrentCamera().camera.orthographic = true;
		k.loader.Create();
		k.loader.DoFadeOut("main", "sub", "p1");
		Assert.Equal(TransitionType.Switch, k.cameraManager.GetCurrentTransition().type);
		Assert.Null(k.cameraManager.GetCurrentTransition().flyingStruct);
	}

	[Fact]
	public void ACameraWithoutATargetGetsOneAtTheAverageTargetDistance()
	{
		Start();
		kCameraControl main = k.cameraManager.GetCurrentCamera();
		kCameraControl side = (kCameraControl)new GameObject("Side").AddComponent(typeof(kCameraFixed));
		side.target = new GameObject("Far").transform;
		side.target.position = new Vector3(0f, 0f, 3000f);
		k.loader.Create();
		k.loader.DoFadeOut("main", "sub", "p1");
		// The main camera has no target of its own, so fading out gives it one named newTargetObj.
		Assert.Equal("newTargetObj", main.target.name);
		// The mean over the cameras with a target, the new one (at 0) among them, in thousandths.
		Assert.Equal(new Vector3(0f, 0f, 1.5f), main.target.position);
	}
}
