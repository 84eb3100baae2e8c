/*
 * Exercises external-file handling in a started scene: local files are downloaded through the
 * download manager and handed to an external-file record, which turns them into audio clips, text,
 * raw bytes or textures. Downloaded builds a file URI from a relative path and waits on
 * Scene.Until until the download reports done, so each audio test asks for a clip only from a
 * finished download. The texture test goes through k.external.LoadTexture instead and waits for
 * the OnExternalLoaded event caught by a Recorder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExternalTests
{
	static DownloadStruct Downloaded(string path)
	{
		// Path.GetFullPath makes the relative test path absolute so the Uri constructor accepts
		// it, and AbsoluteUri turns it into a file URI string.
		DownloadStruct download = k.downloadManager.CreateDownload(new Uri(Path.GetFullPath(path)).AbsoluteUri);
		Assert.True(Scene.Until(() => download.isDone));
		return download;
	}

	[Fact]
	public void AnOggDecodesThroughNVorbisIntoAClipAsLongAsTheFile()
	{
		Scene.Start(Scene.StandardData());
		ExternalFileStruct file = new ExternalFileStruct();
		file.id = "sounds/tone.ogg";
		file.SetDownload(Downloaded("data/tone.ogg"));
		file.GetAudioClip(ExternalAudioType.TwoD);

		Assert.Equal(FileType.Audio, file.type);
		Assert.Equal("tone.ogg", file.audioClip.name);
		Assert.Equal(2, file.audioClip.channels);
		Assert.Equal(22050, file.audioClip.frequency);
		Assert.Equal(0.5f, file.audioClip.length, 2);
		Assert.True(file.audioClip.isStream);
		float[] buffer = new float[2048];
		// Pulling one buffer through the reader callback shows the stream yields decoded samples,
		// because a silent or failed decode would leave every value below the 0.05 threshold.
		file.audioClip.pcmReaderCallback(buffer);
		Assert.Contains(buffer, sample => Math.Abs(sample) > 0.05f);
		Assert.Null(file.GetDownload());
	}

	[Fact]
	public void OtherAudioComesFromTheDownloadsClip()
	{
		Scene.Start(Scene.StandardData());
		string folder = Scene.Data("beep.wav", "RIFF");
		ExternalFileStruct file = new ExternalFileStruct();
		file.id = "beep.wav";
		file.SetDownload(Downloaded(folder + "/beep.wav"));
		file.GetAudioClip(ExternalAudioType.TwoD);
		Assert.Equal(AudioType.WAV, file.audioClip.audioType);
		Assert.Equal("beep.wav", file.audioClip.name);

		// GetAudioType ignores the case of the extension, as "OgG" shows, and an extension it does
		// not know gives UNKNOWN.
		Assert.Equal(AudioType.OGGVORBIS, kExternalAudioTypeExtensions.GetAudioType("OgG"));
		Assert.Equal(AudioType.UNKNOWN, kExternalAudioTypeExtensions.GetAudioType("flac"));
	}

	[Fact]
	public void ContentSetsAndClearsTheType()
	{
		ExternalFileStruct file = new ExternalFileStruct();
		// An empty string leaves the type at None rather than Text.
		file.SetContent(string.Empty);
		Assert.Equal(FileType.None, file.type);
		file.SetContent("text");
		Assert.Equal(FileType.Text, file.type);
		file.SetContent(new byte[] { 1 });
		Assert.Equal(FileType.Raw, file.type);
		file.ClearContent();
		Assert.Equal(FileType.None, file.type);
		Assert.Null(file.raw);
		Assert.Equal(string.Empty, file.text);
	}

	[Fact]
	public void LoadTextureRaisesOnExternalLoadedWithTheDecodedTexture()
	{
		Scene.Start(Scene.StandardData());
		Texture2D source = new Texture2D(3, 3);
		source.SetPixels(Enumerable.Repeat(Color.blue, 9).ToArray());
		string folder = Scene.NewFolder();
		File.WriteAllBytes(folder + "/thumb.png", source.EncodeToPNG());
		string url = new Uri(folder + "/thumb.png").AbsoluteUri;
		Recorder recorder = Recorder.Add();

		k.external.LoadTexture("thumb", url);
		Assert.True(Scene.Until(() => recorder.Of("OnExternalLoaded").Count > 0));
		object[] args = recorder.Of("OnExternalLoaded")[0];
		ExternalFileStruct file = k.external.GetLoadById("thumb");
		Assert.Equal(new object[] { "thumb", url, FileType.Texture, file }, args);
		Assert.Equal(Color.blue, file.texture.GetPixel(1, 1));
	}
}
