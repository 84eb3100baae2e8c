/*
 * Holds one external file's identity and its loaded content (bytes, text, texture or audio clip),
 * with type tracking the last kind stored. A DownloadStruct can be attached with SetDownload; once
 * it reports done, GetAudioClip turns it into an AudioClip. Ogg files are decoded through an
 * NVorbis reader that feeds Unity's streaming callbacks, and other formats use the download's own
 * clip. kExternalAudioTypeExtensions maps file extensions to Unity audio types for that choice.
 */
using NVorbis;
using System;
using System.IO;
using UnityEngine;

[System.Serializable]
public class ExternalFileStruct
{
public string id;
public string url;

public FileType type;
public byte[] raw;
public string text;
public Texture2D texture;
public AudioClip audioClip;

public WWW www;
public bool audioClipThreeD;
public VorbisReader vorbis;

DownloadStruct download;

public ExternalFileStruct() {
	id = string.Empty;
	url = string.Empty;
	type = FileType.None;
	text = string.Empty;
}

/// <summary>
/// Each SetContent overload ignores null or empty input and keeps the previous content and type;
/// the other content fields are not cleared.
/// </summary>
public virtual void SetContent(byte[] content) {
	if (content != null) {
		raw = content;
		type = FileType.Raw;
	}
}

public virtual void SetContent(string content) {
	if (!string.IsNullOrEmpty(content)) {
		text = content;
		type = FileType.Text;
	}
}

public virtual void SetContent(Texture2D content) {
	if (content) {
		texture = content;
		type = FileType.Texture;
	}
}

public virtual void SetContent(AudioClip content) {
	if (content) {
		audioClip = content;
		type = FileType.Audio;
	}
}

public virtual void ClearContent() {
	raw = null;
	text = string.Empty;
	texture = null;
	audioClip = null;
	type = FileType.None;
}

/// <summary>
/// Does nothing until the attached download is done and its URL has an extension; afterwards the
/// download is dropped, so a second call does nothing.
/// </summary>
public virtual void GetAudioClip(ExternalAudioType audioType) {
	if (download != null && download.isDone) {
		string extension = kUtils.ExtractExtension(download.url);
		if (extension.Length > 0) {
			if (kExternalAudioTypeExtensions.GetAudioType(extension) == AudioType.OGGVORBIS) {
				MemoryStream stream = new MemoryStream(download.bytes);
				// The reader must stay in the field because OnAudioRead and OnAudioSetPosition
				// pull samples from it for the whole life of the streamed clip.
				vorbis = new VorbisReader(stream, false);
				int channels = vorbis.Channels;
				int sampleRate = vorbis.SampleRate;
				int length = (int)vorbis.TotalSamples;
				// TotalSamples already counts frames per channel, e.g. 44100 for one second of stereo
				// at 44.1 kHz, so it is the clip's length as it is.
				audioClip = AudioClip.Create("ogg", length, channels, sampleRate, false, true, OnAudioRead, OnAudioSetPosition);
				
			}
			else
				audioClip = download.GetAudioClip(audioClipThreeD, true, kExternalAudioTypeExtensions.GetAudioType(extension));
				
			// Set even when no clip came back, for example when the extension maps to
			// AudioType.UNKNOWN.
			type = FileType.Audio;
			
			if (audioClip) {
				audioClip.name = kUtils.ExtractFileName(id);
			}
			
			download = null;
		}
	}
}

public virtual DownloadStruct GetDownload() {
	return download;
}

public virtual void SetDownload(DownloadStruct _download) {
	download = _download;
}

public virtual void OnAudioRead(float[] buffer) {
	try
	{
		 // Allow OutOfRange here to read remaining samples at the end
		 vorbis.ReadSamples(buffer, 0, buffer.Length); 
	}
	catch (ArgumentOutOfRangeException)
	{
	}
}

/// <summary>
/// Unity passes a sample position, which becomes the reader's decode position so the next
/// OnAudioRead continues from there.
/// </summary>
public virtual void OnAudioSetPosition(int newPosition) {
	vorbis.DecodedPosition = newPosition;
}


}
[System.Serializable]
public class kExternalAudioTypeExtensions
{

public string extension;
public AudioType audioType;

public kExternalAudioTypeExtensions(string extension, AudioType audioType) {
	this.extension = string.Empty;
	this.extension = extension;
	this.audioType = audioType;
}

[System.NonSerialized]
public static kExternalAudioTypeExtensions[] audioTypeExtensions = new kExternalAudioTypeExtensions[] {
	new kExternalAudioTypeExtensions("mp3", AudioType.MPEG),
	new kExternalAudioTypeExtensions("ogg", AudioType.OGGVORBIS),
	new kExternalAudioTypeExtensions("wav", AudioType.WAV),
	new kExternalAudioTypeExtensions("aiff", AudioType.AIFF),
	new kExternalAudioTypeExtensions("aif", AudioType.AIFF),
	new kExternalAudioTypeExtensions("mod", AudioType.MOD),
	new kExternalAudioTypeExtensions("it", AudioType.IT),
	new kExternalAudioTypeExtensions("s3m", AudioType.S3M),
	new kExternalAudioTypeExtensions("xm", AudioType.XM)
};

/// <summary>
/// Returns the first entry whose extension matches, so "aif" and "aiff" both give AIFF; an unlisted
/// extension gives AudioType.UNKNOWN.
/// </summary>
public static AudioType GetAudioType(string extension) {
	int i = 0;
	for (; i < audioTypeExtensions.Length; i++) {
		if (kUtils.StringsEqual(audioTypeExtensions[i].extension, extension, true))
			return audioTypeExtensions[i].audioType;
	}
	
	return AudioType.UNKNOWN;
}

}
