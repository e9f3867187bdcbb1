// Stand-in for the Unity engine: Application, Resources, storage (PlayerPrefs, Caching, SystemInfo), Debug, Screen, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		// one setting: UNITY_DATA_PATH (default ./userdata) holds persistent/, cache/, prefs, the device id and the bundle cache
		internal static string DataPath(string sub)
		{
			string root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
			string p = sub == null ? Path.GetFullPath(root) : Path.Combine(Path.GetFullPath(root), sub);
			Directory.CreateDirectory(p);
			return p;
		}
		public static string persistentDataPath { get { return DataPath("persistent"); } }
		public static string temporaryCachePath { get { return DataPath("cache"); } }
		/// <summary>
		/// Always Android and "1.0.0" here, whatever the real platform or build is.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get { return "1.0.0"; } }
		public static int targetFrameRate = -1;

		// both games have one scene (index 0): loading it restarts the game
		public static void LoadLevel(int index) { Host.LoadLevel0(); }
		/// <summary>
		/// Instead of loading a scene, this makes a GameObject named levelName, adds the
		/// MonoBehaviour class of that same name, and returns at once.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(levelName, false)).FirstOrDefault(x => x != null && typeof(MonoBehaviour).IsAssignableFrom(x));
			GameObject g = new GameObject { name = levelName };
			if (t != null) g.AddComponent(t);
			else Debug.LogError("Scene '" + levelName + "' has no class of that name");
			Host.OnLoadLevel?.Invoke(g);
			return new AsyncOperation();
		}
		/// <summary>
		/// Only prints the URL.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { Host.Quit(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Assets.Text(m_Bytes); } }
		public override string ToString() { return text; }
	}

	// what Resources and AssetBundle make from a file: text as TextAsset, anything else a blank object of the asked type
	static class Assets
	{
		internal static string Text(byte[] b) { return b == null ? "" : Encoding.UTF8.GetString(b).TrimStart('\uFEFF'); }

		internal static Type TypeOf(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".gif": case ".bmp": return typeof(Texture2D);
				case ".mat": return typeof(Material);
				case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff": return typeof(AudioClip);
				case ".ttf": case ".otf": case ".fontsettings": return typeof(Font);
				case ".shader": return typeof(Shader);
				case ".anim": return typeof(AnimationClip);
				case ".prefab": return typeof(GameObject);
				default: return typeof(TextAsset);
			}
		}

		internal static Object Make(string file, Func<byte[]> read, Type asked)
		{
			Type t = TypeOf(file);
			string name = Path.GetFileNameWithoutExtension(file);
			// When the asked type cannot hold the file's type, a blank of the asked type is
			// returned, where Unity would give null.
			if (asked != null && asked != typeof(Object) && !asked.IsAssignableFrom(t)) return Blank(asked, name);
			if (t == typeof(TextAsset)) return new TextAsset(read()) { name = name };
			if (t == typeof(Texture2D)) { Texture2D tex = (Texture2D)Blank(t, name); tex.LoadImage(read()); return tex; }
			return Blank(t, name);
		}

		internal static Object Blank(Type t, string name)
		{
			if (t == typeof(GameObject)) { GameObject g = new GameObject(name, true); if (Host.OnBlankPrefab != null) Host.OnBlankPrefab(g); return g; }
			if (typeof(Component).IsAssignableFrom(t)) return Host.AddComponent(new GameObject(name, true), t, false);
			if (t == typeof(Texture2D)) return new Texture2D(64, 64) { name = name };
			if (t == typeof(Material)) return new Material((Shader)null) { name = name };
			if (t == typeof(TextAsset)) return new TextAsset(new byte[0]) { name = name };
			Object o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}
	}

	public static class Resources
	{
		internal static List<string> s_Dirs;
		// Unity merges every folder named Resources; .cs and .meta files there are not assets
		static IEnumerable<string> Files(string folder, SearchOption depth)
		{
			if (s_Dirs == null)
			{
				string src = Path.Combine(Host.ProjectRoot, "src");
				s_Dirs = Directory.Exists(src) ? Directory.GetDirectories(src, "Resources", SearchOption.AllDirectories).ToList() : new List<string>();
			}
			foreach (string dir in s_Dirs)
			{
				string d = Path.Combine(dir, folder);
				if (!Directory.Exists(d)) continue;
				foreach (string f in Directory.GetFiles(d, "*", depth))
					if (!f.EndsWith(".cs") && !f.EndsWith(".meta")) yield return f;
			}
		}

		internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		// as in Unity, one path gives the same asset each time
		static Object Find(string path, Type type)
		{
			string key = path.ToLowerInvariant() + "|" + type;
			if (s_Loaded.TryGetValue(key, out Object o) && o != null) return o;
			o = Read(path, type == null || type == typeof(Object) ? null : type);
			if (o != null) { o.m_IsAsset = true; s_Loaded[key] = o; }
			return o;
		}
		static Object Read(string path, Type type)
		{
			string last = Path.GetFileName(path);
			var files = Files(Path.GetDirectoryName(path) ?? "", SearchOption.TopDirectoryOnly).ToList();
			// A match by name without extension comes first, then a match by full file name, so a
			// path that includes the extension also loads, which Unity does not allow.
			string file = files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase)
					&& (type == null || type == typeof(Object) || type.IsAssignableFrom(Assets.TypeOf(f))))
				?? files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), last, StringComparison.OrdinalIgnoreCase));
			if (file != null) return Assets.Make(file, () => File.ReadAllBytes(file), type);
			// a missing text file is missing (null); other missing assets (art, sound, prefabs) are blank placeholders
			if (Path.HasExtension(last) && Assets.TypeOf(last) == typeof(TextAsset)) return null;
			// Unity returns null for any missing path.
			return Assets.Blank(type == null || type == typeof(Object) ? typeof(GameObject) : type, last);
		}

		public static Object Load(string path) { return Find(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return Find(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return Find(path, typeof(T)) as T; }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Files(path, SearchOption.AllDirectories).Where(f => typeof(T).IsAssignableFrom(Assets.TypeOf(f)))
				.Select(f => (T)Assets.Make(f, () => File.ReadAllBytes(f), typeof(T))).ToArray();
		}
		// the stand-in's assets hold no engine memory: nothing to free
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Values;
		static string FilePath { get { return Path.Combine(Application.DataPath(null), "playerprefs.txt"); } }
		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unesc(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
				else sb.Append(s[i]);
			return sb.ToString();
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length == 3) s_Values[Unesc(p[0])] = Unesc(p[2]);
					}
				return s_Values;
			}
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
		/// <summary>
		/// Every SetString rewrites the whole file at once; Unity writes to disk on Save or on
		/// quit. Only strings are kept, one tab-separated line per key.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, s_Values.Select(kv => Esc(kv.Key) + "\tstring\t" + Esc(kv.Value)).ToArray());
		}
	}

	public static class Caching
	{
		internal static string Dir { get { return Application.DataPath("bundles"); } }
		internal static string FileFor(string url, int version)
		{
			// The query is dropped and other characters become "_": "a/b.unity3d?x" with version 2
			// gives "a_b.unity3d@2".
			string key = url.Split('?')[0];
			var sb = new StringBuilder();
			foreach (char c in key) sb.Append(char.IsLetterOrDigit(c) || c == '.' || c == '-' ? c : '_');
			return Path.Combine(Dir, sb + "@" + version);
		}
		public static bool ready { get { return true; } }
		public static bool CleanCache()
		{
			foreach (string f in Directory.GetFiles(Dir)) File.Delete(f);
			return true;
		}
		public static bool IsVersionCached(string url, int version) { return File.Exists(FileFor(url, version)); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string f = Path.Combine(Application.DataPath(null), "device_id.txt");
				// A random id kept in a file, stable only for the same data folder, where Unity
				// reports a device-based id.
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Setting UNITY_LOG to "0" silences Log only; errors and exceptions always print to
		/// stderr.
		/// </summary>
		static bool Quiet { get { return Environment.GetEnvironmentVariable("UNITY_LOG") == "0"; } }
		public static void Log(object message) { if (!Quiet) Console.Error.WriteLine("[Log] " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }
		internal static void LogException(Exception e) { Host.Exceptions.Add(e.GetType().Name + ": " + e.Message); Console.Error.WriteLine("[Exception] " + e); }
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static int sleepTimeout;
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { Screen.width = width; Screen.height = height; }
	}

	public sealed class SleepTimeout { public const int NeverSleep = -1; }

	public static class QualitySettings { public static int vSyncCount; }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.MousePosition; } }
		/// <summary>
		/// This gives one touch at the mouse position while Host.MouseButton is set, and none
		/// otherwise.
		/// </summary>
		public static Touch[] touches { get { return Host.MouseButton ? new[] { new Touch { position = Host.MousePosition } } : new Touch[0]; } }
	}
}
