// Stand-in for Trinary's More Effective Coroutines (MEC): Timing runs IEnumerator<float>
// coroutines on the frame loop (PlayerLoop.OnFrame). RunCoroutine runs the first step at once; a
// step yields the game time (Time.time) to go on at, so a time already passed goes on next frame.
// A coroutine that throws is logged and stops.
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
	public struct CoroutineHandle { }

	public static class Timing
	{
		class Routine { public IEnumerator<float> steps; public int frame; }

		static readonly List<Routine> coroutines = new List<Routine>();

		public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
		{
			if (PlayerLoop.HookFrame(Update)) coroutines.Clear();
			if (Step(coroutine)) coroutines.Add(new Routine { steps = coroutine, frame = Time.frameCount });
			return new CoroutineHandle();
		}

		/// <summary>The time to go on at: waitTime seconds of game time from now.</summary>
		public static float WaitForSeconds(float waitTime) { return Time.time + (float.IsNaN(waitTime) ? 0f : waitTime); }

		static bool Step(IEnumerator<float> coroutine)
		{
			try { return coroutine.MoveNext(); }
			catch (System.Exception e) { Debug.LogException(e); return false; }
		}

		static void Update()
		{
			foreach (Routine r in coroutines.ToArray())
			{
				if (r.frame == Time.frameCount || Time.time < r.steps.Current) continue;
				r.frame = Time.frameCount;
				if (!Step(r.steps)) coroutines.Remove(r);
			}
		}
	}
}
