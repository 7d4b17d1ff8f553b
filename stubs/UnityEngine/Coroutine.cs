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

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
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

		/// <summary>Resumes the routine if what it waits on is over; endOfFrame is the WaitForEndOfFrame pass.</summary>
		internal void Tick(bool endOfFrame)
		{
			if (Finished) return;
			switch (waiting)
			{
				case WaitForEndOfFrame _: if (!endOfFrame) return; break;
				case WaitForSeconds _: if (endOfFrame || Time.time < waitUntil) return; break;
				case Coroutine co: if (endOfFrame || !co.Finished) return; break;
				case AsyncOperation op: if (endOfFrame || !op.isDone) return; break;
				case IEnumerator _: return;
				default: if (endOfFrame) return; break;
			}
			Step();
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
