// Stand-in for the Unity engine: Time and the yield instructions that coroutines wait on.
using System;
using System.Collections;

namespace UnityEngine
{
	public static class Time
	{
		static float s_Time, s_Real, s_Delta;
		internal static float s_LevelStart;
		public static float timeScale = 1f;
		public static float deltaTime { get { return s_Delta; } }
		public static float time { get { return s_Time; } }
		// frame-counted like game time (unscaled), so that runs are repeatable
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelStart; } }

		internal static void Advance()
		{
			s_Delta = Host.FrameSeconds * timeScale;
			s_Time += s_Delta;
			s_Real += Host.FrameSeconds;
		}
		internal static void Reset() { s_Time = s_Real = s_Delta = s_LevelStart = 0; timeScale = 1f; }
	}

	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		// it ended in an exception: a coroutine waiting on it is never resumed, as in Unity
		internal bool m_Failed;
		internal object m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal Coroutine() { }
	}

	// the stand-in's loads finish at once
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}
}
