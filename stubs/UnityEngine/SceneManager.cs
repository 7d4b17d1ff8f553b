// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are not files here; the host
// registers, per scene name, the code that creates that scene's objects. Loading a scene destroys
// the objects of the old one (not those under DontDestroyOnLoad) and runs the new one's builder.
// An additive load runs the builder beside the active scene; UnloadSceneAsync destroys its objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int handle;
		public string name { get; internal set; }
		public bool IsValid() { return handle != 0; }
		public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
		public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
		public override bool Equals(object obj) { return obj is Scene s && s.handle == handle; }
		public override int GetHashCode() { return handle; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<(string name, AsyncOperation op, LoadSceneMode mode)> pending = new List<(string, AsyncOperation, LoadSceneMode)>();
		static readonly List<Scene> additive = new List<Scene>();
		static Scene active, creating;
		static int nextHandle = 2;

		internal static readonly Scene DontDestroyOnLoadScene = new Scene { handle = 1, name = "DontDestroyOnLoad" };
		internal static Scene CreatingScene => creating.IsValid() ? creating : active;

		/// <summary>The host's part: what creates the objects of the scene of this name.</summary>
		public static void Register(string name, Action build) { builders[name] = build; }

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.TryGetValue(sceneName, out Action build)) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			if (mode == LoadSceneMode.Additive)
			{
				// Added beside the active scene, which stays active; its objects belong to it.
				Scene added = new Scene { handle = nextHandle++, name = sceneName };
				additive.Add(added);
				creating = added;
				try { build(); } finally { creating = default(Scene); }
				return;
			}
			additive.Clear();
			foreach (GameObject go in PlayerLoop.AllGameObjects().ToList())
				if (go.transform.parent == null && go.scene != DontDestroyOnLoadScene) PlayerLoop.DestroyNow(go);
			active = new Scene { handle = nextHandle++, name = sceneName };
			build();
		}

		/// <summary>Progress reaches 0.9 on the next frame; the scene is activated at the end of the
		/// first frame after that in which allowSceneActivation is true.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.ContainsKey(sceneName)) return null;
			var op = new AsyncOperation();
			pending.Add((sceneName, op, mode));
			return op;
		}

		/// <summary>Destroys the objects of the added scene of that name at once; null if none is loaded.</summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			int i = additive.FindIndex(a => a.name == sceneName);
			if (i < 0) return null;
			Scene scene = additive[i];
			additive.RemoveAt(i);
			foreach (GameObject go in PlayerLoop.AllGameObjects().ToList())
				if (go.transform.parent == null && go.scene == scene) PlayerLoop.DestroyNow(go);
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}

		internal static void EndOfFrame()
		{
			foreach (var (name, op, mode) in pending.ToList())
			{
				if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
				if (!op.allowSceneActivation) continue;
				pending.Remove((name, op, mode));
				LoadScene(name, mode);
				op.Complete();
			}
		}

		internal static void Reset()
		{
			pending.Clear();
			additive.Clear();
			active = default(Scene);
		}
	}
}
