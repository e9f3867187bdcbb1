// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_IsAsset; // loaded by Resources or an AssetBundle: Unity refuses to destroy it

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if (!IsNull(obj) && !IsAsset(obj)) Host.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj) && !IsAsset(obj)) Host.DestroyNow(obj); }
		static bool IsAsset(Object o)
		{
			if (!o.m_IsAsset && !(o is Component c && c.m_GO != null && c.m_GO.m_IsAsset)) return false;
			Debug.LogError("Destroying assets is not permitted to avoid data loss.");
			return true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null); }
		static Object Instantiate(Object original, Action<Transform> place)
		{
			if (original is GameObject go) return Cloner.Clone(go, place);
			if (original is Component c)
			{
				GameObject clone = Cloner.Clone(c.gameObject, place);
				return clone.m_Components[c.gameObject.m_Components.IndexOf(c)];
			}
			Object o = original is Material m ? new Material(m) : (Object)original.MemberwiseClone();
			o.name = original.name + "(Clone)";
			o.m_IsAsset = false;
			return o;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		Transform m_Transform;

		public GameObject() : this("New Game Object", false) { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GO = this;
			m_Components.Add(m_Transform);
			if (!asset) Host.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && !m_IsAsset && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			Host.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Host.AddComponent(this, type, true); }

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}
		internal void Collect<T>(List<T> into, bool children, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) into.Add(t);
			if (children) foreach (Transform ch in m_Transform.m_Children.ToArray()) ch.gameObject.Collect(into, true, includeInactive);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject g in Host.AllGameObjects())
					if (g.name == parts[0] && g.activeInHierarchy && (!name.StartsWith("/") || g.transform.parent == null))
					{
						Transform t = g.transform.FindChild(string.Join("/", parts.Skip(1).ToArray()));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject g in Host.AllGameObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// Unity's CreatePrimitive also gives a Plane or Quad a built-in mesh and a
			// MeshCollider. This stub adds only an empty MeshFilter and a MeshRenderer, with no
			// mesh assigned and no collider.
			GameObject g = new GameObject { name = type.ToString() };
			g.AddComponent<MeshFilter>();
			g.AddComponent<MeshRenderer>();
			return g;
		}
	}

	/// <summary>
	/// Unity's PrimitiveType also has Sphere, Capsule, Cylinder and Cube as 0 to 3. This stub keeps
	/// only Plane and Quad, with Unity's numbers 4 and 5.
	/// </summary>
	public enum PrimitiveType { Plane = 4, Quad = 5 }

	public class Component : Object
	{
		internal GameObject m_GO;
		public GameObject gameObject { get { return m_GO; } }
		public Transform transform { get { return m_GO?.transform; } }
		public override string name { get { return m_GO != null ? m_GO.name : base.name; } set { if (m_GO != null) m_GO.name = value; else base.name = value; } }

		public T GetComponent<T>() { return m_GO.GetComponent<T>(); }
		public T[] GetComponents<T>() { var l = new List<T>(); m_GO.Collect(l, false, true); return l.ToArray(); }
		public T GetComponentInChildren<T>() { var l = new List<T>(); m_GO.Collect(l, true, false); return l.Count > 0 ? l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); m_GO.Collect(l, true, includeInactive); return l.ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_GO.m_Components.ToArray())
				if (c is MonoBehaviour b && !b.m_Destroyed) Host.Call(b, methodName, value);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour b) Host.Refresh(b); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_On, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { Host.StopCoroutine(routine); }
		// Unity stops by name only coroutines started by name (StartCoroutine(string)), which src never does: nothing to stop.
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
		public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
		public void CancelInvoke() { Host.CancelInvoke(this); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// This stub's HeaderAttribute derives from Attribute and throws the header text away. Unity's
	/// derives from PropertyAttribute and keeps the text in a public header field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { internal Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}

namespace UnityEngine.UI
{
	// UnityEngine.UI is imported by three files of src/ without using any of its types.
	public static class UIPlaceholder { }
}
