// Stand-in for the engine's WWW downloader (http(s) through HttpClient, file:// from disk) and the
// media types it hands back, kept as data: AudioClip (Create keeps its reader callbacks),
// AudioSource, AnimationClip, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		static Dictionary<string, WWW> cache = new Dictionary<string, WWW>();
		readonly Task task;
		byte[] data;
		string failure;
		Texture2D decoded;
		AssetBundle bundle;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url));
		}

		async Task Fetch(string address)
		{
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(address.Substring(7).Split('?', '#')[0]);
					if (!File.Exists(path)) { failure = "Couldn't open file " + path; return; }
					data = File.ReadAllBytes(path);
				}
				else if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					using (HttpResponseMessage response = await http.GetAsync(address))
					{
						if (!response.IsSuccessStatusCode) { failure = (int)response.StatusCode + " " + response.ReasonPhrase; return; }
						data = await response.Content.ReadAsByteArrayAsync();
					}
				}
				else failure = "<url> malformed";
			}
			catch (Exception e) { failure = e.GetBaseException().Message; }
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress is only ever 0 or 1 in this stub, whereas Unity's WWW reports fractional
		/// progress while downloading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		/// Null on success, the reason on failure.
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		/// The downloaded PNG or JPEG, decoded; null when the bytes are neither.
		public Texture2D texture
		{
			get
			{
				if (decoded == null && isDone && data != null)
				{
					Texture2D t = new Texture2D(2, 2);
					if (t.LoadImage(data)) { decoded = t; decoded.name = Path.GetFileNameWithoutExtension(url.Split('?')[0]); }
				}
				return decoded;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && data != null) bundle = new AssetBundle { name = Path.GetFileName(url.Split('?')[0]), bytes = data };
				return bundle;
			}
		}
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			if (!isDone || data == null) return null;
			return new AudioClip { name = Path.GetFileNameWithoutExtension(url.Split('?')[0]), bytes = data, audioType = audioType };
		}

		/// Kept by url and version: the same pair gives back the download made before.
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			// The crc is ignored and the cache lives only in memory, whereas Unity checks a
			// nonzero CRC and keeps the bundles in its disk cache.
			string key = version + "|" + url;
			if (!cache.ContainsKey(key)) cache[key] = new WWW(url);
			return cache[key];
		}
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
		/// <summary>
		/// Dispose does nothing here, whereas Unity's WWW aborts an unfinished download and frees
		/// its data.
		/// </summary>
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public byte[] bytes;
	}

	public class AudioClip : Object
	{
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);
		public int samples, channels, frequency;
		public bool isStream;
		public byte[] bytes;
		public AudioType audioType;
		public PCMReaderCallback pcmReaderCallback;
		public PCMSetPositionCallback pcmSetPositionCallback;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, isStream = stream, pcmReaderCallback = pcmreadercallback, pcmSetPositionCallback = pcmsetpositioncallback };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
	}

	public class AnimationClip : Object
	{
		public float length;
	}
}
