/*
 * Checks how the image loader fetches images. External ones come over HTTP from a local TestServer
 * under the data source's base URL and project path, localized ones fall back to the default
 * language, internal ones come from textures held by the data source, and render textures follow
 * the skin size. GetImage returns null until an image is ready, so Loaded polls it through
 * Scene.Until with a failure message naming the path. Png encodes a two-pixel-high texture of a
 * given width, and the tests tell images apart by that width.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class ImageLoaderTests
{
	static byte[] Png(int width, Color color)
	{
		Texture2D texture = new Texture2D(width, 2);
		texture.SetPixels(Enumerable.Repeat(color, width * 2).ToArray());
		return texture.EncodeToPNG();
	}

	static Texture Loaded(string path, bool multiLanguage)
	{
		Texture image = null;
		Assert.True(Scene.Until(() => (image = k.imageLoader.GetImage(path, multiLanguage)) != null), path + " did not load");
		return image;
	}

	[Fact]
	public void ExternalImagesLoadOneAtATimeFromTheProjectFolder()
	{
		using (TestServer server = new TestServer())
		{
			// The delay on a.png keeps its request open, so after two frames b.png still shows
			// state None while a.png is Started, proving one load at a time.
			server.routes["/project/ui/a.png"] = r => { Thread.Sleep(300); return (200, Png(5, Color.red)); };
			server.Bytes("/project/ui/b.png", Png(7, Color.green));
			Scene.Start(Scene.StandardData());
			k.dataSource.baseUrl = server.url;
			k.dataSource.projectPath = "project/";

			Assert.Null(k.imageLoader.GetImage("ui/a.png"));
			Assert.Null(k.imageLoader.GetImage("ui/b.png"));
			Scene.Frames(2);
			Assert.Equal(ImageLoadingState.Started, k.imageLoader.data[0].loadingState);
			Assert.Equal(ImageLoadingState.None, k.imageLoader.data[1].loadingState);

			Assert.Equal(5, Loaded("ui/a.png", false).width);
			Assert.Equal(7, Loaded("ui/b.png", false).width);
		}
	}

	[Fact]
	public void AMissingLocalizedImageTakesTheSamePathsDefaultLanguageImage()
	{
		using (TestServer server = new TestServer())
		{
			server.Bytes("/languages/en/other.png", Png(3, Color.white));
			// The default-language image comes after the localized 404, as over http it usually does.
			server.routes["/languages/en/map.png"] = r => { Thread.Sleep(300); return (200, Png(9, Color.blue)); };
			server.Bytes("/languages/de/other.png", Png(4, Color.black));
			Scene.Start(Scene.StandardData());
			k.dataSource.baseUrl = server.url;
			kGlobals.languageId = "de";

			// de has its own other.png, so width 4 shows the localized image wins when it exists.
			Assert.Equal(4, Loaded("other.png", true).width);
			Texture map = Loaded("map.png", true);
			Assert.Equal(9, map.width);
			// The de entry for map.png stays in Error while the en image is returned for the same
			// path.
			Assert.Equal(ImageLoadingState.Error, k.imageLoader.GetData("map.png", "de").loadingState);
			Assert.Contains("/languages/en/map.png", server.requests);
		}
	}

	[Fact]
	public void InternalImagesComeByFileNameAndByLanguage()
	{
		Scene.Start(Scene.StandardData());
		k.dataSource.accessMode = DataAccessMode.Internal;
		Texture2D logo = new Texture2D(2, 2) { name = "logo" };
		Texture2D flag = new Texture2D(6, 2) { name = "flag" };
		k.dataSource.internalFiles.images = new[] { logo };
		k.dataSource.internalLanguageFiles = new[] { new InternalFileLanguageStruct { languageId = "en", images = new[] { flag } } };

		// Internal images are matched by file name without folder or extension, and language
		// images come from the en entry's list.
		Assert.Same(logo, Loaded("ui/logo.png", false));
		Assert.Same(flag, Loaded("gfx/flag.jpg", true));
	}

	[Fact]
	public void InternalRenderTexturesAreResizedWhenTheSkinChanges()
	{
		Scene.Start(Scene.StandardData());
		RenderTexture target = new RenderTexture(100, 50, 24) { name = "mirror" };
		Camera mirror = (Camera)new GameObject("Mirror").AddComponent(typeof(Camera));
		mirror.targetTexture = target;
		k.imageLoader.internalImages = new Texture[] { target };
		k.imageLoader.InitInternalImages();

		Screen.SetSize(1024, 1536);
		k.skinManager.SetOptimalSkinSize();
		// A 1024 by 1536 screen makes SetOptimalSkinSize double the 100 by 50 render texture to
		// 200 by 100. The camera and the internal image list then hold the same new texture.
		Assert.Equal(200, mirror.targetTexture.width);
		Assert.Equal(100, k.imageLoader.GetImage("mirror").height);
		Assert.Same(mirror.targetTexture, k.imageLoader.internalImages[0]);
	}
}
