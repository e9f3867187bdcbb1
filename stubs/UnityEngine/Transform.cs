// Stand-in for the Unity engine: Transform (hierarchy, positions, rotation, scale) and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World }

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		/// <summary>
		/// A transform with no parent gives 0 here; in Unity a root object gives its index among
		/// the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Host.RefreshTree(gameObject);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void DetachChildren() { foreach (Transform c in m_Children.ToArray()) c.SetParent(null, true); }

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_Children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				if (m_Parent == null) return s;
				Vector3 p = m_Parent.lossyScale;
				return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
			}
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }
	}

	// Instantiate: copies a GameObject tree with its components' serialized fields, references inside the tree pointing at the copies.
	static class Cloner
	{
		public static GameObject Clone(GameObject original, Action<Transform> place)
		{
			var map = new Dictionary<object, object>();
			GameObject clone = CopyTree(original, null, map);
			clone.name = original.name + "(Clone)";
			place?.Invoke(clone.transform);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			Host.RefreshTree(clone);
			return clone;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name, false);
			g.m_Active = src.m_Active;
			map[src] = g;
			Transform st = src.transform, t = g.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = Host.AddComponent(g, c.GetType(), false);
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				map[c] = n;
			}
			foreach (Transform ch in st.m_Children) CopyTree(ch.gameObject, t, map);
			return g;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				if (f.DeclaringType.Assembly != typeof(Object).Assembly)
				{
					if (IsSerialized(f) && Serializable(f.FieldType)) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
				}
				else if (!(src is MonoBehaviour) && !f.IsInitOnly && f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Object))
					f.SetValue(dst, f.GetValue(src));
			}
		}

		// the field types that Unity serializes (and so copies on Instantiate); others keep the clone's own initial value
		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			return t.Assembly == typeof(Object).Assembly ? t.IsValueType : t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			// A null array, list or Serializable class field stays null in the clone here, while
			// Unity's serializer gives such a field an empty array or list or a new instance.
			if (v == null || v is string || v.GetType().IsValueType && v.GetType().Assembly != typeof(Object).Assembly && !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : v;
			Type t = v.GetType();
			if (depth > 8 || t.IsPrimitive || t.IsEnum || t.Assembly == typeof(Object).Assembly) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList l)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in l) n.Add(Copy(e, map, depth + 1));
				return n;
			}
			// The copy takes the value's runtime type; Unity's serializer, without
			// SerializeReference, stores a field as its declared type, so a derived-class value
			// comes back as the base type.
			object c = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t)) if (IsSerialized(f) && Serializable(f.FieldType)) f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
			return c;
		}
	}
}
