// Stand-in for the two games' servers (game A "VOCADOL": WebAPI/WWWApi + asset bundle server;
// game B "VOCADOL CHRONICLE": version, user, billing and bundle hosts, and its NTP servers), one process on 127.0.0.1.
//
// usage: mono GameServer.exe [httpPort=18080] [dataDir=./serverdata] [ntpPort=18123]
//   project root (for src/GameData and src/Assets/Resources/GameSettings.txt): env UNITY_PROJECT_ROOT,
//   else the first parent of the working folder or of this exe that holds src/Assets.
//
// HTTP (plain HTTP/1.1, Connection: close; origin-form and absolute-URI proxy requests alike; routed by path only):
//   game A  POST /api/<api>            form: function, data = Base64(Rijndael-256 CBC zero-padded("p1::p2::...")), file
//                                       key/IV = CipherKey/CipherIV of src/Assets/Resources/GameSettings.txt (Key=Value lines)
//           GET  /assetbundles/<version>/<revision>/<platform>/assetbundles.txt   lines "bundle \t crc \t size"
//           GET  /assetbundles/<version>/<revision>/<platform>/<bundle>           zip of the bundle's folder
//   game B  POST /ver/bhy5GHaqs.php      {"ver":..,"update":..}   (vg01ver.version.example)
//           GET/POST /ver/<ver>/<Android|iOS|WebPlayer>/AssetBundle.bytes           (bundles.example)
//           GET/POST /ver/<ver>/<platform>/<Name>.unity3d.android.unity3d          zip of the bundle's folder
//           POST /usr/aiOp.php           form uy+key(device id): registration {"uid","pass"};
//                                        form key only: e-mail registration, key = enc("ID::PASS::email::flag::device::")
//           POST /billing/purchase_log.php  key = enc("ID::shopItemID::possessions::price::device::"), logged only
//   (game B's key/IV: ChronicleCipherKey/ChronicleCipherIV of GameSettings.txt, else CipherKey/CipherIV)
// SNTP: UDP 127.0.0.1:<ntpPort>, answers a 48-byte request with the current time (game B's CSTimer).
//
// Shipped game data (written by the data authors; served as bundles, never changed by the server):
//   src/GameData/vocadol/bundles.txt          one game-A bundle name per line ("gamedata", "units/u11101", "adv/scenario", ...);
//                                             without it every top-level folder of src/GameData/vocadol is a bundle
//   src/GameData/vocadol/<bundle name>/...    the bundle's files, zipped with their paths relative to that folder
//                                             (e.g. gamedata/base/profiles.txt, gamedata/units/units.txt)
//   src/GameData/vocadol/revision.txt         optional revision number answered by version/version (else Revision= of GameSettings.txt, else 0)
//   src/GameData/chronicle/version.txt        game B's data version "a.b.c" (default 1.0.0): "ver" and the bundle list's version line
//   src/GameData/chronicle/<Name>/...         one game-B bundle per top-level folder (e.g. DataFile/...), served as
//                                             <Name>.unity3d.android.unity3d (.unity3d.iphone.unity3d, .unity3d.unity3d likewise)
// A bundle's CRC (both lists) is the CRC-32 (zip's polynomial) of the served zip bytes: decimal for game A, hex for game B.
// Zips are made with fixed entry times, so the same files give the same bytes and CRC.
//
// State in dataDir, plain TSV files: vocadol_accounts.txt (uid, pass, device, active_status 1 normal/2 code issued/3 taken over,
//   code, email), vocadol_saves/<uid>.zip, vocadol_playdata.txt (last statistics per uid), vocadol_presents.txt (written by hand:
//   pid, uid or *, item_id, item_count, title, message), vocadol_billing.txt (bid, uid, item, count, price, coins, version, time),
//   chronicle_accounts.txt (uid, pass, device, email), chronicle_purchaselog.txt. Nothing is granted here: purchases are only logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Ionic.Zip;

namespace GameServer
{
	public class Server
	{
		public static string Root, DataDir;
		static readonly object mLock = new object();
		static readonly Random mRandom = new Random();
		static TcpListener mListener;
		static UdpClient mNtp;

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
			string data = args.Length > 1 ? args[1] : "serverdata";
			int ntpPort = args.Length > 2 ? int.Parse(args[2]) : 18123;
			Start(port, data, ntpPort);
			Console.WriteLine("GameServer: http://127.0.0.1:" + port + "/  ntp udp 127.0.0.1:" + ntpPort + "  data " + DataDir + "  root " + Root);
			Thread.Sleep(Timeout.Infinite);
		}

		// starts both listeners on background threads and returns
		public static void Start(int port, string dataDir, int ntpPort)
		{
			Root = FindRoot();
			DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(DataDir);
			mListener = new TcpListener(IPAddress.Loopback, port);
			mListener.Start();
			new Thread(AcceptLoop) { IsBackground = true }.Start();
			mNtp = new UdpClient(new IPEndPoint(IPAddress.Loopback, ntpPort));
			new Thread(NtpLoop) { IsBackground = true }.Start();
		}

		public static void Stop()
		{
			try { mListener.Stop(); } catch { }
			try { mNtp.Close(); } catch { }
		}

		static string FindRoot()
		{
			string env = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
			if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return d.FullName;
			return Directory.GetCurrentDirectory();
		}

		// ---------------- HTTP ----------------
		class Request
		{
			public string Method, Path;
			public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			public Dictionary<string, string> Form = new Dictionary<string, string>();
			public byte[] File;
		}

		class Response
		{
			public int Code = 200;
			public string Type = "text/plain; charset=utf-8";
			public byte[] Body = new byte[0];
			public static Response Text(string s) { return new Response { Body = Encoding.UTF8.GetBytes(s) }; }
			public static Response Bytes(byte[] b) { return new Response { Type = "application/octet-stream", Body = b }; }
			public static Response NotFound() { return new Response { Code = 404, Body = Encoding.UTF8.GetBytes("not found") }; }
		}

		static void AcceptLoop()
		{
			while (true)
			{
				TcpClient c;
				try { c = mListener.AcceptTcpClient(); } catch { return; }
				new Thread(() => Serve(c)) { IsBackground = true }.Start();
			}
		}

		static void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					var s = client.GetStream();
					s.ReadTimeout = 30000;
					var req = new Request();
					string request = ReadLine(s);
					if (request == "") return; // a connection that only checked the port
					string[] first = request.Split(' ');
					req.Method = first[0];
					string target = first.Length > 1 ? first[1] : "/";
					string line;
					while ((line = ReadLine(s)) != "")
					{
						int i = line.IndexOf(':');
						if (i > 0) req.Headers[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
					}
					if (target.StartsWith("http://") || target.StartsWith("https://")) target = new Uri(target).PathAndQuery;
					int q = target.IndexOf('?');
					req.Path = Uri.UnescapeDataString(q >= 0 ? target.Substring(0, q) : target);
					string v;
					if (req.Headers.TryGetValue("Expect", out v) && v.ToLower().Contains("100-continue"))
						Write(s, "HTTP/1.1 100 Continue\r\n\r\n");
					byte[] body = ReadBody(s, req.Headers);
					ParseForm(req, body);
					Response res;
					try { res = Route(req); }
					catch (Exception e) { Console.WriteLine(e); res = new Response { Code = 500, Body = Encoding.UTF8.GetBytes("error") }; }
					Console.WriteLine(req.Method + " " + req.Path + " -> " + res.Code + " (" + res.Body.Length + " bytes)");
					Write(s, "HTTP/1.1 " + res.Code + (res.Code == 200 ? " OK" : " Error") + "\r\nContent-Type: " + res.Type +
						"\r\nContent-Length: " + res.Body.Length + "\r\nConnection: close\r\n\r\n");
					s.Write(res.Body, 0, res.Body.Length);
					s.Flush();
				}
				catch (Exception e) { Console.WriteLine("connection error: " + e.Message); }
			}
		}

		static string ReadLine(Stream s)
		{
			var b = new List<byte>();
			int c;
			while ((c = s.ReadByte()) >= 0 && c != '\n') b.Add((byte)c);
			return Encoding.UTF8.GetString(b.ToArray()).TrimEnd('\r');
		}

		static byte[] ReadBody(Stream s, Dictionary<string, string> headers)
		{
			string v;
			var ms = new MemoryStream();
			if (headers.TryGetValue("Content-Length", out v))
			{
				int n = int.Parse(v), got;
				var buf = new byte[n];
				for (int off = 0; off < n; off += got)
					if ((got = s.Read(buf, off, n - off)) <= 0) break;
				return buf;
			}
			if (headers.TryGetValue("Transfer-Encoding", out v) && v.ToLower().Contains("chunked"))
			{
				int n;
				while ((n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0)
				{
					var buf = new byte[n];
					int got;
					for (int off = 0; off < n; off += got)
						if ((got = s.Read(buf, off, n - off)) <= 0) break;
					ms.Write(buf, 0, n);
					ReadLine(s);
				}
				ReadLine(s);
			}
			return ms.ToArray();
		}

		static void Write(Stream s, string text)
		{
			var b = Encoding.UTF8.GetBytes(text);
			s.Write(b, 0, b.Length);
		}

		// application/x-www-form-urlencoded or multipart/form-data (WWWForm with binary data)
		static void ParseForm(Request req, byte[] body)
		{
			string type;
			req.Headers.TryGetValue("Content-Type", out type);
			type = type ?? "";
			int bi = type.IndexOf("boundary=");
			if (type.StartsWith("multipart/") && bi >= 0)
			{
				byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(bi + 9).Trim('"', ' ').Split(';')[0]);
				int pos = IndexOf(body, boundary, 0);
				while (pos >= 0)
				{
					int start = pos + boundary.Length;
					if (start + 2 <= body.Length && body[start] == '-' && body[start + 1] == '-') break;
					int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
					int next = IndexOf(body, boundary, start);
					if (headEnd < 0 || next < 0) break;
					string head = Encoding.UTF8.GetString(body, start, headEnd - start);
					int dataStart = headEnd + 4, dataEnd = next - 2; // CRLF before the boundary
					var data = new byte[Math.Max(0, dataEnd - dataStart)];
					Array.Copy(body, dataStart, data, 0, data.Length);
					string name = HeaderParam(head, "name");
					if (HeaderParam(head, "filename") != null) req.File = data;
					else if (name != null) req.Form[name] = Encoding.UTF8.GetString(data);
					pos = next;
				}
				return;
			}
			foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
			{
				if (pair.Length == 0) continue;
				int i = pair.IndexOf('=');
				string k = i >= 0 ? pair.Substring(0, i) : pair, val = i >= 0 ? pair.Substring(i + 1) : "";
				req.Form[UrlDecode(k)] = UrlDecode(val);
			}
		}

		static string UrlDecode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		static string HeaderParam(string head, string name)
		{
			int i = head.IndexOf(" " + name + "=\"");
			if (i < 0) i = head.IndexOf(";" + name + "=\"");
			if (i < 0) return null;
			i += name.Length + 3;
			return head.Substring(i, head.IndexOf('"', i) - i);
		}

		static int IndexOf(byte[] a, byte[] p, int from)
		{
			for (int i = from; i <= a.Length - p.Length; i++)
			{
				int j = 0;
				while (j < p.Length && a[i + j] == p[j]) j++;
				if (j == p.Length) return i;
			}
			return -1;
		}

		static Response Route(Request req)
		{
			string p = req.Path;
			string[] seg = p.Trim('/').Split('/');
			if (p.StartsWith("/api/")) return GameA(seg[1], req);
			if (p.StartsWith("/assetbundles/") && seg.Length >= 5)
				return VocadolBundle(string.Join("/", seg, 4, seg.Length - 4));
			if (p == "/ver/bhy5GHaqs.php")
				return Response.Text("{\"ver\":\"" + ChronicleVersion() + "\",\"update\":\"http://app.example/\"}");
			if (p.StartsWith("/ver/") && seg.Length == 4) return ChronicleBundle(seg[2], seg[3]);
			if (p == "/usr/aiOp.php") return req.Form.ContainsKey("uy") ? ChronicleRegist(req) : ChronicleEmail(req);
			if (p == "/billing/purchase_log.php") return ChroniclePurchaseLog(req);
			return Response.NotFound();
		}

		// ---------------- settings and cipher ----------------
		static Dictionary<string, string> Settings()
		{
			var d = new Dictionary<string, string>();
			string f = Path.Combine(Root, "src", "Assets", "Resources", "GameSettings.txt");
			if (File.Exists(f))
				foreach (string line in File.ReadAllLines(f))
				{
					int i = line.IndexOf('=');
					if (i > 0 && !line.StartsWith("#") && !line.StartsWith("//")) d[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
				}
			return d;
		}

		static string Setting(string key, string def)
		{
			string v;
			return Settings().TryGetValue(key, out v) && v != "" ? v : def;
		}

		static RijndaelManaged Cipher(bool chronicle)
		{
			string key = Setting("CipherKey", ""), iv = Setting("CipherIV", "");
			if (chronicle) { key = Setting("ChronicleCipherKey", key); iv = Setting("ChronicleCipherIV", iv); }
			return new RijndaelManaged { Padding = PaddingMode.Zeros, Mode = CipherMode.CBC, KeySize = 256, BlockSize = 256,
				Key = Encoding.UTF8.GetBytes(key), IV = Encoding.UTF8.GetBytes(iv) };
		}

		// Base64(Rijndael-256) -> the "::"-separated parameters
		static string[] Decrypt(string data, bool chronicle)
		{
			byte[] enc = Convert.FromBase64String(data.Replace(' ', '+'));
			using (var r = Cipher(chronicle))
			using (var d = r.CreateDecryptor())
			{
				byte[] plain = d.TransformFinalBlock(enc, 0, enc.Length);
				return Encoding.UTF8.GetString(plain).TrimEnd('\0').Split(new[] { "::" }, StringSplitOptions.None);
			}
		}

		public static string Encrypt(string text, bool chronicle)
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			using (var r = Cipher(chronicle))
			using (var e = r.CreateEncryptor())
				return Convert.ToBase64String(e.TransformFinalBlock(b, 0, b.Length));
		}

		// ---------------- state files ----------------
		static List<string[]> ReadTable(string name)
		{
			string f = Path.Combine(DataDir, name);
			if (!File.Exists(f)) return new List<string[]>();
			return File.ReadAllLines(f).Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
		}

		static void WriteTable(string name, List<string[]> rows)
		{
			File.WriteAllLines(Path.Combine(DataDir, name), rows.Select(r => string.Join("\t", r)).ToArray());
		}

		static void AppendRow(string name, params string[] row)
		{
			File.AppendAllText(Path.Combine(DataDir, name), string.Join("\t", row.Select(Clean)) + "\n");
		}

		static string Clean(string s) { return (s ?? "").Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' '); }

		static string NewPassword(int n, string chars)
		{
			lock (mRandom) return new string(Enumerable.Range(0, n).Select(i => chars[mRandom.Next(chars.Length)]).ToArray());
		}

		static string NextId(List<string[]> rows, int first)
		{
			int max = first - 1;
			foreach (var r in rows) { int v; if (int.TryParse(r[0], out v) && v > max) max = v; }
			return (max + 1).ToString();
		}

		// ---------------- game A: WebAPI ----------------
		// account row: 0 uid, 1 pass, 2 device, 3 active_status, 4 code, 5 email
		const string A_ACCOUNTS = "vocadol_accounts.txt";

		// flat answer read by WWWApi.RecieveData: {"k":"v",...}; values must hold no ',' '"' '{' '}'
		static Response Answer(int status, string mes, params string[] kv)
		{
			var sb = new StringBuilder("{\"status\":" + status + ",\"mes\":\"" + mes + "\",\"maintenance\":0");
			for (int i = 0; i + 1 < kv.Length; i += 2)
				sb.Append(",\"" + kv[i] + "\":\"" + kv[i + 1].Replace(",", "、").Replace("\"", "”").Replace("{", "(").Replace("}", ")") + "\"");
			return Response.Text(sb.Append("}").ToString());
		}

		static Response GameA(string api, Request req)
		{
			string function, data;
			req.Form.TryGetValue("function", out function);
			req.Form.TryGetValue("data", out data);
			string[] p;
			try { p = string.IsNullOrEmpty(data) ? new string[0] : Decrypt(data, false); }
			catch (Exception e) { Console.WriteLine("decrypt failed: " + e.Message); return Answer(1, "bad data"); }
			Func<int, string> P = i => i < p.Length ? p[i] : "";
			lock (mLock)
			{
				var accounts = ReadTable(A_ACCOUNTS);
				string[] acc = accounts.FirstOrDefault(r => r[0] == P(0) && r.Length > 1 && r[1] == P(1));
				switch (api + "/" + function)
				{
					case "version/version":
						return Answer(0, "ok", "version", P(0), "revision", RevisionA(), "update", "false");
					case "user/regist":
					{
						string uid = NextId(accounts, 100001), pass = NewPassword(16, "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789");
						accounts.Add(new[] { uid, pass, Clean(P(1)), "1", "", "" });
						WriteTable(A_ACCOUNTS, accounts);
						return Answer(0, "ok", "uid", uid, "pass", pass);
					}
					case "present/check":
						if (acc == null) return Answer(1, "auth error");
						return PresentCheck(acc[0], P(2));
				}
				if (function == "load" && api == "playdata")
				{
					// hash = takeover code: only a code issued by playdata/save (translation 1) and not cancelled
					string[] owner = accounts.FirstOrDefault(r => r.Length > 4 && r[3] == "2" && r[4] != "" && r[4] == P(0).Trim());
					string zip = owner == null ? null : Path.Combine(DataDir, "vocadol_saves", owner[0] + ".zip");
					if (zip == null || !File.Exists(zip)) return Answer(1, "code error");
					return Response.Bytes(File.ReadAllBytes(zip));
				}
				if (acc == null) return Answer(1, "auth error");
				switch (api + "/" + function)
				{
					case "user/get_active_status":
						return Answer(0, "ok", "active_status", acc[3], "hash", acc[3] == "2" ? acc[4] : "");
					case "user/email":
						acc[5] = Clean(P(2));
						WriteTable(A_ACCOUNTS, accounts);
						return Answer(0, "ok", "preregist", "0");
					case "user/cancel_change_terminal":
						if (acc[3] == "2") { acc[3] = "1"; acc[4] = ""; WriteTable(A_ACCOUNTS, accounts); }
						return Answer(0, "ok");
					case "user/complete_change_terminal":
						if (acc[3] != "2") return Answer(1, "not in change");
						acc[3] = "3"; acc[4] = "";
						WriteTable(A_ACCOUNTS, accounts);
						return Answer(0, "ok");
					case "playdata/update":
					{
						var rows = ReadTable("vocadol_playdata.txt").Where(r => r[0] != acc[0]).ToList();
						rows.Add(new[] { acc[0], DateTime.Now.ToString("s") }.Concat(p.Skip(2).Select(Clean)).ToArray());
						WriteTable("vocadol_playdata.txt", rows);
						return Answer(0, "ok");
					}
					case "playdata/save":
					{
						if (acc[3] == "3") return Answer(1, "changed terminal");
						if (req.File == null || req.File.Length == 0) return Answer(1, "no file");
						Directory.CreateDirectory(Path.Combine(DataDir, "vocadol_saves"));
						File.WriteAllBytes(Path.Combine(DataDir, "vocadol_saves", acc[0] + ".zip"), req.File);
						if (P(2) == "1")
						{
							string code;
							do code = NewPassword(10, "0123456789"); while (accounts.Any(r => r.Length > 4 && r[4] == code));
							acc[3] = "2"; acc[4] = code;
							WriteTable(A_ACCOUNTS, accounts);
						}
						return Answer(0, "ok", "hash", acc[3] == "2" ? acc[4] : "");
					}
					case "billing/paid":
					{
						// a receipt log only: the client grants what the store answered as paid
						string bid = NextId(ReadTable("vocadol_billing.txt"), 1);
						AppendRow("vocadol_billing.txt", bid, acc[0], P(2), P(3), P(4), P(5), P(6), DateTime.Now.ToString("s"));
						return Answer(0, "ok", "bid", bid);
					}
				}
			}
			return Answer(1, "unknown function " + api + "/" + function);
		}

		static string RevisionA()
		{
			string f = Path.Combine(Root, "src", "GameData", "vocadol", "revision.txt");
			return File.Exists(f) ? File.ReadAllText(f).Trim() : Setting("Revision", "0");
		}

		// presents for this uid (or "*") not yet received: "pid|item_id|item_count|title|message;..."
		static Response PresentCheck(string uid, string got)
		{
			var have = new HashSet<string>(got.Split(',').Select(s => s.Trim()));
			var list = ReadTable("vocadol_presents.txt")
				.Where(r => r.Length >= 6 && (r[1] == uid || r[1] == "*") && !have.Contains(r[0]))
				.Select(r => string.Join("|", r.Take(1).Concat(r.Skip(2).Take(4)).Select(s => s.Replace("|", "｜").Replace(";", "；"))));
			return Answer(0, "ok", "presents", string.Join(";", list));
		}

		// ---------------- bundles ----------------
		static string GameData(string game) { return Path.Combine(Root, "src", "GameData", game); }

		static readonly Dictionary<string, Tuple<DateTime, byte[]>> mZips = new Dictionary<string, Tuple<DateTime, byte[]>>();

		// newest write time of the folder's files
		static DateTime Stamp(string dir)
		{
			var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			return files.Length == 0 ? Directory.GetLastWriteTime(dir) : files.Max(f => File.GetLastWriteTime(f));
		}

		// the folder as a zip (entries = paths relative to the folder, fixed times), cached until a file changes
		static byte[] Zip(string dir)
		{
			DateTime stamp = Stamp(dir);
			lock (mZips)
			{
				Tuple<DateTime, byte[]> z;
				if (mZips.TryGetValue(dir, out z) && z.Item1 == stamp) return z.Item2;
				using (var zip = new ZipFile(Encoding.UTF8))
				using (var ms = new MemoryStream())
				{
					zip.EmitTimesInWindowsFormatWhenSaving = false;
					zip.EmitTimesInUnixFormatWhenSaving = false;
					foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
					{
						var e = zip.AddEntry(f.Substring(dir.Length + 1).Replace('\\', '/'), File.ReadAllBytes(f));
						e.LastModified = new DateTime(2015, 1, 1);
					}
					zip.Save(ms);
					mZips[dir] = Tuple.Create(stamp, ms.ToArray());
					return mZips[dir].Item2;
				}
			}
		}

		static uint Crc(byte[] b) { return (uint)new Ionic.Crc.CRC32().GetCrc32(new MemoryStream(b)); }

		static List<string> VocadolBundles()
		{
			string root = GameData("vocadol"), list = Path.Combine(root, "bundles.txt");
			if (File.Exists(list))
				return File.ReadAllLines(list).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
			return Directory.Exists(root) ? Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToList() : new List<string>();
		}

		static Response VocadolBundle(string name)
		{
			var bundles = VocadolBundles();
			if (name == "assetbundles.txt")
			{
				var sb = new StringBuilder();
				foreach (string b in bundles)
				{
					string dir = Path.Combine(GameData("vocadol"), b);
					if (!Directory.Exists(dir)) continue;
					byte[] z = Zip(dir);
					sb.Append(b + "\t" + Crc(z) + "\t" + z.Length + "\n");
				}
				return Response.Text(sb.ToString());
			}
			if (!bundles.Contains(name) || !Directory.Exists(Path.Combine(GameData("vocadol"), name))) return Response.NotFound();
			return Response.Bytes(Zip(Path.Combine(GameData("vocadol"), name)));
		}

		static string ChronicleVersion()
		{
			string f = Path.Combine(GameData("chronicle"), "version.txt");
			return File.Exists(f) ? File.ReadAllText(f).Trim() : "1.0.0";
		}

		static readonly Dictionary<string, string> mSuffix = new Dictionary<string, string>
			{ { "Android", ".unity3d.android.unity3d" }, { "iOS", ".unity3d.iphone.unity3d" }, { "WebPlayer", ".unity3d.unity3d" } };

		static Response ChronicleBundle(string platform, string name)
		{
			string root = GameData("chronicle"), suffix;
			if (!mSuffix.TryGetValue(platform, out suffix)) return Response.NotFound();
			if (name == "AssetBundle.bytes")
			{
				var sb = new StringBuilder("// AssetBundle.bytes\n// ファイル名\tタイムスタンプ\tCRC\n" + ChronicleVersion() + "\n");
				if (Directory.Exists(root))
					foreach (string dir in Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal))
						sb.Append(Path.GetFileName(dir) + suffix + "\t" + Stamp(dir).ToString("s") + "\t" + Crc(Zip(dir)).ToString("x8") + "\n");
				return Response.Text(sb.ToString());
			}
			if (!name.EndsWith(suffix)) return Response.NotFound();
			string bundle = Path.Combine(root, name.Substring(0, name.Length - suffix.Length));
			return Directory.Exists(bundle) && name.IndexOf('/') < 0 ? Response.Bytes(Zip(bundle)) : Response.NotFound();
		}

		// ---------------- game B: user, e-mail, purchase log ----------------
		// account row: 0 uid, 1 pass, 2 device, 3 email
		const string B_ACCOUNTS = "chronicle_accounts.txt";

		static string Json(params object[] kv)
		{
			var parts = new List<string>();
			for (int i = 0; i + 1 < kv.Length; i += 2)
				parts.Add("\"" + kv[i] + "\":" + (kv[i + 1] is string ? "\"" + ((string)kv[i + 1]).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"" : kv[i + 1].ToString()));
			return "{" + string.Join(",", parts) + "}";
		}

		static Response ChronicleRegist(Request req)
		{
			lock (mLock)
			{
				var accounts = ReadTable(B_ACCOUNTS);
				string uid = NextId(accounts, 200001), pass = NewPassword(10, "0123456789ABCDEFGHJKLMNPQRSTUVWXYZ");
				accounts.Add(new[] { uid, pass, Clean(req.Form["key"]), "" });
				WriteTable(B_ACCOUNTS, accounts);
				return Response.Text(Json("status", 0, "uid", uid, "pass", pass));
			}
		}

		// key = enc("ID::PASS::email::flag::device::"): flag 0 asks (1 = confirm; 2 = the address is another account's),
		// flag 1 registers (12 = the account's first address, the client gives its one gift; 11 = address changed)
		static Response ChronicleEmail(Request req)
		{
			string[] p;
			try { p = Decrypt(Uri.UnescapeDataString(req.Form["key"]), true); }
			catch (Exception e) { Console.WriteLine("decrypt failed: " + e.Message); return Response.Text(Json("status", 0, "mes", "data err")); }
			if (p.Length < 4) return Response.Text(Json("status", 0, "mes", "data err"));
			string email = p[2].Trim();
			lock (mLock)
			{
				var accounts = ReadTable(B_ACCOUNTS);
				string[] acc = accounts.FirstOrDefault(r => r[0] == p[0] && r[1] == p[1]);
				if (acc == null) return Response.Text(Json("status", 0, "mes", "user err"));
				int at = email.IndexOf('@');
				if (at <= 0 || email.IndexOf('.', at) < 0 || email.Contains(" ") || email.Contains("\t"))
					return Response.Text(Json("status", 0, "mes", "email err"));
				bool other = accounts.Any(r => r != acc && r.Length > 3 && r[3] == email);
				if (p[3] != "1") return Response.Text(Json("status", other ? 2 : 1, "mes", "ok"));
				if (other) return Response.Text(Json("status", 0, "mes", "email err"));
				int status = acc[3] == "" ? 12 : 11;
				acc[3] = email;
				WriteTable(B_ACCOUNTS, accounts);
				return Response.Text(Json("status", status, "mes", "ok"));
			}
		}

		static Response ChroniclePurchaseLog(Request req)
		{
			string[] p;
			try { p = Decrypt(Uri.UnescapeDataString(req.Form["key"]), true); }
			catch (Exception e) { Console.WriteLine("decrypt failed: " + e.Message); return Response.Text(Json("status", 0, "mes", "data err")); }
			lock (mLock) AppendRow("chronicle_purchaselog.txt", new[] { DateTime.Now.ToString("s") }.Concat(p.Take(5)).ToArray());
			return Response.Text(Json("status", 1, "mes", "ok"));
		}

		// ---------------- SNTP ----------------
		static void NtpLoop()
		{
			while (true)
			{
				var from = new IPEndPoint(IPAddress.Any, 0);
				byte[] q;
				try { q = mNtp.Receive(ref from); } catch (ObjectDisposedException) { return; } catch { continue; }
				if (q.Length < 48) continue;
				var a = new byte[48];
				a[0] = 0x24; a[1] = 1; a[2] = q[2]; a[3] = 0xEC; // LI 0, version 4, server; stratum 1
				Encoding.ASCII.GetBytes("LOCL").CopyTo(a, 12);
				byte[] now = NtpTime(DateTime.UtcNow);
				now.CopyTo(a, 16);                 // reference
				Array.Copy(q, 40, a, 24, 8);       // originate = client's transmit
				now.CopyTo(a, 32);                 // receive
				now.CopyTo(a, 40);                 // transmit
				try { mNtp.Send(a, a.Length, from); } catch { }
			}
		}

		static byte[] NtpTime(DateTime utc)
		{
			double t = (utc - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			ulong sec = (ulong)Math.Floor(t), frac = (ulong)((t - sec) * 4294967296.0);
			ulong v = (sec << 32) | frac;
			var b = new byte[8];
			for (int i = 0; i < 8; i++) b[i] = (byte)(v >> (56 - 8 * i));
			return b;
		}
	}
}
