// Stand-in for the Unity engine (UnityEngine): the player's frame loop, which the host drives with
// PlayerLoop.Frame. Each frame: Start for new behaviours, Update, coroutines and timers,
// LateUpdate, then the end-of-frame work (WaitForEndOfFrame, scene activation, tweens).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal class Timer
		{
			public float at;
			public float repeat = -1f;
			public bool realtime, cancelled;
			public Action action;
			public MonoBehaviour owner;
			public string method;
		}

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Timer> timers = new List<Timer>();

		/// <summary>Work that runs once a frame after Update (tweens, observers, MEC, scene loads).</summary>
		public static event Action OnFrame = () => { };
		public static event Action OnEndOfFrame = () => { };

		/// <summary>Exceptions that scripts threw inside messages and coroutines, as Unity logs them.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static IEnumerable<GameObject> AllGameObjects() { return gameObjects.Where(g => !g.destroyed).ToList(); }

		internal static void Register(GameObject go) { gameObjects.Add(go); }

		internal static Timer After(float seconds, Action action, MonoBehaviour owner = null, string method = null, bool realtime = false)
		{
			var t = new Timer { at = (realtime ? Time.realtimeSinceStartup : Time.time) + seconds, action = action, owner = owner, method = method, realtime = realtime };
			timers.Add(t);
			return t;
		}

		/// <summary>A prefab asset: outside the scene, never awoken or updated; Instantiate makes live copies.</summary>
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			var prefab = new GameObject(name, false, true);
			foreach (Type t in components) prefab.AddComponent(t);
			return prefab;
		}

		/// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for game time).</summary>
		public static void Frame(float deltaTime = 1f / 60f)
		{
			Time.Advance(deltaTime);
			foreach (Behaviour b in Behaviours())
			{
				if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
				b.started = true;
				Messages.Send(b, "Start");
			}
			foreach (Behaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Messages.Send(b, "Update");
			foreach (MonoBehaviour m in Behaviours().OfType<MonoBehaviour>())
				foreach (Coroutine co in m.coroutines.ToList())
					if (m.isActiveAndEnabled) co.Tick(false);
			RunTimers();
			Guard(() => OnFrame());
			foreach (Behaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Messages.Send(b, "LateUpdate");
			foreach (MonoBehaviour m in Behaviours().OfType<MonoBehaviour>())
				foreach (Coroutine co in m.coroutines.ToList())
					if (m.isActiveAndEnabled) co.Tick(true);
			Guard(() => OnEndOfFrame());
			SceneManager.EndOfFrame();
			gameObjects.RemoveAll(g => g.destroyed);
		}

		/// <summary>Runs frames until done() holds or maxFrames have passed; returns whether it holds.</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames = 10000, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < maxFrames && !done(); i++) Frame(deltaTime);
			return done();
		}

		/// <summary>Runs frames covering the given seconds of game time.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			float end = Time.time + seconds;
			while (Time.time < end) Frame(deltaTime);
		}

		/// <summary>Destroys every object, DontDestroyOnLoad ones too, and clears time, timers and static engine state: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			gameObjects.Clear();
			timers.Clear();
			Exceptions.Clear();
			OnFrame = () => { };
			OnEndOfFrame = () => { };
			Time.Reset();
			SceneManager.Reset();
			PlayerPrefs.Reload();
		}

		static List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in gameObjects.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (c is Behaviour b && !b.destroyed) list.Add(b);
			return list;
		}

		static void RunTimers()
		{
			foreach (Timer t in timers.ToList())
			{
				if (t.cancelled) { timers.Remove(t); continue; }
				if (t.owner != null && !t.owner.isActiveAndEnabled && t.owner.destroyed) { timers.Remove(t); continue; }
				float now = t.realtime ? Time.realtimeSinceStartup : Time.time;
				if (now < t.at) continue;
				if (t.repeat > 0f) t.at += t.repeat; else timers.Remove(t);
				if (t.owner != null) t.owner.invokes.Remove(t);
				Guard(t.action);
			}
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>Sends Awake and OnEnable to a behaviour added to an active object.</summary>
		internal static void Awaken(Behaviour b)
		{
			if (b.awoken || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Messages.Send(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Messages.Send(b, "OnEnable");
		}

		internal static void AwakenTree(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			foreach (Component c in root.components.ToList()) if (c is Behaviour b) Awaken(b);
			foreach (Transform child in root.transform.children.ToList()) AwakenTree(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (active)
			{
				foreach (Component c in go.components.ToList())
					if (c is Behaviour b)
					{
						if (!b.awoken) Awaken(b);
						else if (b.enabled) Messages.Send(b, "OnEnable");
					}
			}
			else
			{
				foreach (Component c in go.components.ToList())
					if (c is Behaviour b && b.awoken && b.enabled)
					{
						Messages.Send(b, "OnDisable");
						if (b is MonoBehaviour m) m.StopAllCoroutines();
					}
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToList()) DestroyComponent(c, active);
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is Behaviour b && b.awoken)
			{
				if (active && b.enabled) Messages.Send(b, "OnDisable");
				if (b is MonoBehaviour m) { m.StopAllCoroutines(); m.CancelInvoke(); }
				Messages.Send(b, "OnDestroy");
			}
			c.destroyed = true;
		}
	}
}
