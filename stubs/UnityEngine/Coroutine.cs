// Stand-in for the Unity engine (UnityEngine): coroutines and their yield instructions, and Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>Timed from its first check, not its construction; once over it starts afresh, so one kept in advance can be yielded again.</summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float time;
		float until = -1f;
		public WaitForSecondsRealtime(float time) { this.time = time; }

		public override bool keepWaiting
		{
			get
			{
				if (until < 0f) until = Time.realtimeSinceStartup + time;
				bool wait = Time.realtimeSinceStartup < until;
				if (!wait) until = -1f;
				return wait;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { isDone = true; progress = 1f; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		float waitUntil;
		internal bool Finished { get; private set; }

		/// <summary>The routines waiting for the end of the frame, in the order they began waiting.</summary>
		static List<Coroutine> endOfFrame = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			Finished = true;
			owner.coroutines.Remove(this);
		}

		/// <summary>Resumes the routine if what it waits on is over; the end of the frame is ResumeAtEndOfFrame's.</summary>
		internal void Tick()
		{
			if (Finished) return;
			switch (waiting)
			{
				case WaitForEndOfFrame _: return;
				case WaitForSeconds _: if (Time.time < waitUntil) return; break;
				case Coroutine co: if (!co.Finished) return; break;
				case AsyncOperation op: if (!op.isDone) return; break;
				case IEnumerator _: return;
			}
			Step();
		}

		/// <summary>Resumes the routines waiting for the end of the frame in the order they began waiting;
		/// one whose behaviour is disabled waits on.</summary>
		internal static void ResumeAtEndOfFrame()
		{
			List<Coroutine> due = endOfFrame;
			endOfFrame = new List<Coroutine>();
			foreach (Coroutine co in due)
			{
				if (co.Finished) continue;
				if (co.owner.isActiveAndEnabled) co.Step();
				else endOfFrame.Add(co);
			}
		}

		internal void Step()
		{
			waiting = null;
			while (!Finished)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				if (current is CustomYieldInstruction custom)
				{
					if (!custom.keepWaiting) continue;
					stack.Push(WaitCustom(custom));
					waiting = null;
					return;
				}
				waiting = current;
				if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
				if (current is WaitForEndOfFrame) endOfFrame.Add(this);
				return;
			}
		}

		static IEnumerator WaitCustom(CustomYieldInstruction custom)
		{
			while (custom.keepWaiting) yield return null;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad => time;
		public static float realtimeSinceStartup => unscaledTime;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
