// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform as plain objects, with the messages (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy) sent by the frame loop in PlayerLoop.cs. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Models Unity's object graph in memory: a GameObject holds its components with the Transform
	/// kept first, transforms form the parent tree that decides activeInHierarchy, and changes in
	/// activity, added behaviours and destruction are handed to PlayerLoop, while Messages finds
	/// and calls Awake-style methods by reflection and caches them per type.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		public Object() { name = GetType().Name; }

		/// <summary>
		/// Two live objects can get the same value here, while Unity's instance IDs are unique.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !(o == null); }

		public override bool Equals(object other) { return other is Object o ? this == o : base.Equals(other); }
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject g && g.isPrefab) return;
			// Destruction is immediate here; Unity defers it until after the current frame's
			// Update.
			PlayerLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			// Moves the root of a child object too, whereas Unity does this only for root objects
			// and warns otherwise.
			go.transform.root.gameObject.scene = SceneManager.DontDestroyOnLoadScene;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in PlayerLoop.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Place((T)Cloner.Clone(original, parent), position, rotation); }

		static T Place<T>(T obj, Vector3 position, Quaternion rotation) where T : Object
		{
			Transform t = (obj as GameObject)?.transform ?? (obj as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return obj;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;
		internal Scene scene;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			scene = SceneManager.CreatingScene;
			PlayerLoop.Register(this);
			AddComponentInternal(typeof(Transform), false);
			foreach (Type t in components) AddComponent(t);
		}

		internal readonly bool isPrefab;

		internal GameObject(string name, bool rectTransform, bool prefab = false)
		{
			this.name = name;
			isPrefab = prefab;
			scene = SceneManager.CreatingScene;
			if (!prefab) PlayerLoop.Register(this);
			AddComponentInternal(rectTransform ? typeof(RectTransform) : typeof(Transform), false);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && !isPrefab && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (wasActive != activeInHierarchy) PlayerLoop.ActiveChanged(this, activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AddComponentInternal(type, true); }

		internal Component AddComponentInternal(Type type, bool awaken)
		{
			if (typeof(Transform).IsAssignableFrom(type) && components.Count > 0)
			{
				if (type == typeof(RectTransform) && !(components[0] is RectTransform))
				{
					var rect = new RectTransform();
					rect.Attach(this);
					rect.CopyHierarchyFrom((Transform)components[0]);
					components[0] = rect;
					return rect;
				}
				return components[0];
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (awaken && c is Behaviour b) PlayerLoop.Awaken(b);
			return c;
		}

		internal void AddClonedComponent(Component c)
		{
			c.Attach(this);
			if (c is Transform) components.Insert(0, c); else components.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children.ToList()) Collect(child, includeInactive, list);
		}

	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		/// <summary>A component's name is its GameObject's, as in Unity.</summary>
		public new string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }

		internal void Attach(GameObject go) { owner = go; }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string value) { return owner.tag == value; }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (awoken && gameObject.activeInHierarchy) Messages.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Runs even on an inactive GameObject, where Unity refuses to start the coroutine and
			// logs an error.
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines() { foreach (var co in coroutines.ToList()) co.Stop(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentValue;
		/// <summary>
		/// position and localPosition are stored apart and never derived from each other or the
		/// parent, unlike Unity's.
		/// </summary>
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Transform parent { get => parentValue; set => SetParent(value); }
		public Transform root => parentValue == null ? this : parentValue.root;
		public int childCount => children.Count;

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		/// <summary>
		/// worldPositionStays is ignored and neither position changes, whereas Unity keeps the
		/// world position when it is true.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (parentValue == newParent) return;
			bool wasActive = gameObject.activeInHierarchy;
			parentValue?.children.Remove(this);
			parentValue = newParent;
			newParent?.children.Add(this);
			if (newParent != null) gameObject.scene = newParent.gameObject.scene;
			if (wasActive != gameObject.activeInHierarchy) PlayerLoop.ActiveChanged(gameObject, gameObject.activeInHierarchy);
		}

		internal void CopyHierarchyFrom(Transform other)
		{
			parentValue = other.parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(other)] = this;
			children.AddRange(other.children);
			position = other.position; localPosition = other.localPosition; localScale = other.localScale; rotation = other.rotation;
		}

		public Transform GetChild(int index) { return children[index]; }
		public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (parentValue == null) return;
			parentValue.children.Remove(this);
			parentValue.children.Insert(Math.Max(0, Math.Min(index, parentValue.children.Count)), this);
		}


		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		float anchoredZ;
		/// <summary>anchoredPosition with a z, as in Unity: setting either moves the other.</summary>
		public Vector3 anchoredPosition3D { get => new Vector3(anchoredPosition.x, anchoredPosition.y, anchoredZ); set { anchoredPosition = value; anchoredZ = value.z; } }
		public Vector2 sizeDelta { get; set; }
	}

	/// <summary>Unity's reflective message sending: calls a parameterless method by name, public or not.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
			cache[(type, name)] = m;
			return m;
		}

		internal static void Send(Component c, string name)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return;
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}
