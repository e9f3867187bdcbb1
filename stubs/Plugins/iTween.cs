// Stand-in for iTween (Bob Berkebile's tweening library): ValueTo (and the tween's "name", _name) only, as src/ calls it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic, easeOutExpo }

	public string _name;

	float mFrom, mTo, mTime = 1f, mDelay, mRunning, mPercent;
	EaseType mEase = EaseType.easeOutExpo;
	string mOnUpdate, mOnComplete;
	bool mDone;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// An odd count silently drops the last key here; iTween logs an error and returns null
		// instead.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// from -> to over "time" after "delay": "onupdate"(value) every frame, "oncomplete" at the end, sent to the target object
	public static void ValueTo(GameObject target, Hashtable args)
	{
		var t = target.AddComponent<iTween>();
		t._name = args["name"] as string;
		t.mFrom = Convert.ToSingle(args["from"]);
		t.mTo = Convert.ToSingle(args["to"]);
		if (args.Contains("time")) t.mTime = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.mDelay = Convert.ToSingle(args["delay"]);
		object ease = args["easetype"];
		if (ease is EaseType) t.mEase = (EaseType)ease;
		else if (ease is string) t.mEase = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
		t.mOnUpdate = args["onupdate"] as string;
		t.mOnComplete = args["oncomplete"] as string;
	}

	float Value(float p)
	{
		float e = mEase == EaseType.easeOutCubic ? (p - 1f) * (p - 1f) * (p - 1f) + 1f : 1f - (float)Math.Pow(2, -10 * p);
		return mFrom + (mTo - mFrom) * e;
	}

	void Update()
	{
		if (mDone) return;
		if (mDelay > 0f) { mDelay -= Time.deltaTime; return; }
		if (mPercent < 1f)
		{
			Send(mOnUpdate, Value(mPercent));
			mRunning += Time.deltaTime;
			mPercent = mTime > 0f ? mRunning / mTime : 1f;
			return;
		}
		mDone = true;
		Send(mOnUpdate, mTo);
		Destroy(this);
		Send(mOnComplete, null);
	}

	// iTween sends its callbacks with SendMessage (DontRequireReceiver) to the target object's components
	void Send(string method, object value) { if (method != null) SendMessage(method, value); }
}
