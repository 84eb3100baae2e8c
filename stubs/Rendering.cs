// Stand-in for the engine's rendering types, kept as data: cameras, renderers, materials, shader
// globals, textures as real pixel stores (PNG/JPEG through StbImageSharp/StbImageWriteSharp),
// meshes, legacy text, colliders, legacy particles and gizmos. Nothing is drawn: a camera's
// Render() fills its target with its background colour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public float depth;
		public RenderTexture targetTexture;
		float fixedAspect;

		public float aspect
		{
			get { return fixedAspect > 0 ? fixedAspect : targetTexture ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height; }
			set { fixedAspect = value; }
		}
		public void ResetAspect() { fixedAspect = 0; }

		/// Camera space looks down -z, as the engine's does.
		public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; } }
		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = worldToCameraMatrix.MultiplyPoint(p);
			float depthZ = -c.z;
			if (orthographic) return new Vector3(0.5f + 0.5f * c.x / (orthographicSize * aspect), 0.5f + 0.5f * c.y / orthographicSize, depthZ);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + 0.5f * c.x / (depthZ * h * aspect), 0.5f + 0.5f * c.y / (depthZ * h), depthZ);
		}

		/// Fills the target (the screen when none) with the background colour, unless it only clears depth.
		public void Render()
		{
			// Skybox clears the same way as SolidColor here, with backgroundColor, since there is
			// no skybox to draw.
			if (clearFlags == CameraClearFlags.Depth || clearFlags == CameraClearFlags.Nothing) return;
			Color[] target = targetTexture ? targetTexture.Pixels : Screen.buffer;
			for (int i = 0; i < target.Length; i++) target[i] = backgroundColor;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		Material[] instances;
		public Material[] sharedMaterials { get { return shared; } set { shared = value; instances = null; } }
		/// Per-renderer copies, made once.
		public Material[] materials
		{
			get { if (instances == null) instances = shared.Select(m => m ? new Material(m) : m).ToArray(); return instances; }
			set { instances = value; }
		}
		public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { materials = new[] { value }; } }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
	}

	public class Shader : Object
	{
		internal static Dictionary<string, object> globals = new Dictionary<string, object>();
		/// <summary>
		/// Any name gives a new Shader, never null, unlike Unity, which returns null for a shader
		/// it cannot find. Two calls with the same name give different instances.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
		public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
		public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { globals[name] = value; }
		static T Get<T>(string name) { object v; return globals.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
		public static Color GetGlobalColor(string name) { return Get<Color>(name); }
		public static float GetGlobalFloat(string name) { return Get<float>(name); }
		public static Vector4 GetGlobalVector(string name) { return Get<Vector4>(name); }
		public static Matrix4x4 GetGlobalMatrix(string name) { return Get<Matrix4x4>(name); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// A pixel store, bottom row first as the engine keeps it; one array per mip level.
	public class Texture2D : Texture
	{
		List<Color[]> mips = new List<Color[]>();
		public TextureFormat format;
		public bool mipmap;
		int w, h;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Allocate(width, height, format, mipmap); }
		void Allocate(int width, int height, TextureFormat format, bool mipmap)
		{
			w = Math.Max(1, width); h = Math.Max(1, height);
			this.format = format; this.mipmap = mipmap;
			mips.Clear();
			int mw = w, mh = h;
			do { mips.Add(new Color[mw * mh]); if (!mipmap || (mw == 1 && mh == 1)) break; mw = Math.Max(1, mw / 2); mh = Math.Max(1, mh / 2); } while (true);
		}
		public override int width { get { return w; } set { } }
		public override int height { get { return h; } set { } }
		public int mipmapCount { get { return mips.Count; } }
		int MipWidth(int level) { return Math.Max(1, w >> level); }
		int MipHeight(int level) { return Math.Max(1, h >> level); }

		public Color GetPixel(int x, int y) { return mips[0][Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) mips[0][y * w + x] = Clamped(c); }
		Color Clamped(Color c)
		{
			if (format == TextureFormat.RGB24) c.a = 1f;
			return new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), Mathf.Clamp01(c.a));
		}
		public Color[] GetPixels() { return GetPixels(0); }
		public Color[] GetPixels(int level) { return (Color[])mips[level].Clone(); }
		public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
		public void SetPixels(Color[] colors, int level)
		{
			Color[] target = mips[level];
			for (int i = 0; i < target.Length && i < colors.Length; i++) target[i] = Clamped(colors[i]);
		}
		public Color32[] GetPixels32() { return GetPixels32(0); }
		public Color32[] GetPixels32(int level) { return mips[level].Select(c => (Color32)c).ToArray(); }
		public void SetPixels32(Color32[] colors) { SetPixels32(colors, 0); }
		public void SetPixels32(Color32[] colors, int level) { SetPixels(colors.Select(c => (Color)c).ToArray(), level); }

		/// Builds the smaller mip levels from level 0 by averaging 2x2 blocks.
		public void Apply() { Apply(true); }
		public void Apply(bool updateMipmaps)
		{
			if (!updateMipmaps) return;
			for (int level = 1; level < mips.Count; level++)
			{
				int pw = MipWidth(level - 1), ph = MipHeight(level - 1), cw = MipWidth(level), ch = MipHeight(level);
				Color[] src = mips[level - 1], dst = mips[level];
				for (int y = 0; y < ch; y++)
					for (int x = 0; x < cw; x++)
					{
						Color sum = new Color(0, 0, 0, 0);
						for (int dy = 0; dy < 2; dy++)
							for (int dx = 0; dx < 2; dx++)
								sum += src[Math.Min(y * 2 + dy, ph - 1) * pw + Math.Min(x * 2 + dx, pw - 1)];
						dst[y * cw + x] = sum / 4f;
					}
			}
		}
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { Allocate(width, height, format, hasMipMap); return true; }

		/// Bilinear sample at normalised coordinates, wrapping as the default repeat mode does.
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * w - 0.5f, fy = v * h - 0.5f;
			int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
			float tx = fx - x0, ty = fy - y0;
			Color c00 = Wrapped(x0, y0), c10 = Wrapped(x0 + 1, y0), c01 = Wrapped(x0, y0 + 1), c11 = Wrapped(x0 + 1, y0 + 1);
			return (c00 * (1 - tx) + c10 * tx) * (1 - ty) + (c01 * (1 - tx) + c11 * tx) * ty;
		}
		Color Wrapped(int x, int y)
		{
			return mips[0][((y % h) + h) % h * w + ((x % w) + w) % w];
		}

		/// Copies from RenderTexture.active, or from the screen when none is active.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			Color[] from = RenderTexture.active ? RenderTexture.active.Pixels : Screen.buffer;
			int fw = RenderTexture.active ? RenderTexture.active.width : Screen.width;
			int fh = from.Length / Math.Max(1, fw);
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					if (sx < fw && sy < fh) SetPixel(destX + x, destY + y, from[sy * fw + sx]);
				}
			if (recalculateMipMaps) Apply(true);
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color32 c = mips[0][(h - 1 - y) * w + x];
					int i = (y * w + x) * 4;
					rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
				}
			using (MemoryStream stream = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		/// Decodes PNG or JPEG bytes; false when they are neither.
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult image;
			try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Allocate(image.Width, image.Height, TextureFormat.RGBA32, mipmap);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int i = (y * w + x) * 4;
					mips[0][(h - 1 - y) * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			Apply(true);
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public int antiAliasing = 1;
		Color[] pixels;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			base.width = width; base.height = height; this.depth = depth; this.format = format;
		}
		internal Color[] Pixels { get { if (pixels == null || pixels.Length != width * height) pixels = new Color[width * height]; return pixels; } }
		public void Release() { pixels = null; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Font : Object { }

	/// Legacy screen text: transform.position holds its viewport position.
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material((Shader)null);
		/// About seven pixels a character, one line high, from its viewport position.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height, text.Length * 7f, 20f);
		}
	}
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public float characterSize = 1f;
		public Color color = Color.white;
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
	public class CharacterController : Collider
	{
		public float height = 2f;
	}

	/// Legacy particles, as data.
	public struct Particle
	{
		public float energy, startEnergy;
	}
	public class ParticleEmitter : Component
	{
		Particle[] stored = new Particle[0];
		public Particle[] particles { get { return (Particle[])stored.Clone(); } set { stored = (Particle[])value.Clone(); } }
		public int particleCount { get { return stored.Length; } }
		public void ClearParticles() { stored = new Particle[0]; }
	}
	public class MeshParticleEmitter : ParticleEmitter { }
	public class ParticleRenderer : Renderer { }

	public static class Gizmos
	{
		/// Icons drawn when the host last asked for gizmos: position and icon name.
		public static List<KeyValuePair<Vector3, string>> icons = new List<KeyValuePair<Vector3, string>>();
		public static void DrawIcon(Vector3 center, string name) { icons.Add(new KeyValuePair<Vector3, string>(center, name)); }
	}
}
