// Stand-in for the Unity engine (UnityEngine): Camera, Canvas, Animator, ParticleSystem and
// AnimationCurve, plain: nothing is drawn, animated or emitted. Camera.main is the first active
// camera tagged "MainCamera"; an AnimationCurve runs straight between its keys.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
	}

	public class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases() { }
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName) { }
		public void Rebind() { }
	}

	public class ParticleSystem : Component
	{
		public void Play(bool withChildren = true) { }
	}

	public struct Keyframe
	{
		public float time, value;
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		/// <summary>0 without keys; the first or last key's value outside them.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
				}
			return keys[keys.Length - 1].value;
		}
	}
}
