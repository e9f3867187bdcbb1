// Stand-in for NGUI's EventDelegate, BetterList and NGUITools (Tasharen NGUI): only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
		public Object obj;
		object mValue;
		public object value { get { return mValue ?? (object)obj; } set { mValue = value; } }
	}

	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;
	Callback mCallback;
	Parameter[] mParameters;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		if (target == null) return;
		// the method by name, public or not, up the class chain
		for (Type t = target.GetType(); t != null && mMethod == null; t = t.BaseType)
			mMethod = t.GetMethods(Flags).FirstOrDefault(m => m.Name == methodName);
		if (mMethod == null) return;
		mParameters = new Parameter[mMethod.GetParameters().Length];
		for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
	}

	public Parameter[] parameters { get { return mParameters; } }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mMethod == null || mTarget == null) return false;
		var args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++) args[i] = mParameters[i].value;
		try { mMethod.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null) list[i].Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var d = new EventDelegate(callback);
		int i = list.IndexOf(d);
		if (i >= 0) return list[i];
		list.Add(d);
		return d;
	}

	public override bool Equals(object o)
	{
		var d = o as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return Equals(mCallback, d.mCallback);
		return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
	}

	public override int GetHashCode() { return 0; }
}

public class BetterList<T> : List<T> { }

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		// Unlike NGUI, the child's layer is not set to the parent's.
		var go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}
}
