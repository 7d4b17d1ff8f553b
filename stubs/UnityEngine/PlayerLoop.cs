// Stand-in for the Unity engine (UnityEngine): the player's frame loop, which the host drives with
// PlayerLoop.Frame. Each frame: Start for new behaviours, Update, coroutines, the packages' frame
// work (tweens, observers, MEC), LateUpdate, then the end-of-frame work (WaitForEndOfFrame, in the
// order the routines began waiting; scene activation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<Action> hooked = new List<Action>();

		/// <summary>Work that runs once a frame after Update (tweens, observers, MEC, scene loads).</summary>
		public static event Action OnFrame = () => { };
		public static event Action OnEndOfFrame = () => { };

		/// <summary>Exceptions that scripts threw inside messages and coroutines, as Unity logs them.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static IEnumerable<GameObject> AllGameObjects() { return gameObjects.Where(g => !g.destroyed).ToList(); }

		internal static void Register(GameObject go) { gameObjects.Add(go); }

		/// <summary>Hooks a package's work on OnFrame once a player (Reset unhooks it); true when newly
		/// hooked, so that the package drops what it kept from the player before.</summary>
		internal static bool HookFrame(Action update)
		{
			if (hooked.Contains(update)) return false;
			hooked.Add(update);
			OnFrame += update;
			return true;
		}

		/// <summary>A prefab asset: outside the scene, never awoken or updated; Instantiate makes live copies.</summary>
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			var prefab = new GameObject(name, false, true);
			foreach (Type t in components) prefab.AddComponent(t);
			return prefab;
		}

		/// <summary>Runs one frame, a sixtieth of a second (scaled by Time.timeScale for game time).</summary>
		public static void Frame()
		{
			Time.Advance(1f / 60f);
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
					if (m.isActiveAndEnabled) co.Tick();
			Guard(() => OnFrame());
			foreach (Behaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled) Messages.Send(b, "LateUpdate");
			Coroutine.ResumeAtEndOfFrame();
			Guard(() => OnEndOfFrame());
			SceneManager.EndOfFrame();
			gameObjects.RemoveAll(g => g.destroyed);
		}

		/// <summary>Runs frames until done() holds or maxFrames have passed; returns whether it holds.</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !done(); i++) Frame();
			return done();
		}

		/// <summary>Runs frames covering the given seconds of real time (game time stands still at a timeScale of 0).</summary>
		public static void Run(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end) Frame();
		}

		/// <summary>Destroys every object, DontDestroyOnLoad ones too, and clears time and static engine state: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			gameObjects.Clear();
			Exceptions.Clear();
			OnFrame = () => { };
			hooked.Clear();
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
				if (b is MonoBehaviour m) m.StopAllCoroutines();
				Messages.Send(b, "OnDestroy");
			}
			c.destroyed = true;
		}
	}
}
