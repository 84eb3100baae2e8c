/*
 * Exercises the download manager against a local TestServer and local files. CreateDownload adds a
 * missing scheme, chooses how to expose the result from the address's extension, and returns an
 * existing entry for the same address unless told not to. It also appends the bundle postfix only
 * to plain addresses and keeps read-only entries when downloads are removed or cleared. Finished
 * steps the scene until isDone and fails with a message otherwise.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class DownloadTests
{
	static byte[] Png(Color color)
	{
		// A 4×2 texture filled with one colour; its 8 pixels match the Repeat count.
		Texture2D texture = new Texture2D(4, 2);
		texture.SetPixels(Enumerable.Repeat(color, 8).ToArray());
		return texture.EncodeToPNG();
	}

	static DownloadStruct Finished(DownloadStruct download)
	{
		Assert.True(Scene.Until(() => download.isDone), "the download did not finish");
		return download;
	}

	[Fact]
	public void DownloadsAreTypedByExtensionAndPolledByTheManager()
	{
		using (TestServer server = new TestServer())
		{
			server.Text("/a.txt", "hello");
			server.Text("/page", "no extension");
			server.Bytes("/b.png", Png(Color.red));
			server.Bytes("/tone.ogg", File.ReadAllBytes("data/tone.ogg"));
			server.Bytes("/c.zip", new byte[] { 1, 2, 3 });
			server.Bytes("/d.d3d", new byte[] { 9, 9 });
			Scene.Start(Scene.StandardData());
			string host = server.url.Substring("http://".Length);

			DownloadStruct text = Finished(k.downloadManager.CreateDownload(host + "a.txt"));
			Assert.Equal(server.url + "a.txt", text.url);
			Assert.Equal("hello", text.text);
			Assert.Null(text.error);
			Assert.Equal("no extension", Finished(k.downloadManager.CreateDownload(server.url + "page")).text);
			DownloadStruct image = Finished(k.downloadManager.CreateDownload(server.url + "b.png"));
			Assert.Equal(4, image.texture.width);
			Assert.Equal(Color.red, image.texture.GetPixel(1, 1));
			Texture2D filled = new Texture2D(1, 1);
			// LoadImageIntoTexture puts the downloaded image into the existing texture, replacing
			// its 1×1 content.
			image.LoadImageIntoTexture(filled);
			Assert.Equal(Color.red, filled.GetPixel(1, 1));
			Assert.NotNull(Finished(k.downloadManager.CreateDownload(server.url + "tone.ogg")).audioClip);
			Assert.Equal(new byte[] { 1, 2, 3 }, Finished(k.downloadManager.CreateDownload(server.url + "c.zip")).bytes);
			DownloadStruct bundle = Finished(k.downloadManager.CreateDownload(server.url + "d.d3d"));
			Assert.Equal(new byte[] { 9, 9 }, bundle.assetBundle.bytes);
			// A .d3d address is treated as a bundle: its data is exposed through assetBundle while
			// bytes stays null.
			Assert.Null(bundle.bytes);

			// The same normalised address gives the existing entry, unless asked not to.
			Assert.Same(text, k.downloadManager.CreateDownload(server.url + "a.txt"));
			// Passing false skips the lookup, so even the same address gives a new entry.
			Assert.NotSame(text, k.downloadManager.CreateDownload(host + "a.txt", false));
		}
	}

	[Fact]
	public void AMissingFileLeavesAnErrorAndTheDownloadDone()
	{
		using (TestServer server = new TestServer())
		{
			Scene.Start(Scene.StandardData());
			// An address the server does not serve still finishes, with an error set and no text.
			DownloadStruct missing = Finished(k.downloadManager.CreateDownload(server.url + "missing.txt"));
			Assert.False(string.IsNullOrEmpty(missing.error));
			Assert.True(string.IsNullOrEmpty(missing.text));
		}
	}

	[Fact]
	public void TheBundlePostfixIsAppendedOnlyToPlainAddresses()
	{
		using (TestServer server = new TestServer())
		{
			Scene.Start(Scene.StandardData());
			k.dataSource.bundleUrlPostFix = "?v=7";
			// Only a.txt gets ?v=7. An existing query, a PHPSESSID address and a text2speech path
			// are sent as given, and the fragment of c.txt never reaches the server.
			foreach (string address in new[] { "a.txt", "b.txt?x=1", "c.txt#part", "d.php?PHPSESSID=5", "text2speech/e.txt" })
				Finished(k.downloadManager.CreateDownload(server.url + address));
			Assert.Equal(new[] { "/a.txt?v=7", "/b.txt?x=1", "/c.txt", "/d.php?PHPSESSID=5", "/text2speech/e.txt" }, server.requests.ToArray());
		}
	}

	[Fact]
	public void RemovingAndClearingKeepOnlyTheReadOnlyEntries()
	{
		Scene.Start(Scene.StandardData());
		string folder = Scene.Data("a.txt", "a", "b.txt", "b", "c.txt", "c");
		// File URIs built from the data folder are read from disk rather than from a server.
		DownloadStruct[] all = new[] { "a.txt", "b.txt", "c.txt" }.Select(f => Finished(k.downloadManager.CreateDownload(new Uri(folder + "/" + f).AbsoluteUri))).ToArray();
		all[1].SetReadOnly(true);
		// b is marked read-only, so removing a and then clearing every entry leaves only b.
		k.downloadManager.RemoveDownload(all[0]);
		Assert.Equal(new[] { all[1], all[2] }, k.downloadManager.downloads);
		k.downloadManager.ClearDownloads();
		Assert.Equal(new[] { all[1] }, k.downloadManager.downloads);

		Directory.CreateDirectory(k.downloadManager.GetDownloadDirectory());
		File.WriteAllText(k.downloadManager.GetDownloadDirectory() + "left.ogg", "x");
		// DeleteDownloadedFiles empties the download directory of files put there outside the
		// manager.
		k.downloadManager.DeleteDownloadedFiles();
		Assert.Empty(Directory.GetFiles(k.downloadManager.GetDownloadDirectory()));
	}

	[Fact]
	public void ABundleWithVersionAndCrcComesFromTheCache()
	{
		using (TestServer server = new TestServer())
		{
			server.Bytes("/scene.d3d", new byte[] { 4, 2 });
			Scene.Start(Scene.StandardData());
			DownloadStruct first = Finished(k.downloadManager.CreateDownload(server.url + "scene.d3d", 3, 0));
			k.downloadManager.ClearDownloads();
			DownloadStruct second = Finished(k.downloadManager.CreateDownload(server.url + "scene.d3d", 3, 0));
			Assert.NotSame(first, second);
			Assert.Same(first.assetBundle, second.assetBundle);
			Assert.Single(server.requests);
		}
	}

	[Fact]
	public void ThroughAProxyTextIsReadAtOnceAndFilesGoToFreeTemporaryNames()
	{
		using (TestServer server = new TestServer())
		{
			server.Text("/note.txt", "proxied");
			server.Bytes("/clip.ogg", File.ReadAllBytes("data/tone.ogg"));
			Scene.Start(Scene.StandardData());
			// The proxy host cannot be reached, yet the text download below is already done on
			// return.
			k.downloadManager.SetProxySettings("http://proxy.invalid:3128", "user", "secret");

			DownloadStruct text = k.downloadManager.CreateDownload(server.url + "note.txt");
			Assert.True(text.isDone);
			Assert.Equal("proxied", text.text);

			string folder = k.downloadManager.GetDownloadDirectory();
			Directory.CreateDirectory(folder);
			// The taken clip.ogg pushes downloads to free names, numbered in request order as
			// clip_1 and clip_2.
			File.WriteAllText(folder + "clip.ogg", "taken");
			DownloadStruct first = k.downloadManager.CreateDownload(server.url + "clip.ogg", false);
			DownloadStruct second = k.downloadManager.CreateDownload(server.url + "clip.ogg", false);
			Finished(first);
			Finished(second);
			Assert.EndsWith("clip_1.ogg", first.url);
			Assert.EndsWith("clip_2.ogg", second.url);
			Assert.NotNull(first.audioClip);
			Assert.True(File.Exists(folder + "clip_1.ogg"));

			// The checks follow without stepping frames, so their effect comes from the
			// coroutine's first step, which StartCoroutine runs at once: clip_1.ogg is gone and
			// the existing clip.ogg remains.
			k.downloadManager.StartCoroutine(first.WaitForDownload());
			Assert.False(File.Exists(folder + "clip_1.ogg"));
			Assert.True(File.Exists(folder + "clip.ogg"));
		}
	}
}
