// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (and file://), and AssetBundle read from the stand-in's zip format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Ionic.Zip;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> m_Files = new List<Tuple<string, byte[], string, string>>();
		readonly string m_Boundary = "----UnityBoundary" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { m_Files.Add(Tuple.Create(fieldName, contents, fileName, mimeType)); }

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\"" } };
			}
		}

		public byte[] data
		{
			get
			{
				if (m_Files.Count == 0)
					return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Esc(f.Key) + "=" + Esc(f.Value)).ToArray()));
				var ms = new MemoryStream();
				Action<string> w = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
				foreach (var f in m_Fields)
					w("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
				foreach (var f in m_Files)
				{
					w("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
					ms.Write(f.Item2, 0, f.Item2.Length);
					w("\r\n");
				}
				w("--" + m_Boundary + "--\r\n");
				return ms.ToArray();
			}
		}
		static string Esc(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public sealed class WWW : YieldInstruction, IDisposable
	{
		volatile bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;
		string m_CacheFile;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Interlocked.Increment(ref Host.s_Requests);
			ThreadPool.QueueUserWorkItem(_ => Run(url, postData, headers));
		}
		uint m_Crc;
		WWW(string url, string cacheFile, uint crc)
		{
			m_CacheFile = cacheFile;
			m_Crc = crc;
			if (File.Exists(cacheFile)) url = new Uri(cacheFile).AbsoluteUri;
			Interlocked.Increment(ref Host.s_Requests);
			ThreadPool.QueueUserWorkItem(_ => Run(url, null, null));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return LoadFromCacheOrDownload(url, version, 0); }
		// a downloaded bundle whose CRC-32 (of the zip) is not the given one (0: no check) is refused and not cached, with Unity's message
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, Caching.FileFor(url, version), crc); }

		void Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else m_Bytes = Http(url, postData, headers);
				if (m_CacheFile != null && m_Error == null && !File.Exists(m_CacheFile))
				{
					uint calc = (uint)new Ionic.Crc.CRC32().GetCrc32(new MemoryStream(m_Bytes));
					if (m_Crc != 0 && calc != m_Crc) m_Error = "CRC Mismatch. Provided " + m_Crc.ToString("x8") + ", calculated " + calc.ToString("x8") + " from data. Will not load AssetBundle '" + url + "'";
					else File.WriteAllBytes(m_CacheFile, m_Bytes);
				}
			}
			catch (Exception e) { m_Error = e.Message; m_Bytes = m_Bytes ?? new byte[0]; }
			m_Done = true;
			Interlocked.Decrement(ref Host.s_Requests);
		}

		byte[] Http(string url, byte[] postData, Dictionary<string, string> headers)
		{
			string proxy = Environment.GetEnvironmentVariable("UNITY_HTTP_PROXY");
			// the proxy (the server stand-in) speaks plain HTTP: an https address is asked of it as http
			if (!string.IsNullOrEmpty(proxy) && url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) url = "http://" + url.Substring(8);
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
			req.ServicePoint.Expect100Continue = false;
			req.ServicePoint.ConnectionLimit = 16;
			req.Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy, true);
			if (headers != null)
				foreach (var h in headers)
					if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
					else if (h.Key.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = h.Value;
					else req.Headers[h.Key] = h.Value;
			if (postData != null)
			{
				req.Method = "POST";
				if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
				req.ContentLength = postData.Length;
				using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
			}
			HttpWebResponse res;
			try { res = (HttpWebResponse)req.GetResponse(); }
			catch (WebException e) when (e.Response is HttpWebResponse r)
			{
				res = r;
				m_Error = (int)r.StatusCode + " " + r.StatusDescription;
			}
			using (res)
			using (Stream s = res.GetResponseStream())
			{
				var ms = new MemoryStream();
				s.CopyTo(ms);
				return ms.ToArray();
			}
		}

		public bool isDone { get { return m_Done; } }
		internal override bool KeepWaiting { get { return !m_Done; } }
		// the results wait for the request to end, as Unity's do for local and cached data (the games read a cached bundle at once)
		WWW Done() { while (!m_Done) Thread.Sleep(1); return this; }
		public string error { get { return Done().m_Error; } }
		public byte[] bytes { get { return Done().m_Bytes; } }
		public string text { get { return Assets.Text(Done().m_Bytes); } }
		public int size { get { return Done().m_Bytes.Length; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && Done().m_Error == null) m_Bundle = AssetBundle.Open(m_Bytes);
				return m_Bundle;
			}
		}
		// the request ends on its own thread; nothing else is held
		public void Dispose() { }
	}

	// a bundle is a zip of its files; text files load as TextAsset, anything else as a blank object of its type
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		internal static AssetBundle Open(byte[] zip)
		{
			try
			{
				var b = new AssetBundle();
				using (ZipFile z = ZipFile.Read(new MemoryStream(zip)))
					foreach (ZipEntry e in z.Where(x => !x.IsDirectory))
					{
						var ms = new MemoryStream();
						e.Extract(ms);
						b.m_Files[e.FileName] = ms.ToArray();
					}
				return b;
			}
			catch (Exception e) { Debug.LogError("AssetBundle: not a bundle: " + e.Message); return null; }
		}

		/// <summary>
		/// This stub gives whichever file the dictionary lists first, unlike Unity, where mainAsset
		/// is the asset chosen when the bundle was built.
		/// </summary>
		public Object mainAsset { get { return m_Files.Count == 0 ? null : LoadAsset(m_Files.Keys.First()); } }
		public string[] GetAllAssetNames() { return m_Files.Keys.Select(k => k.ToLowerInvariant()).ToArray(); }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public Object LoadAsset(string name, Type type)
		{
			Func<string, string> noExt = p => Path.Combine(Path.GetDirectoryName(p), Path.GetFileNameWithoutExtension(p)).Replace('\\', '/');
			string key = m_Files.Keys.FirstOrDefault(k => Same(k, name) || Same(noExt(k), name))
				?? m_Files.Keys.FirstOrDefault(k => Same(Path.GetFileName(k), name) || Same(Path.GetFileNameWithoutExtension(k), name));
			// art that is not shipped: a bundle holding one kind of art (a blank placeholder file) gives a blank of that kind
			if (key == null) { Type[] kinds = m_Files.Keys.Select(Assets.TypeOf).Distinct().ToArray(); return kinds.Length == 1 && kinds[0] != typeof(TextAsset) ? Assets.Blank(type == null || type == typeof(Object) ? kinds[0] : type, name) : null; }
			if (m_Loaded.TryGetValue(key + "|" + type, out Object o) && o != null) return o;
			o = Assets.Make(key, () => m_Files[key], type);
			o.m_IsAsset = true;
			return m_Loaded[key + "|" + type] = o;
		}
		static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in m_Loaded.Values) Host.DestroyNow(o);
			m_Files.Clear();
			m_Destroyed = true;
		}
	}
}
