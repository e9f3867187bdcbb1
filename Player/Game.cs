// The start (Player): does the host's part that Unity's first scene did for the two games, then runs frames and typed commands.
//   mono Player.exe vocadol      game A: builds the first scene's singletons, scenes, dialogs and shared windows (the home's windows come
//                                with the HomeScene level, under it); App starts DownloadingScene
//   mono Player.exe chronicle    game B: builds the objects CSGameObject / CSGeneralEffects find; CSVocadol.Start boots
// Commands (standard input, one a line; Game.Run(command) returns the same text for tests):
//   frames N | seconds S          run N frames / S seconds of game time
//   until TEXT [realSeconds]      run frames until the screen shows TEXT (default limit 60 s of real time)
//   tap Class.Method [args]       game A: call that public handler (what a button's onClick calls) on the active component
//                                 (Class[N].Method: on the N-th active one of that class, 0 first; Class.Button: a UIButton
//                                 field or property of it is clicked, its onClick run)
//   tap ID                        game B: mouse down/over/up on the object whose GameObjectInfo has that id
//   type [Class.m_Field] TEXT     game A: set the UIInput's value (onChange) and submit it (onSubmit); default: the first active one;
//                                 a UILabel field (one that a picker fills) gets the text; a UIPopupList field: that entry picked
//   type [N] TEXT                 game B: the N-th GUI.TextArea of the next OnGUI pass returns TEXT (default 0)
//   print                         active scenes, screens and windows with their visible label / text mesh texts
//   quit
// Settings: CHRONICLE_NTP (host:port of CSTimer's NTP server, default 127.0.0.1:18123); UNITY_HTTP_PROXY (default for chronicle
// http://127.0.0.1:18080, the server stand-in); UNITY_DATA_PATH, UNITY_PROJECT_ROOT as the engine stand-in reads them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static class Game
	{
		public static string Name;
		static bool s_Booted;
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		// the games' assembly, loaded by name so that the Player builds whatever state src/ is in
		static Assembly s_Game;
		static Assembly GameAssembly { get { return s_Game ?? (s_Game = Assembly.Load("Assembly-CSharp")); } }

		public static Type FindType(string name)
		{
			foreach (Assembly a in new[] { GameAssembly, typeof(GameObject).Assembly, typeof(UILabel).Assembly })
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// ---------------- boot ----------------
		public static void Boot(string game)
		{
			if (game != "vocadol" && game != "chronicle") throw new ArgumentException("game must be vocadol or chronicle: " + game);
			Name = game;
			Host.Reset();
			Host.OnLoadLevel0 = BuildScene;
			SceneData.Install(game);
			// a second boot in one process (the tests): the statics that hold the last run's screen, bundle versions and tables start afresh,
			// as in a new process (those that find scene objects are set again after the scene is built: below)
			if (s_Booted)
				foreach (string n in new[] { "CSTransit", "CachingLoad", "CSBaseParam" })
					FindType(n)?.TypeInitializer?.Invoke(null, null);
			if (game == "chronicle" && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_HTTP_PROXY")))
				Environment.SetEnvironmentVariable("UNITY_HTTP_PROXY", "http://127.0.0.1:18080");
			BuildScene();
			s_Booted = true;
		}

		static void BuildScene()
		{
			if (Name == "vocadol") BuildVocadol(); else BuildChronicle();
		}

		static GameObject NewObject(string name, Transform parent, bool active, params string[] components)
		{
			var go = new GameObject { name = name };
			if (parent != null) go.transform.parent = parent;
			go.SetActive(active);
			foreach (string c in components)
			{
				Type t = FindType(c);
				if (t == null) Console.Error.WriteLine("[Player] no class " + c + " for " + name);
				else go.AddComponent(t);
			}
			return go;
		}

		// game A's scene 0: the singletons first, App last (its Start shows DownloadingScene)
		static readonly string[] VocadolFirst = { "VOCADOL.GameSettings", "SceneManager", "WebAPI", "NetworkProcessor", "AssetBundlesManager",
			"SoundManager", "Fade", "OpLockPanel", "LoadingScene", "DownloadingScene", "MessageBoxWindow", "HomeDialogWindow", "LoadingWindow" };
		// with the dialogs, the windows that the other scenes find (title, story, search, battle); the rest of the windows and the header sat in
		// the HomeScene level (Application.LoadLevelAdditiveAsync("HomeScene")), under HomeScene: a scene change disables them, a release ends them
		static readonly string[] VocadolShared = { "AppLockWindow", "ChangeTerminalCodeWindow", "DataTakeoverWindow", "ImageViewWindow", "TutorialWindow",
			"SearchMenuWindow", "SEARecoveryMenuWindow", "SearchItemGetPerformanceWindow", "EventStoryWindow", "BattleMenuWindow", "BattleContinueWindow" };

		static void BuildVocadol()
		{
			foreach (string n in VocadolFirst.Concat(VocadolShared))
				if (n != "OpLockPanel" || IsBehaviour(FindType(n))) NewObject(n, null, true, n);
			Host.OnLoadLevel = level =>
			{
				if (level.name != "HomeScene") return;
				NewObject("MainHeaderPanel", level.transform, true, "MainHeaderPanel");
				// the windows that the home pages hold: every concrete Window (SubWindow too) not made above
				Type window = FindType("Window");
				if (window != null)
					foreach (Type t in GameAssembly.GetTypes().Where(t => window.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
						.OrderBy(t => t.FullName, StringComparer.Ordinal))
						if (!VocadolFirst.Contains(t.FullName) && !VocadolShared.Contains(t.FullName)) NewObject(t.Name, level.transform, true, t.FullName);
			};
			NewObject("App", null, true, "App");
		}

		static bool IsBehaviour(Type t) { return t != null && typeof(MonoBehaviour).IsAssignableFrom(t); }

		// game B's scene: "path:Component,Component"; the effects under GeneralEffectGameObject start hidden
		static readonly string[] ChronicleScene = {
			"Main Camera:Camera,CSCommunication,CachingLoad,CSVocadol", "Frame Camera:Camera", "DD Camera:Camera",
			"BackgroundQuad", "BackgroundQuad/Quad:SpriteRenderer", "Soomla", "Soomla/Store:CSStore",
			"GeneralEffectGameObject", "~PaperEffect", "~GetUnit", "~GetUnit/Card:ParticleSystem", "~GetUnit/Detail:CSGetUnitDetailModalScreenAnimation",
			"~GetItem", "~GetItem/Particle:ParticleSystem", "~ADVDetail", "~ADVDetail/Detail:CSADVDetailModalScreen", "~ADVDetail/Detail/Body",
			"~Clock", "~Clock/Clock:CSClockScreenAnimation", "~Clock/Clock/Body:MeshFilter,MeshRenderer", "~strengthen4", "~strengthen4/strengthen4Camera:Camera",
			"~strengthen4/strengthen4_update", "~strengthen4/strengthen4_update/b_ok2", "~strengthen4/strengthen4_update/b_ok2/b_ok2_Res",
			"~strengthen4/strengthen4_update/card", "~strengthen4/strengthen4_update/card/main_card:SpriteRenderer", "~strengthen4/strengthen4_update/card/card1:SpriteRenderer", "~strengthen4/strengthen4_update/card/card1/Light", "~strengthen4/strengthen4_update/card/card2:SpriteRenderer", "~strengthen4/strengthen4_update/card/card2/Light", "~strengthen4/strengthen4_update/card/card3:SpriteRenderer", "~strengthen4/strengthen4_update/card/card3/Light", "~strengthen4/strengthen4_update/card/card4:SpriteRenderer", "~strengthen4/strengthen4_update/card/card4/Light",
			"~composition", "~composition/compositionCamera:Camera", "~composition/composition_update",
			"~composition/composition_update/ParentObject", "~composition/composition_update/ParentObject/coin_fire:SpriteRenderer", "~composition/composition_update/ParentObject/coin_fire/Light:SpriteRenderer", "~composition/composition_update/ParentObject/coin_wind:SpriteRenderer", "~composition/composition_update/ParentObject/coin_wind/Light:SpriteRenderer", "~composition/composition_update/ParentObject/coin_soil:SpriteRenderer", "~composition/composition_update/ParentObject/coin_soil/Light:SpriteRenderer", "~composition/composition_update/ParentObject/coin_water:SpriteRenderer", "~composition/composition_update/ParentObject/coin_water/Light:SpriteRenderer", "~composition/composition_update/ParentObject/coin_light:SpriteRenderer", "~composition/composition_update/ParentObject/coin_light/Light:SpriteRenderer", "~composition/composition_update/ParentObject/coin_dark:SpriteRenderer", "~composition/composition_update/ParentObject/coin_dark/Light:SpriteRenderer",
			"~evolution", "~evolution/evolutionCamera:Camera", "~evolution/evolution_update", "~evolution/evolution_update/card", "~evolution/evolution_update/card/result:SpriteRenderer",
			"~evolution/evolution_update/card/card1:SpriteRenderer", "~evolution/evolution_update/card/card1/Light", "~evolution/evolution_update/card/card2:SpriteRenderer", "~evolution/evolution_update/card/card2/Light",
			"~Transit", "~Transit/TransitCamera:Camera", "~Transit/Animation:CSTransitAnimation" };

		static void BuildChronicle()
		{
			// CSTimer asks the NTP server named by CHRONICLE_NTP
			string ntp = Environment.GetEnvironmentVariable("CHRONICLE_NTP");
			if (string.IsNullOrEmpty(ntp)) ntp = "127.0.0.1:18123";
			Type timer = FindType("CSTimer");
			if (timer != null)
			{
				string[] hp = ntp.Split(':');
				timer.GetField("mNtpServer", All)?.SetValue(null, new List<string> { hp[0] });
				timer.GetField("mNtpServerIndex", All)?.SetValue(null, 0);
				FieldInfo port = timer.GetField("mNtpPort", All);
				if (port != null && hp.Length > 1) port.SetValue(null, int.Parse(hp[1]));
			}
			var made = new Dictionary<string, GameObject>();
			foreach (string spec in ChronicleScene)
			{
				string[] pc = spec.Split(':');
				string path = pc[0].StartsWith("~") ? "GeneralEffectGameObject/" + pc[0].Substring(1) : pc[0];
				int slash = path.LastIndexOf('/');
				GameObject parent = slash < 0 ? null : made[path.Substring(0, slash)];
				GameObject go = NewObject(path.Substring(slash + 1), parent == null ? null : parent.transform,
					!pc[0].StartsWith("~") || pc[0].IndexOf('/') >= 0, pc.Length > 1 ? pc[1].Split(',') : new string[0]);
				if (go.name == "Main Camera") SetMember(go, "tag", "MainCamera");
				made[path] = go;
			}
			// a second boot in one process: the statics that hold scene objects find the new ones
			if (s_Booted)
				foreach (string n in new[] { "CSGameObject", "CSGeneralEffects" })
					FindType(n)?.TypeInitializer?.Invoke(null, null);
		}

		// ---------------- server stand-in for tests ----------------
		// starts the server stand-in in this process unless something already listens on the port
		public static void StartServer(int port = 18080, string dataDir = "serverdata", int ntpPort = 18123)
		{
			try { using (var c = new TcpClient()) { c.Connect("127.0.0.1", port); return; } } catch (SocketException) { }
			GameServer.Server.Start(port, dataDir, ntpPort);
		}

		// ---------------- commands ----------------
		public static string Run(string command)
		{
			string line = (command ?? "").Trim();
			int sp = line.IndexOf(' ');
			string verb = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			try
			{
				switch (verb)
				{
					case "": return "";
					case "frames": Frames(rest == "" ? 1 : int.Parse(rest)); return "frames run";
					case "seconds": Frames((int)Math.Ceiling(float.Parse(rest) / Host.FrameSeconds)); return "seconds run";
					case "until": return Until(rest);
					case "tap": return Tap(rest, false);
					case "longtap": return Tap(rest, true);
					case "type": return TypeText(rest);
					case "print": case "screen": return Screen();
					case "quit": Host.QuitRequested = true; return "bye";
					default: return "commands: frames N | seconds S | until TEXT [s] | tap Class.Method [args] | tap ID[#N] | longtap ID[#N] | type [target] TEXT | print | quit";
				}
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				return "error: " + e.GetType().Name + ": " + e.Message;
			}
		}

		// one frame; while the engine has requests in flight (Host.PendingRequests, if it has one) the frame waits for them
		// (up to 30 s), so that game time does not run out the games' network timeouts on a fast machine
		static MemberInfo s_Pending;
		public static void Frame()
		{
			if (s_Pending == null) s_Pending = (MemberInfo)typeof(Host).GetProperty("PendingRequests") ?? typeof(Host).GetField("PendingRequests") ?? (MemberInfo)typeof(Game);
			var sw = Stopwatch.StartNew();
			Func<int> pending = () => s_Pending is PropertyInfo p ? (int)p.GetValue(null, null) : s_Pending is FieldInfo f ? (int)f.GetValue(null) : 0;
			while (pending() > 0 && sw.Elapsed.TotalSeconds < 30) System.Threading.Thread.Sleep(1);
			Host.Frame();
		}

		public static void Frames(int n) { for (int i = 0; i < n && !Host.QuitRequested; i++) Frame(); }

		static string Until(string rest)
		{
			double limit = 60;
			string[] w = rest.Split(' ');
			if (w.Length > 1 && double.TryParse(w[w.Length - 1], out limit)) rest = string.Join(" ", w, 0, w.Length - 1);
			else limit = 60;
			var sw = Stopwatch.StartNew();
			for (int i = 0; !Host.QuitRequested; i++)
			{
				Frame();
				if (i % 10 == 0)
				{
					string s = Screen();
					if (s.Contains(rest)) return s;
					if (sw.Elapsed.TotalSeconds > limit) return "timeout waiting for \"" + rest + "\"\n" + s;
					System.Threading.Thread.Sleep(1);
				}
			}
			return "quit";
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Host.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.transform.GetComponents<MonoBehaviour>())
				.Where(b => b != null && b.enabled);
		}

		static MonoBehaviour Active(string typeName)
		{
			MonoBehaviour b = Behaviours().FirstOrDefault(x => x.GetType().Name == typeName || x.GetType().FullName == typeName);
			if (b == null) throw new InvalidOperationException("no active " + typeName);
			return b;
		}

		static string Tap(string rest, bool longTap)
		{
			string[] w = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return "tap what?";
			int id;
			if (int.TryParse(w[0].Split('#')[0], out id)) return TapId(id, w[0].Contains("#") ? int.Parse(w[0].Split('#')[1]) : 0, longTap);
			int dot = w[0].LastIndexOf('.');
			if (dot <= 0) return "error: tap Class.Method [args] or tap ID";
			string cls = w[0].Substring(0, dot);
			int nth = cls.EndsWith("]") ? int.Parse(cls.Substring(cls.IndexOf('[') + 1).TrimEnd(']')) : -1;
			if (nth >= 0) cls = cls.Substring(0, cls.IndexOf('['));
			// Class[N].Method: the N-th active one (0 first), e.g. a list item's button
			MonoBehaviour target = nth >= 0 ? Behaviours().Where(x => x.GetType().Name == cls).ElementAt(nth) : Active(cls);
			string name = w[0].Substring(dot + 1);
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == w.Length - 1)
				// a private handler that the code itself hands to a button (EventDelegate(this, "Method"), SendMessage)
				?? target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == w.Length - 1);
			// Class.m_Button (a UIButton field or property): that button's onClick
			if (m == null && GetMember(target, name) is UIButton button)
			{
				EventDelegate.Execute(button.onClick);
				Frame();
				return "tapped " + target.GetType().Name + "." + name;
			}
			if (m == null) return "error: no public " + name + " with " + (w.Length - 1) + " argument(s) on " + target.GetType().Name;
			object[] args = m.GetParameters().Select((p, i) => ConvertArg(w[i + 1], p.ParameterType)).ToArray();
			object r = m.Invoke(target, args);
			if (r is IEnumerator e) target.StartCoroutine(e);
			Frame();
			return "tapped " + target.GetType().Name + "." + name;
		}

		static object ConvertArg(string s, Type t)
		{
			if (t.IsEnum) return Enum.Parse(t, s);
			if (typeof(GameObject) == t) return GameObject.Find(s);
			// a list item or other component argument: the N-th active one of that type (0 first), as the screen lists them
			if (typeof(Component).IsAssignableFrom(t)) return Behaviours().Where(t.IsInstanceOfType).ElementAt(int.Parse(s));
			return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		// the components of game B's tappable objects (CSAbstractInterface) with their GameObjectInfo
		static IEnumerable<KeyValuePair<MonoBehaviour, object>> Tappables()
		{
			Type ai = FindType("CSAbstractInterface");
			if (ai == null) yield break;
			foreach (MonoBehaviour b in Behaviours())
				if (ai.IsInstanceOfType(b))
				{
					object info = GetMember(b, "mGameObjectInfo");
					if (info != null) yield return new KeyValuePair<MonoBehaviour, object>(b, info);
				}
		}

		// the index-th active object with that id (list items share ids); a long tap holds the mouse down for half a second
		static string TapId(int id, int index, bool longTap)
		{
			var hit = Tappables().Where(x => (int)GetMember(x.Value, "mGameObjectID") == id).Skip(index).FirstOrDefault();
			if (hit.Key == null) return "error: no active object with GameObjectInfo id " + id + (index > 0 ? " #" + index : "");
			GameObject go = hit.Key.gameObject;
			foreach (string msg in new[] { "OnMouseEnter", "OnMouseDown", "OnMouseOver", "HOLD", "OnMouseUp", "OnMouseUpAsButton", "OnMouseExit" })
				if (msg == "HOLD") { if (longTap) Frames((int)(0.5f / Host.FrameSeconds)); }
				else foreach (MonoBehaviour b in go.transform.GetComponents<MonoBehaviour>()) Send(b, msg);
			Frame();
			return "tapped " + id;
		}

		// Unity's SendMessage: the method of that name, public or not, up the class chain
		static void Send(MonoBehaviour b, string name)
		{
			for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) { m.Invoke(b, null); return; }
			}
		}

		static string TypeText(string rest)
		{
			string[] w = rest.Split(new[] { ' ' }, 2);
			if (Name == "chronicle")
			{
				int index = 0;
				if (w.Length > 1 && int.TryParse(w[0], out index)) rest = w[1]; else index = 0;
				MethodInfo m = typeof(Host).GetMethod("TypeText", new[] { typeof(int), typeof(string) });
				if (m == null) return "error: the engine stand-in has no Host.TypeText(int, string)";
				m.Invoke(null, new object[] { index, rest });
				Frame();
				return "typed";
			}
			UIInput input = null;
			int dot = w[0].LastIndexOf('.');
			if (w.Length > 1 && dot > 0 && FindType(w[0].Substring(0, dot)) != null)
			{
				object field = GetMember(Active(w[0].Substring(0, dot)), w[0].Substring(dot + 1));
				// a label that a picker (UIPopupList) fills: the picked text
				if (field is UILabel) { ((UILabel)field).text = w[1]; Frame(); return "typed"; }
				if (field is UIPopupList) { ((UIPopupList)field).value = w[1]; Frame(); return "picked"; }
				input = field as UIInput;
				rest = w[1];
			}
			else input = Behaviours().OfType<UIInput>().FirstOrDefault();
			if (input == null) return "error: no active input";
			input.value = rest;
			input.Submit();
			Frame();
			return "typed";
		}

		// ---------------- screen ----------------
		public static string Screen()
		{
			var sb = new StringBuilder();
			if (Name == "chronicle")
			{
				Type transit = FindType("CSTransit");
				if (transit != null)
					sb.Append("screen: " + GetStatic(transit, "mTransitionID") + "  modal: " + GetStatic(transit, "mModalTransitionID") + "\n");
			}
			Type scene = FindType("Scene"), window = FindType("Window");
			var groups = new List<KeyValuePair<string, List<string>>>();
			Func<string, List<string>> group = key =>
			{
				var g = groups.FirstOrDefault(x => x.Key == key);
				if (g.Key == null) { g = new KeyValuePair<string, List<string>>(key, new List<string>()); groups.Add(g); }
				return g.Value;
			};
			// the active scenes and windows first, each with the texts under it
			foreach (MonoBehaviour b in Behaviours())
				if ((scene != null && scene.IsInstanceOfType(b)) || (window != null && window.IsInstanceOfType(b)))
					group((scene != null && scene.IsInstanceOfType(b) ? "scene " : "window ") + b.GetType().Name);
			Type textMesh = FindType("TextMesh");
			foreach (GameObject go in Host.AllGameObjects().Where(g => g.activeInHierarchy))
			{
				var texts = new List<string>();
				foreach (UILabel l in go.transform.GetComponents<UILabel>()) if (l.enabled && !string.IsNullOrEmpty(l.text)) texts.Add(l.text);
				if (textMesh != null)
					foreach (Component c in go.transform.GetComponents<Component>())
						if (textMesh.IsInstanceOfType(c) && !string.IsNullOrEmpty(GetMember(c, "text") as string)) texts.Add((string)GetMember(c, "text"));
				if (texts.Count == 0) continue;
				string owner = null;
				for (Transform t = go.transform; t != null && owner == null; t = t.parent)
					foreach (MonoBehaviour b in t.GetComponents<MonoBehaviour>())
						if (scene != null && scene.IsInstanceOfType(b)) { owner = "scene " + b.GetType().Name; break; }
						else if (window != null && window.IsInstanceOfType(b)) { owner = "window " + b.GetType().Name; break; }
				if (owner == null) { Transform r = go.transform; while (r.parent != null) r = r.parent; owner = r.gameObject.name; }
				foreach (string s in texts) group(owner).Add(s.Replace("\n", "\\n"));
			}
			foreach (var g in groups)
			{
				sb.Append("== " + g.Key + "\n");
				foreach (string s in g.Value) sb.Append("  " + s + "\n");
			}
			if (Name == "chronicle")
			{
				var ids = Tappables().Select(x => GetMember(x.Value, "mGameObjectID") + " " + GetMember(x.Value, "mFileName")).Distinct().ToList();
				if (ids.Count > 0) sb.Append("taps: " + string.Join(", ", ids) + "\n");
			}
			return sb.ToString();
		}

		// ---------------- reflection ----------------
		static object GetMember(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue(o);
				PropertyInfo p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o, null);
			}
			return null;
		}

		static object GetStatic(Type t, string name)
		{
			FieldInfo f = t.GetField(name, All);
			if (f != null) return f.GetValue(null);
			PropertyInfo p = t.GetProperty(name, All);
			return p != null ? p.GetValue(null, null) : null;
		}

		static void SetMember(object o, string name, object value)
		{
			PropertyInfo p = o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p != null && p.CanWrite) p.SetValue(o, value, null);
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			string game = args.Length > 0 ? args[0] : "";
			if (game != "vocadol" && game != "chronicle")
			{
				Console.Error.WriteLine("usage: mono Player.exe vocadol|chronicle   (then commands on standard input; 'help' lists them)");
				return 2;
			}
			Console.OutputEncoding = new UTF8Encoding(false);
			Game.Boot(game);
			Game.Frame();
			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string output = Game.Run(line);
				if (output.Length > 0) Console.WriteLine(output.TrimEnd('\n'));
			}
			return 0;
		}
	}
}
