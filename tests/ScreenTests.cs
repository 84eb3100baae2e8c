/*
 * Checks the screen component through a built scene: the virtual screen rectangle left by the info
 * page and the bars, the resolution chosen for each performance level, orientation changes and
 * locking, screenshots and their scaling, queued thumbnail scaling and the physical size derived
 * from dpi. Each test builds or starts a fresh scene through Scene and records events with a
 * Recorder. It then runs frames and reads k.screen, kScreen.rect and the test Screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Fills a texture with one colour and applies it with mipmaps recomputed, so mip levels exist
	/// when mipmap is true.
	/// </summary>
	static Texture2D Filled(int width, int height, Color color, bool mipmap)
	{
		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, mipmap);
		texture.SetPixels(Enumerable.Repeat(color, width * height).ToArray());
		texture.Apply(true);
		return texture;
	}

	[Fact]
	public void TheVirtualScreenLeavesOutThePageAndTheBars()
	{
		Scene.Build(Scene.StandardData(), 800, 600);
		Recorder recorder = Recorder.Add();
		Scene.Frames(1);
		Screen.SetSize(1024, 768);
		Scene.Frames(1);
		// The resize happens before the scene has started, and the test expects it to raise no
		// OnScreenResize.
		Assert.Empty(recorder.Of("OnScreenResize"));
		Assert.True(Scene.Until(() => kGlobals.sceneStarted));
		// On a 1024x768 screen the rectangle runs from 36 to 728, which leaves 36 pixels at the
		// top and 40 at the bottom.
		Assert.Equal(new[] { 0, 1024, 36, 728 }, new[] { kScreen.rect.left, kScreen.rect.right, kScreen.rect.top, kScreen.rect.bottom });

		k.infoPage.ShowImmediate();
		Scene.Frames(1);
		// With the info page shown, the right edge is expected at 628, which is 1024 minus a
		// 400-wide page plus 4.
		Assert.Equal(1024 - 400 + 4, kScreen.rect.right);
		Assert.Equal(false, recorder.Of("OnScreenResize").Last()[3]);
		kData.language.rightToLeft = true;
		Scene.Frames(1);
		// Right to left, the page takes the left side, and the width is 624 rather than the 628 of
		// the left-to-right layout.
		Assert.Equal(new[] { 400, 1024, 624 }, new[] { kScreen.rect.left, kScreen.rect.right, kScreen.rect.width });

		// Only the physical size changes when the bars take what is added.
		k.infoPage.Hide();
		Scene.Frames(1);
		int events = recorder.Of("OnScreenResize").Count;
		// The tool bar is raised to 140 while the screen gains 100 pixels. Exactly one more
		// OnScreenResize is expected, and its fourth argument is now true where it was false for
		// the page.
		k.toolBar.height = 140;
		Screen.SetSize(1024, 868);
		Scene.Frames(1);
		Assert.Equal(true, recorder.Of("OnScreenResize").Last()[3]);
		Assert.Equal(events + 1, recorder.Of("OnScreenResize").Count);
	}

	[Fact]
	public void TheResolutionFollowsThePerformanceLevel()
	{
		// Medium is two thirds of 1920x1200, and Low is two thirds of that again, rounded down:
		// 1920 times 4/9 is 853.3 and 1200 times 4/9 is 533.3.
		foreach (object[] c in new[] { new object[] { PerformanceLevel.High, 1920, 1200 }, new object[] { PerformanceLevel.Medium, 1280, 800 }, new object[] { PerformanceLevel.Low, 853, 533 } })
		{
			// Each case starts a fresh scene, so the resolution set by the previous case does not
			// carry over. Only the lowered levels are expected to raise OnSkinChanged.
			Scene.Start(Scene.StandardData(), 1920, 1200);
			Recorder recorder = Recorder.Add();
			k.performance.level = (PerformanceLevel)c[0];
			k.screen.StartCoroutine(k.screen.SetResolution());
			Scene.Frames(8);
			Assert.Equal(new[] { c[1], c[2] }, new object[] { Screen.width, Screen.height });
			Assert.Equal(c[0].Equals(PerformanceLevel.High) ? 0 : 1, recorder.Of("OnSkinChanged").Count);
		}
		// A small screen stays whole at the medium level.
		Scene.Start(Scene.StandardData(), 1024, 768);
		k.performance.level = PerformanceLevel.Medium;
		k.screen.StartCoroutine(k.screen.SetResolution());
		Scene.Frames(8);
		Assert.Equal(1024, Screen.width);
	}

	[Fact]
	public void TurningTheDeviceSwapsTheResolutionUnlessLocked()
	{
		Scene.Start(Scene.StandardData(), 1920, 1200);
		Recorder recorder = Recorder.Add();
		Screen.deviceOrientation = ScreenOrientation.Portrait;
		Scene.Frames(8);
		// The event carries the old orientation, then the new one. The scene starts in
		// LandscapeLeft, and the size swaps to 1200x1920.
		Assert.Equal(new object[] { ScreenOrientation.LandscapeLeft, ScreenOrientation.Portrait }, recorder.Of("OnScreenOrientationChanged").Single());
		Assert.Equal(new[] { 1200, 1920 }, new[] { Screen.width, Screen.height });

		// Locking pins the current LandscapeLeft and turns every autorotation off. The later turn
		// to LandscapeRight raises no event until the unlock, which then picks up the device's
		// orientation.
		k.screen.StartCoroutine(k.screen.LockScreenOrientation());
		Scene.Frames(1);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.False(Screen.autorotateToPortrait || Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);
		Screen.deviceOrientation = ScreenOrientation.LandscapeRight;
		Scene.Frames(3);
		Assert.Single(recorder.Of("OnScreenOrientationChanged"));
		k.screen.StartCoroutine(k.screen.UnlockScreenOrientation());
		Scene.Frames(2);
		Assert.Equal(2, recorder.Of("OnScreenOrientationChanged").Count);
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
	}

	[Fact]
	public void AScreenshotIsRaisedWithItsOpaqueScaledTexture()
	{
		Scene.Start(Scene.StandardData(), 64, 48);
		Recorder recorder = Recorder.Add();
		// The background's alpha of 0 is there to show that the captured pixels come out opaque.
		k.cameraManager.GetCurrentCamera().camera.backgroundColor = new Color(0.5f, 0.25f, 1f, 0f);
		k.screen.TakeScreenshot();
		Scene.Frames(1);
		Texture2D shot = (Texture2D)recorder.Of("OnScreenshot").Single()[0];
		Assert.Same(k.screen.GetScreenshotTexture(), shot);
		Assert.Equal(64, shot.width);
		Assert.Equal(new Color(0.5f, 0.25f, 1f, 1f), shot.GetPixel(10, 10));
		Assert.True(shot.mipmapCount > 1);

		k.screen.TakeScreenshot(16, 12);
		Scene.Frames(1);
		Texture2D scaled = (Texture2D)recorder.Of("OnScreenshot").Last()[0];
		Assert.Equal(16, scaled.width);
		// Unity's bool conversion of an Object is false once the object is destroyed, so taking a
		// new screenshot is expected to destroy the previous texture.
		Assert.False(shot);
		Assert.Equal(1f, scaled.GetPixel(3, 3).a, 2);
	}

	[Fact]
	public void ScaleTextureFiltersAndUsesTheScreenshotsMipLevels()
	{
		Scene.Start(Scene.StandardData());
		Texture2D source = Filled(64, 64, new Color(0.2f, 0.4f, 0.6f, 1f), true);
		// A request for the same size returns the source itself; a null source or a zero size
		// returns null.
		Assert.Same(source, k.screen.ScaleTexture(source, 64, 64));
		Assert.Null(k.screen.ScaleTexture(null, 8, 8));
		Assert.Null(k.screen.ScaleTexture(source, 0, 8));

		Texture2D result = k.screen.ScaleTexture(source, 20, 20, false);
		// With false, the source keeps its 64 width, so the filtered result is a separate texture
		// that keeps the colour.
		Assert.Equal(64, source.width);
		Color pixel = result.GetPixel(10, 10);
		Assert.Equal(0.4f, pixel.g, 2);
		Assert.Equal(0.6f, pixel.b, 2);

		// With true, the given texture itself ends at a mip-level size no smaller than the
		// request. For a request of 30, 64 halves to 32 and stops there because 16 would be too
		// small; likewise 15 gives 16 and 7 gives 8.
		foreach (int[] c in new[] { new[] { 30, 32 }, new[] { 15, 16 }, new[] { 7, 8 } })
		{
			Texture2D shot = Filled(64, 64, Color.white, true);
			k.screen.ScaleTexture(shot, c[0], c[0], true);
			Assert.Equal(c[1], shot.width);
		}
	}

	[Fact]
	public void QueuedThumbnailsAreScaledOneAFrame()
	{
		Scene.Start(Scene.StandardData());
		// Two thumbnails are queued. After one frame only the first is scaled to 16x8 while the
		// second is still 64 wide; the next frame scales the second and keeps its colour.
		ControlButtonStruct first = new ControlButtonStruct { thumbnail = Filled(64, 64, Color.red, false) };
		ControlButtonStruct second = new ControlButtonStruct { thumbnail = Filled(64, 64, Color.blue, false) };
		k.screen.AsyncScaleThumbnail(first, 16, 8);
		k.screen.AsyncScaleThumbnail(second, 32, 32);
		Scene.Frames(1);
		Assert.Equal(new[] { 16, 8, 64 }, new[] { first.thumbnail.width, first.thumbnail.height, second.thumbnail.width });
		Scene.Frames(1);
		Assert.Equal(32, second.thumbnail.width);
		Assert.Equal(Color.blue, second.thumbnail.GetPixel(5, 5));
	}

	[Fact]
	public void ThePhysicalSizeComesFromTheDpiOffADevice()
	{
		// Start uses the default 1024x768, whose diagonal is 1280 pixels. At 400 dpi that gives
		// 3.2 inches, not a tablet; at a dpi of 1 the expected size is 8 inches, which counts as a
		// tablet.
		Scene.Start(Scene.StandardData());
		Screen.dpi = 1f;
		k.screen.CheckScreenPhysicalSize();
		Assert.Equal(8f, k.screen.GetScreenPhysicalSize(), 3);
		Assert.True(k.screen.IsDeviceTablet());
		Screen.dpi = 400f;
		k.screen.CheckScreenPhysicalSize();
		Assert.Equal(3.2f, k.screen.GetScreenPhysicalSize(), 3);
		Assert.False(k.screen.IsDeviceTablet());
	}
}
