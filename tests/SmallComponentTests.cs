/*
 * Exercises small scene components one at a time in a reset host: colour and warp shader globals,
 * material colour drivers, platform and quality switches, edit-mode camera settings, particle
 * vegetation, the quit screen, store links, timers and edit-mode helpers. Tests that need
 * edit-mode behaviour call EditMode first. Each test builds its own objects, runs a frame or a
 * gizmo pass, and reads the result from Shader globals, materials or the test Application.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallComponentTests
{
	static T Add<T>(string name) where T : Component { return (T)new GameObject(name).AddComponent(typeof(T)); }

	static void EditMode()
	{
		Host.Reset();
		Application.isPlaying = false;
	}

	static Renderer WithMaterials(GameObject target, params Color[] colors)
	{
		Renderer renderer = (Renderer)target.AddComponent(typeof(Renderer));
		renderer.sharedMaterials = colors.Select(c => new Material((Shader)null) { color = c }).ToArray();
		return renderer;
	}

	[Fact]
	public void EnhanceColorsSetsAndResetsTheShaderGlobals()
	{
		EditMode();
		EnhanceColors enhance = Add<EnhanceColors>("Enhance");
		enhance.globalStrength = 0.5f;
		enhance.enhanceContrast = 0.5f;
		enhance.saturation = 2f;
		EnhanceColorsHighlightsAndShadows shadows = Add<EnhanceColorsHighlightsAndShadows>("Shadows");
		shadows.tintColorDark = Color.black;
		Host.Frame();
		Assert.Equal(0f, Shader.GetGlobalColor("_EnhanceColor").r, 2);
		// 0.25 is expected from a contrast of 0.5 at a global strength of 0.5.
		Assert.Equal(0.25f, Shader.GetGlobalFloat("_EnhanceContrast"));
		Assert.Equal(0.5f, Shader.GetGlobalFloat("_EnhanceSaturation"));
		Assert.Equal(1f, Shader.GetGlobalColor("_EnhanceColorDark").g, 2);
		Assert.Equal(0f, Shader.GetGlobalColor("_EnhanceColorBright").b, 2);
		// With a white tint at full strength, the red channel of _EnhanceColor is expected to go
		// to -1.
		enhance.tintColor = Color.white;
		enhance.globalStrength = 1f;
		Host.Frame();
		Assert.Equal(-1f, Shader.GetGlobalColor("_EnhanceColor").r, 2);

		// No frame runs after disabling, so the globals are expected to be reset by the disabling
		// itself.
		enhance.enabled = false;
		shadows.enabled = false;
		Assert.Equal(Color.black, Shader.GetGlobalColor("_EnhanceColor"));
		Assert.Equal(0f, Shader.GetGlobalFloat("_EnhanceSaturation"));
		Assert.Equal(Color.black, Shader.GetGlobalColor("_EnhanceColorDark"));
	}

	[Fact]
	public void WarpPointAndCameraMatricesReachTheShaders()
	{
		Host.Reset();
		WarpPointSetter warp = Add<WarpPointSetter>("Warp");
		warp.warpTransform = new GameObject("Point").transform;
		warp.warpTransform.parent = new GameObject("Parent").transform;
		warp.warpTransform.parent.position = new Vector3(100f, 0f, 0f);
		warp.warpTransform.localPosition = new Vector3(1f, 2f, 3f);
		// The gizmo pass already writes _WarpPoint, and it uses the local position (1,2,3), not
		// the world position the parent at x 100 would give.
		Host.DrawGizmos();
		Assert.Equal(new Vector4(1f, 2f, 3f, 1f), Shader.GetGlobalVector("_WarpPoint"));
		warp.warpTransform.localPosition = new Vector3(4f, 5f, 6f);
		Host.Frame();
		Assert.Equal(new Vector4(4f, 5f, 6f, 1f), Shader.GetGlobalVector("_WarpPoint"));

		Camera camera = Add<Camera>("Camera");
		camera.gameObject.AddComponent(typeof(pvSceneCameraHelper));
		camera.transform.position = new Vector3(0f, 0f, -5f);
		Host.Frame();
		Assert.Equal(new Vector3(0f, 0f, -5f), Shader.GetGlobalMatrix("_World2Camera").MultiplyPoint(Vector3.zero));
		Assert.Equal(new Vector3(0f, 0f, -6f), Shader.GetGlobalMatrix("_Camera2World").MultiplyPoint(new Vector3(0f, 0f, 1f)));
	}

	[Fact]
	public void SetColorFromTransformScalesItsOwnMaterialsColour()
	{
		Host.Reset();
		GameObject target = new GameObject("Target");
		Renderer renderer = WithMaterials(target, Color.white, new Color(0.5f, 0.5f, 0.2f, 1f));
		SetColorFromTransform setter = (SetColorFromTransform)target.AddComponent(typeof(SetColorFromTransform));
		setter.matID = 1;
		setter.multiplier = 2f;
		setter.colorObject = new GameObject("Colour").transform;
		setter.colorObject.localPosition = new Vector3(0.5f, 1f, 2f);
		setter.alphaObject = new GameObject("Alpha").transform;
		setter.alphaObject.localPosition = new Vector3(0f, 0f, 0.25f);
		// Material 1 is (0.5,0.5,0.2,1) scaled by the colour position times 2, which is (1,2,4),
		// giving (0.5,1,0.8). Alpha is 1 times 0.25 times 2, which is 0.5. Material 0 is not
		// chosen by matID and stays white.
		Host.Frame();
		Assert.Equal(new Color(0.5f, 1f, 0.8f, 0.5f), renderer.materials[1].color);
		Assert.Equal(Color.white, renderer.materials[0].color);
	}

	[Fact]
	public void DummymatorBlendsByTheDummyOrByState()
	{
		Host.Reset();
		GameObject target = new GameObject("Target");
		Renderer renderer = WithMaterials(target, Color.black, Color.black);
		Dummymator dummymator = (Dummymator)target.AddComponent(typeof(Dummymator));
		// Refresh is called before isUsed and targetColors are indexed, so those arrays are
		// expected to be sized to the two materials.
		dummymator.Refresh();
		dummymator.isUsed[0] = true;
		dummymator.targetColors[0] = Color.white;
		dummymator.useDummy = true;
		dummymator.dummyLimits = new Vector2(0f, 2f);
		dummymator.dummyObject = new GameObject("Dummy").transform;
		dummymator.dummyObject.localPosition = new Vector3(0f, 0.5f, 0f);
		// A y of 0.5 is a quarter of the way through the 0 to 2 limits, so black blends a quarter
		// of the way towards white. Material 1 is not used and stays black.
		Host.Frame();
		Assert.Equal(0.25f, renderer.materials[0].color.r, 3);
		Assert.Equal(Color.black, renderer.materials[1].color);
		dummymator.dummyObject.localPosition = new Vector3(0f, 5f, 0f);
		Host.Frame();
		Assert.Equal(Color.white, renderer.materials[0].color);
		dummymator.useDummy = false;
		dummymator.state = 0.5f;
		// Without the dummy, state is the blend itself, so 0.5 gives half grey.
		Host.Frame();
		Assert.Equal(0.5f, renderer.materials[0].color.g, 3);

		dummymator.toggleAll = true;
		dummymator.globalColor = Color.red;
		// toggleAll marks every material as used on this Refresh. The next Refresh is expected to
		// keep the later choice and colour set for material 1.
		dummymator.Refresh();
		Assert.True(dummymator.isUsed.All(u => u));
		dummymator.isUsed[1] = false;
		dummymator.targetColors[1] = Color.blue;
		dummymator.Refresh();
		Assert.False(dummymator.isUsed[1]);
		Assert.Equal(Color.blue, dummymator.targetColors[1]);
	}

	[Fact]
	public void PlatformDependentBehaviourActsByQualityOnItsPlatforms()
	{
		foreach (object[] c in new[] { new object[] { PlatformDependentBehaviourEffect.disable, PlatformDependentBehaviourQuality.mediumAndLow, false }, new object[] { PlatformDependentBehaviourEffect.enable, PlatformDependentBehaviourQuality.high, false }, new object[] { PlatformDependentBehaviourEffect.enable, PlatformDependentBehaviourQuality.medium, true } })
		{
			Host.Reset();
			Application.platform = RuntimePlatform.Android;
			// Android at quality level 3 is expected to count as medium: the medium filter matches
			// and the high one does not.
			QualitySettings.SetQualityLevel(3);
			Camera behaviour = Add<Camera>("Affected");
			GameObject other = new GameObject("Other");
			GameObject holder = new GameObject("Holder");
			// The holder stays inactive until it is configured, so the effect is applied when it
			// is activated rather than when it is created.
			holder.SetActive(false);
			PlatformDependentBehaviour platform = (PlatformDependentBehaviour)holder.AddComponent(typeof(PlatformDependentBehaviour));
			platform.platforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android };
			platform.qualityFilter = new[] { PlatformDependentBehaviourQuality.anyQuality, (PlatformDependentBehaviourQuality)c[1] };
			platform.effect = (PlatformDependentBehaviourEffect)c[0];
			platform.affectedBehaviours = new Behaviour[] { behaviour };
			platform.affectedGameObjects = new[] { other };
			holder.SetActive(true);
			// An enable effect whose filter fails and a disable effect whose filter matches both
			// leave the behaviour, the other object and the holder itself off.
			Assert.Equal((bool)c[2], behaviour.enabled);
			Assert.Equal((bool)c[2], other.activeSelf);
			Assert.Equal((bool)c[2], holder.activeSelf);
		}
		Application.platform = RuntimePlatform.Android;
		GameObject gone = new GameObject("Gone");
		PlatformDependentBehaviour destroyer = Add<PlatformDependentBehaviour>("Destroyer");
		destroyer.platforms = new[] { RuntimePlatform.Android };
		destroyer.qualityFilter = new[] { PlatformDependentBehaviourQuality.anyQuality };
		destroyer.effect = PlatformDependentBehaviourEffect.destroy;
		// With isThisGameObjectAffected false, only the listed object is destroyed; Unity's ==
		// null is true for a destroyed object.
		destroyer.isThisGameObjectAffected = false;
		destroyer.affectedGameObjects = new[] { gone };
		destroyer.DoBehaving();
		Assert.True(gone == null);
		// Sets the static platform back to LinuxPlayer so that Android does not carry into the
		// next test.
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	[Fact]
	public void CameraViewSizeSettingsLockNamesAndSizesItsEntriesInEditModeOnly()
	{
		EditMode();
		kCameraControl main = Add<kCameraFixed>("Main"), side = Add<kCameraFixed>("Side");
		main.zoomMethod = side.zoomMethod = ZoomMethod.FieldOfView;
		CameraViewSizeSettingsLock settingsLock = Add<CameraViewSizeSettingsLock>("Lock");
		settingsLock.viewSizeSettings = new[] { new CameraViewSizeSettingsStruct { cameras = new[] { main, side }, viewSize = 5f } };
		Host.Frame();
		// In edit mode, a frame names the entry from its camera names and size, and applies the
		// size to each camera's field of view.
		Assert.Equal("Main Side 5", settingsLock.viewSizeSettings[0].name);
		Assert.Equal(5f, side.camera.fieldOfView);

		Application.isPlaying = true;
		settingsLock.viewSizeSettings[0].viewSize = 9f;
		Host.Frame();
		Assert.Equal(5f, side.camera.fieldOfView);
	}

	[Fact]
	public void ParticleVegetationAddsItsParticlesAndStaggersThemOnce()
	{
		EditMode();
		GameObject parent = new GameObject("Tree");
		MeshFilter parentFilter = (MeshFilter)parent.AddComponent(typeof(MeshFilter));
		parentFilter.sharedMesh = new Mesh();
		GameObject leaves = new GameObject("Leaves");
		leaves.transform.parent = parent.transform;
		ParticleVegetation vegetation = (ParticleVegetation)leaves.AddComponent(typeof(ParticleVegetation));
		// Adding ParticleVegetation is expected to add the emitter and renderer components it
		// uses.
		Assert.NotNull(leaves.GetComponent("MeshParticleEmitter"));
		Assert.NotNull(leaves.GetComponent("ParticleRenderer"));
		leaves.particleEmitter.particles = Enumerable.Repeat(new Particle { energy = 5f, startEnergy = 5f }, 20).ToArray();
		Host.Frame();
		Particle[] staggered = leaves.particleEmitter.particles;
		// The first frame gives the twenty equal particles different energies within (0,5]. The
		// second frame leaves them as they are, so the staggering happens only once.
		Assert.True(staggered.All(p => p.energy > 0f && p.energy <= 5f) && staggered.Select(p => p.energy).Distinct().Count() > 1);
		Host.Frame();
		Assert.Equal(staggered.Select(p => p.energy), leaves.particleEmitter.particles.Select(p => p.energy));

		vegetation.UpdateMesh();
		Assert.Same(parentFilter.sharedMesh, ((MeshFilter)leaves.GetComponent(typeof(MeshFilter))).sharedMesh);
		Assert.Equal(0, leaves.particleEmitter.particleCount);
	}

	[Fact]
	public void TheQuitScreenKeepsOnlyItselfThenQuits()
	{
		Host.Reset();
		GameObject scene = new GameObject("Scene");
		QuitScreenCleaner cleaner = (QuitScreenCleaner)new GameObject("Quit").AddComponent(typeof(QuitScreenCleaner));
		cleaner.gameObject.AddComponent(typeof(Camera));
		cleaner.camera.enabled = false;
		GameObject child = new GameObject("Buttons");
		child.transform.parent = cleaner.transform;
		child.SetActive(false);
		cleaner.timeout = 0.5f;
		// DoQuitScreen deactivates the other root objects at once and turns on itself, its
		// inactive child and its disabled camera.
		cleaner.DoQuitScreen();
		Assert.False(scene.activeSelf);
		Assert.True(cleaner.gameObject.activeSelf && child.activeSelf && cleaner.camera.enabled);
		// After 5 frames the other objects are destroyed, but the 0.5 s timeout has not yet run
		// out; 12 more frames pass it, and quit is requested.
		Host.RunFrames(5);
		Assert.True(scene == null);
		Assert.False(Application.quitRequested);
		Host.RunFrames(12);
		Assert.True(Application.quitRequested);

		Host.Reset();
		cleaner = (QuitScreenCleaner)new GameObject("Quit").AddComponent(typeof(QuitScreenCleaner));
		cleaner.androidRateappPath = "market://details?id=";
		cleaner.visitusPath = "https://visit.example";
		Application.persistentDataPath = "/data/data/com.example.viewer/files";
		foreach (string action in new[] { "rate_app", "see_more", "visit_us", "timeOut" })
			cleaner.DoQuitScreenAction(action);
		// rate_app appends the package taken from the folder after /data/data/, here
		// com.example.viewer. see_more opens a fixed store page, visit_us opens visitusPath, and
		// timeOut requests quit.
		Assert.Equal(new[] { "market://details?id=com.example.viewer", "market://details?id=com.quanovex.elnono3dviewer", "https://visit.example" }, Application.openedURLs);
		Assert.True(Application.quitRequested);
		Application.persistentDataPath = Scene.NewFolder();
	}

	[Fact]
	public void MarketLinksOpenTheStorePage()
	{
		Host.Reset();
		MarketLinkOpener opener = Add<MarketLinkOpener>("Market");
		opener.OpenPlay(new object[] { "com.example.app" });
		opener.OpenPlayFromString("com.example.other");
		Assert.Equal(new[] { "market://details?id=com.example.app", "market://details?id=com.example.other" }, Application.openedURLs);
	}

	[Fact]
	public void TimersCommentsAndScreenSizeRecorder()
	{
		// The timer is started 2 s in the past, so Check and End report about 2. After End the
		// name is gone, and both return 0.
		TimerUtil.Start("t", Time.realtimeSinceStartup - 2f);
		Assert.InRange(TimerUtil.Check("t"), 2f, 3f);
		Assert.InRange(TimerUtil.End("t"), 2f, 3f);
		Assert.Equal(0f, TimerUtil.Check("t"));
		Assert.Equal(0f, TimerUtil.End("t"));

		EditMode();
		Screen.SetSize(640, 480);
		Add<kExecuteInEditMode>("Recorder");
		kComment comment = Add<kComment>("Comment");
		comment.transform.position = new Vector3(1f, 2f, 3f);
		Host.Frame();
		Assert.Equal(new[] { 640, 480 }, new[] { kExecuteInEditMode.screenWidth, kExecuteInEditMode.screenHeight });
		Host.DrawGizmos();
		Assert.Contains(new System.Collections.Generic.KeyValuePair<Vector3, string>(new Vector3(1f, 2f, 3f), "Gizmo Comment"), Gizmos.icons);
	}
}
