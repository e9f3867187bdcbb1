// Stand-in for the Unity engine: the player loop (messages, frames, coroutines, Invoke, Destroy) and the entry for the Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameSeconds = 1f / 30f;
		public static bool QuitRequested;
		public static event Action OnQuit;
		public static Action OnLoadLevel0;
		// a level loaded by name (Application.LoadLevelAdditiveAsync): the Player adds the objects that the level held beside its scene's object
		public static Action<GameObject> OnLoadLevel;
		public static Vector3 MousePosition;
		public static bool MouseButton;
		// WWW requests in flight (the Player lets frames wait for them)
		public static int PendingRequests { get { return s_Requests; } }
		internal static int s_Requests;
		// the exceptions logged since the start (Debug.LogException), for the tests
		public static readonly List<string> Exceptions = new List<string>();

		// the index-th GUI.TextArea of the next OnGUI pass returns text (typing into IMGUI)
		public static void TypeText(int index, string text) { GUI.s_Typed[index] = text; }

		static string s_Root;
		public static string ProjectRoot
		{
			get
			{
				if (s_Root != null) return s_Root;
				string d = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
				if (string.IsNullOrEmpty(d))
					for (d = Directory.GetCurrentDirectory(); d != null && !Directory.Exists(Path.Combine(d, "src")); d = Path.GetDirectoryName(d)) { }
				return s_Root = d ?? Directory.GetCurrentDirectory();
			}
			set { s_Root = value; }
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>> s_Invokes = new List<KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>>();
		static bool s_LoadLevel0;
		internal static int s_Frame;

		internal static void Register(GameObject g) { s_Objects.Add(g); }

		public static IEnumerable<GameObject> AllGameObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject g in s_Objects.ToArray()) if (g.transform.m_Parent == null && !g.m_Destroyed) Add(list, g);
			return list;
		}
		static void Add(List<GameObject> list, GameObject g)
		{
			list.Add(g);
			foreach (Transform c in g.transform.m_Children.ToArray()) Add(list, c.gameObject);
		}

		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }

		/// <summary>
		/// Each frame here runs only Start, Update, Animator, Invoke, coroutines and OnGUI, then
		/// end-of-frame coroutines and deferred destroys; no FixedUpdate or LateUpdate pass is
		/// made, unlike Unity's player loop, which also calls both.
		/// </summary>
		public static void Frame()
		{
			s_Frame++;
			Time.Advance();
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_On && !b.m_Started) { b.m_Started = true; Call(b, "Start", null); }
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_On && b.m_Started) Call(b, "Update", null);
			Animator.Tick();
			foreach (var inv in s_Invokes.ToArray())
				if (inv.Key <= Time.time && s_Invokes.Remove(inv) && !inv.Value.Key.m_Destroyed) Call(inv.Value.Key, inv.Value.Value, null);
			RunCoroutines();
			GUI.s_Count = 0;
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_On && b.m_Started) Call(b, "OnGUI", null);
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && c.m_Wait is WaitForEndOfFrame) Step(c);
			s_Coroutines.RemoveAll(c => c.m_Done);
			while (s_PendingDestroy.Count > 0) { Object o = s_PendingDestroy[0]; s_PendingDestroy.RemoveAt(0); DestroyNow(o); }
			if (s_LoadLevel0)
			{
				s_LoadLevel0 = false;
				DestroyAll();
				Time.s_LevelStart = Time.time;
				OnLoadLevel0?.Invoke();
			}
		}

		public static void Reset()
		{
			DestroyAll();
			s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear();
			s_Frame = 0; s_LoadLevel0 = false; QuitRequested = false;
			Time.Reset();
			PlayerPrefs.s_Values = null; Resources.s_Dirs = null; Resources.s_Loaded.Clear(); GUI.s_Typed.Clear();
			Screen.width = 1920; Screen.height = 1080;
		}

		static void DestroyAll()
		{
			foreach (GameObject g in AllGameObjects().ToArray()) if (g.transform.m_Parent == null) DestroyNow(g);
			s_PendingDestroy.Clear();
		}

		internal static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (b.m_On) Call(b, "OnApplicationQuit", null);
			OnQuit?.Invoke();
		}
		internal static void LoadLevel0() { s_LoadLevel0 = true; }

		// ---- messages
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static MethodInfo Find(Type type, string name, bool withArg)
		{
			var key = new KeyValuePair<Type, string>(type, name + withArg);
			if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
			var all = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && !x.IsAbstract));
			m = all.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? all.FirstOrDefault(x => x.GetParameters().Length <= 1);
			return s_Methods[key] = m;
		}
		internal static void Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name, arg != null);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && (name == "Start" || name == "OnEnable")) StartCoroutine(b, e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}

		// ---- components and their life
		[ThreadStatic] static int s_FillDepth;
		static readonly List<MonoBehaviour> s_Waking = new List<MonoBehaviour>();
		internal static Component AddComponent(GameObject g, Type type, bool asScript)
		{
			if (asScript)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (g.m_Components.All(x => !r.m_Type0.IsInstanceOfType(x))) AddComponent(g, r.m_Type0, true);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GO = g;
			g.m_Components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) s_Behaviours.Add(b);
			if (asScript)
			{
				// the objects that a scene field refers to wake after the one that holds it (a parent's Awake before its children are enabled)
				int at = s_Waking.Count;
				if (s_FillDepth < 4) { s_FillDepth++; try { FillSceneFields(c); } finally { s_FillDepth--; } }
				if (s_FillDepth > 0) { if (b != null) s_Waking.Insert(at, b); }
				else
				{
					if (b != null) Refresh(b);
					MonoBehaviour[] later = s_Waking.ToArray();
					s_Waking.Clear();
					foreach (MonoBehaviour x in later) Refresh(x);
				}
			}
			return c;
		}

		// Unity fills serialized references from the scene file; here each null one gets an object of its type.
		// As Unity's serializer does, null serialized arrays and lists become empty and [Serializable] classes get an instance.
		static void FillSceneFields(Component c)
		{
			Type own = c.GetType();
			var typed = new HashSet<Type>();
			InitSerialized(c, 0);
			foreach (FieldInfo f in Cloner.Fields(own))
			{
				Type ft = f.FieldType;
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || !Cloner.IsSerialized(f) || f.GetValue(c) != null) continue;
				if (ft == typeof(GameObject)) { f.SetValue(c, Child(c, f.Name).gameObject); continue; }
				if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft.IsAssignableFrom(own)) continue;
				if (ft == typeof(Transform)) { f.SetValue(c, Child(c, f.Name)); continue; }
				Component found = null;
				// two fields of one type (a player's and an enemy's team) were two objects in the scene: each gets its own
				if (ft.Assembly != typeof(Object).Assembly && !ft.Assembly.GetName().Name.StartsWith("Plugins") && !typed.Contains(ft))
					foreach (MonoBehaviour m in s_Behaviours)
						if (m.GetType() == ft && !m.m_Destroyed && m.gameObject.activeInHierarchy) { found = m; break; }
				typed.Add(ft);
				try { f.SetValue(c, found ?? AddComponent(Child(c, f.Name).gameObject, ft, true)); }
				catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
			}
			if (OnSceneFields != null) OnSceneFields(c);
		}
		// the rest of what the scene and prefab files held (the Player's scene data): called after a new component's fields are filled, before its Awake
		public static Action<Component> OnSceneFields;
		// a prefab that is not shipped: a blank GameObject named after its path, to which the Player's scene data may add what the prefab held
		public static Action<GameObject> OnBlankPrefab;
		static void InitSerialized(object o, int depth)
		{
			foreach (FieldInfo f in Cloner.Fields(o.GetType()))
			{
				Type t = f.FieldType;
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || !Cloner.IsSerialized(f) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
					|| t == typeof(string) || f.GetValue(o) != null || !Cloner.Serializable(t)) continue;
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType) f.SetValue(o, Activator.CreateInstance(t));
				else if (depth < 5 && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					object v = Activator.CreateInstance(t, true);
					f.SetValue(o, v);
					InitSerialized(v, depth + 1);
				}
			}
		}
		static Transform Child(Component c, string name)
		{
			GameObject g = new GameObject(name, c.gameObject.m_IsAsset);
			g.transform.m_Parent = c.transform;
			c.transform.m_Children.Add(g.transform);
			return g.transform;
		}

		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray()) if (c is MonoBehaviour b) Refresh(b);
			foreach (Transform t in g.transform.m_Children.ToArray()) RefreshTree(t.gameObject);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (b.m_Destroyed || b.m_GO == null) return;
			bool active = b.m_GO.activeInHierarchy;
			if (active && !b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake", null); }
			bool on = active && b.m_Enabled && !b.m_Destroyed && b.m_GO.activeInHierarchy;
			if (on && !b.m_On) { b.m_On = true; Call(b, "OnEnable", null); }
			else if (!on && b.m_On) { b.m_On = false; Call(b, "OnDisable", null); }
			if (!b.m_GO.activeInHierarchy) StopCoroutines(b);
		}

		internal static void DestroyLater(Object o) { if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject g)
			{
				var tree = new List<GameObject>();
				Add(tree, g);
				foreach (GameObject x in tree)
					foreach (Component c in x.m_Components.ToArray())
						if (c is MonoBehaviour b && b.m_On) { b.m_On = false; Call(b, "OnDisable", null); }
				foreach (GameObject x in tree)
					foreach (Component c in x.m_Components.ToArray())
						if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnDestroy", null);
				if (g.transform.m_Parent != null) g.transform.m_Parent.m_Children.Remove(g.transform);
				g.transform.m_Parent = null;
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.m_Components) Gone(c);
					x.m_Destroyed = true;
					s_Objects.RemoveAll(y => ReferenceEquals(y, x));
				}
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b)
				{
					if (b.m_On) { b.m_On = false; Call(b, "OnDisable", null); }
					if (b.m_Awoken) Call(b, "OnDestroy", null);
				}
				c.m_GO?.m_Components.Remove(c);
				Gone(c);
			}
			else if (!(o is Transform)) o.m_Destroyed = true;
		}
		static void Gone(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour b) { s_Behaviours.RemoveAll(y => ReferenceEquals(y, b)); StopCoroutines(b); CancelInvoke(b); }
		}

		// ---- Invoke
		internal static void Invoke(MonoBehaviour b, string name, float delay) { s_Invokes.Add(new KeyValuePair<float, KeyValuePair<MonoBehaviour, string>>(Time.time + delay, new KeyValuePair<MonoBehaviour, string>(b, name))); }
		internal static void CancelInvoke(MonoBehaviour b) { s_Invokes.RemoveAll(x => x.Value.Key == (object)b); }

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!b.m_GO.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { m_Owner = b, m_Routine = routine };
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutine(Coroutine c) { if (c != null) c.m_Done = true; }
		internal static void StopCoroutines(MonoBehaviour b) { foreach (Coroutine c in s_Coroutines) if (c.m_Owner == (object)b) c.m_Done = true; }

		static void Step(Coroutine c)
		{
			c.m_Frame = s_Frame;
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; c.m_Failed = true; }
			if (c.m_Done) return;
			if (!more) { c.m_Done = true; return; }
			object y = c.m_Routine.Current;
			if (y is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
			else if (y is IEnumerator e && !(y is YieldInstruction)) y = StartCoroutine(c.m_Owner, e);
			c.m_Wait = y;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.m_Wait;
			if (w is WaitForSeconds) return Time.time >= c.m_Until;
			if (w is WaitForEndOfFrame) return false;
			if (w is Coroutine ch) return ch.m_Done && !ch.m_Failed;
			if (w is YieldInstruction y) return !y.KeepWaiting;
			return c.m_Frame != s_Frame;
		}

		static void RunCoroutines()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (Coroutine c in s_Coroutines.ToArray())
					if (!c.m_Done && c.m_Frame != s_Frame && Ready(c)) { Step(c); any = true; }
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}
	}
}
