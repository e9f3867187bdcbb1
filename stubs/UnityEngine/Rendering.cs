// Stand-in for the Unity engine: renderers, materials, textures, cameras, sound, animation, particles, colliders,
// TextMesh and IMGUI. Nothing is drawn or played: what is set is kept and read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode { Point }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { RGBA4444 = 13 }
	public enum RenderTextureFormat { ARGB32 }
	public enum CameraClearFlags { SolidColor = 2, Depth = 3 }
	public enum TextAlignment { Center = 1 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleCenter = 4 }
	public enum TextClipping { Clip = 1 }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with the given name; Unity's Shader.Find returns null when
		/// no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		internal Renderer m_Owner;
		public Shader shader;
		public Texture mainTexture;
		public int renderQueue;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}
		public Color color { get { return m_Props.TryGetValue("_Color", out object c) ? (Color)c : Color.white; } set { m_Props["_Color"] = value; } }
		public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
		public float GetFloat(string propertyName) { return m_Props.TryGetValue(propertyName, out object v) && v is float f ? f : 0f; }
	}

	public sealed class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public void AddColor(string name, Color value) { m_Colors[name] = value; }
		public void Clear() { m_Colors.Clear(); }
	}

	public class Renderer : Component
	{
		Material m_Shared;
		internal MaterialPropertyBlock m_Block;
		public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; } }
		// as in Unity, reading material gives this renderer its own copy of the shared one
		public Material material
		{
			get
			{
				if (m_Shared == null || m_Shared.m_Owner != this) m_Shared = new Material(m_Shared ?? new Material((Shader)null)) { m_Owner = this };
				return m_Shared;
			}
			set { m_Shared = value; if (value != null) value.m_Owner = this; }
		}
		public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = properties; }
	}
	public class MeshRenderer : Renderer { }
	public sealed class SpriteRenderer : Renderer { public Sprite sprite; }
	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class Mesh : Object
	{
		internal MeshFilter m_Owner;
		/// <summary>
		/// A new mesh starts with these four UV points; in Unity a new Mesh has no vertices and an
		/// empty uv array.
		/// </summary>
		Vector2[] m_UV = { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) };
		public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }
	}
	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		// as in Unity, mesh is this filter's own copy (a clone's filter copies the mesh on first use)
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null || m_Mesh.m_Owner != this) m_Mesh = new Mesh { uv = m_Mesh != null ? m_Mesh.uv : new Mesh().uv, m_Owner = this };
				return m_Mesh;
			}
		}
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}

	public sealed class Texture2D : Texture
	{
		byte[] m_Png;
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		/// <summary>
		/// The format and mipmap arguments are ignored here, while Unity creates the texture in
		/// that format and with or without a mip chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// reads the size of a PNG or JPEG; other data is refused, as Unity does
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				m_Width = BE(data, 16); m_Height = BE(data, 20); m_Png = data;
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length;)
				{
					if (data[i] != 0xFF) return false;
					int marker = data[i + 1], len = data[i + 2] << 8 | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { m_Height = data[i + 5] << 8 | data[i + 6]; m_Width = data[i + 7] << 8 | data[i + 8]; m_Png = null; return true; }
					i += 2 + len;
				}
			return false;
		}
		// shelf packing in the given order, like Unity's result: one rect (0..1 of the atlas) per texture
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize, bool makeNoLongerReadable)
		{
			// Only the rects and the atlas size are worked out: no pixels are copied and
			// makeNoLongerReadable is ignored, whereas Unity copies each texture's pixels into the
			// atlas.
			var pos = new Vector2[textures.Length];
			int x = 0, y = 0, rowH = 0, w = 0;
			for (int i = 0; i < textures.Length; i++)
			{
				int tw = textures[i].width, th = textures[i].height;
				if (x > 0 && x + tw > maximumAtlasSize) { x = 0; y += rowH + padding; rowH = 0; }
				pos[i] = new Vector2(x, y);
				x += tw + padding; rowH = Math.Max(rowH, th); w = Math.Max(w, x - padding);
			}
			int h = y + rowH;
			m_Width = Pow2(w); m_Height = Pow2(h); m_Png = null;
			var rects = new Rect[textures.Length];
			for (int i = 0; i < textures.Length; i++)
				rects[i] = new Rect(pos[i].x / m_Width, pos[i].y / m_Height, (float)textures[i].width / m_Width, (float)textures[i].height / m_Height);
			return rects;
		}
		static int Pow2(int n) { int p = 1; while (p < n) p *= 2; return p; }
		static int BE(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }

		// the PNG it was loaded from, else a blank (transparent) PNG of its size
		public byte[] EncodeToPNG()
		{
			if (m_Png != null) return m_Png;
			int w = Math.Max(1, m_Width), h = Math.Max(1, m_Height);
			var raw = new MemoryStream();
			using (var z = new DeflateStream(raw, CompressionMode.Compress, true))
			{
				byte[] row = new byte[1 + w * 4];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			uint a = 1, b = (uint)((long)h * (1 + w * 4) % 65521); // adler32 of the (all zero) raw rows
			var idat = new MemoryStream();
			idat.WriteByte(0x78); idat.WriteByte(0x01);
			raw.WriteTo(idat);
			uint adler = b << 16 | a;
			idat.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length }, 0, 4);
			s.Write(t, 0, 4); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new[] { t, data })
				foreach (byte x in part)
				{
					crc ^= x;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			crc ^= 0xFFFFFFFF;
			s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture { m_Width = width, m_Height = height }; }
		/// <summary>
		/// Marks the texture destroyed; Unity instead returns it to its pool of temporary textures
		/// for later GetTemporary calls.
		/// </summary>
		public static void ReleaseTemporary(RenderTexture temp) { temp.m_Destroyed = true; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored; in Unity the sprite shows only that rect of the texture,
		/// placed around that pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture != null ? texture.name : "" }; }
	}

	public sealed class Font : Object
	{
		// glyphs are not rendered: nothing to prepare
		public void RequestCharactersInTexture(string characters) { }
	}
	public sealed class AudioClip : Object { }
	public sealed class AnimationClip : Object { }

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static bool fog;
	}

	public sealed class Camera : Behaviour
	{
		public CameraClearFlags clearFlags = (CameraClearFlags)1; // Unity's default, Skybox
		public float depth;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		// the enabled camera of the object named "Main Camera" (Unity's MainCamera tag), else the first enabled one
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject g in Host.AllGameObjects())
				{
					Camera c = g.activeInHierarchy ? g.GetComponent<Camera>() : null;
					if (c == null || !c.enabled) continue;
					if (g.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float HalfHeight(float distance) { return orthographic ? orthographicSize : distance * (float)Math.Tan(30 * Math.PI / 180); }
		float PixelW { get { return Screen.width * rect.width; } }
		float PixelH { get { return Screen.height * rect.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float vx = (p.x - rect.x * Screen.width) / PixelW * 2 - 1, vy = (p.y - rect.y * Screen.height) / PixelH * 2 - 1;
			float hh = HalfHeight(p.z), hw = hh * PixelW / PixelH;
			return transform.position + transform.rotation * new Vector3(vx * hw, vy * hh, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(l.z), hw = hh * PixelW / PixelH;
			return new Vector3((l.x / hw + 1) / 2 * PixelW + rect.x * Screen.width, (l.y / hh + 1) / 2 * PixelH + rect.y * Screen.height, l.z);
		}
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing;
		int m_PlayFrame;
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		// the clips are blank: a sound that does not loop has ended by the next frame
		public bool isPlaying { get { return m_Playing && (loop || m_PlayFrame == Host.s_Frame); } }
		public void Play() { m_Playing = true; m_PlayFrame = Host.s_Frame; }
		public void Stop() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public float time;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		int m_PlayFrame = -1;
		public AnimationClip clip;
		// the clips are blank: playing ends by the next frame
		public bool isPlaying { get { return m_PlayFrame == Host.s_Frame; } }
		/// <summary>
		/// Always returns true; Unity's Animation.Play returns false when there is no default clip
		/// to play.
		/// </summary>
		public bool Play() { m_PlayFrame = Host.s_Frame; return true; }
		public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0; }
		public AnimationState this[string name]
		{
			get
			{
				if (!m_States.TryGetValue(name, out AnimationState s))
					m_States[name] = s = new AnimationState { clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } };
				return s;
			}
		}
	}

	// its clip is played from time 0 each time its object becomes active; the clip's events (scene data: time in seconds, method name)
	// are sent once each to the object's scripts when the clip time passes them (Host.Frame ticks every Animator); an event named
	// "Method@param" belongs to the clip that SetBool(param, true) starts: its time counts from that call
	public class Animator : Behaviour
	{
		internal readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		public List<KeyValuePair<float, string>> m_Events = new List<KeyValuePair<float, string>>();
		static readonly List<Animator> s_All = new List<Animator>();
		readonly Dictionary<string, float> m_Since = new Dictionary<string, float>();
		float m_Time = -1f;
		public Animator() { s_All.Add(this); }
		public void SetBool(string name, bool value) { m_Bools[name] = value; if (value) m_Since[name] = Math.Max(m_Time, 0f); else m_Since.Remove(name); }

		internal static void Tick()
		{
			s_All.RemoveAll(a => a.m_Destroyed);
			foreach (Animator a in s_All.ToArray())
			{
				if (!a.enabled || a.m_GO == null || !a.m_GO.activeInHierarchy) { a.m_Time = -1f; a.m_Since.Clear(); continue; }
				float last = a.m_Time;
				a.m_Time = last < 0f ? 0f : last + Time.deltaTime;
				foreach (KeyValuePair<float, string> e in a.m_Events.ToArray())
				{
					string[] mp = e.Value.Split('@');
					float start = 0f;
					if (mp.Length > 1 && !a.m_Since.TryGetValue(mp[1], out start)) continue;
					if (e.Key + start > last && e.Key + start <= a.m_Time && a.m_GO.activeInHierarchy) a.SendMessage(mp[0]);
				}
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		int m_PlayFrame = -1;
		public bool loop = true;
		public float playbackSpeed = 1f;
		public Color startColor = Color.white;
		public float startLifetime = 5f;
		/// <summary>
		/// Nothing plays until Play is called, and a system that does not loop counts as playing
		/// only in that frame; in Unity a system with playOnAwake starts by itself and plays for
		/// its duration.
		/// </summary>
		public bool isPlaying { get { return m_PlayFrame >= 0 && (loop || m_PlayFrame == Host.s_Frame); } }
		public void Play() { m_PlayFrame = Host.s_Frame; }
	}

	public class Collider : Component { public bool enabled = true; }
	public class Collider2D : Behaviour { }
	public sealed class BoxCollider2D : Collider2D { }

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public TextAlignment alignment;
		public TextAnchor anchor;
		public Font font;
	}

	public sealed class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public sealed class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public TextClipping clipping;
	}

	// IMGUI draws nothing here; a text area gives back its text, or what Host.TypeText typed into it
	public static class GUI
	{
		internal static readonly Dictionary<int, string> s_Typed = new Dictionary<int, string>();
		internal static int s_Count;
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
		{
			int i = s_Count++;
			if (!s_Typed.TryGetValue(i, out string typed)) return text;
			s_Typed.Remove(i);
			return maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}
	}
}
