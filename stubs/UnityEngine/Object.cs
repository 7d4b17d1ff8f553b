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
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }
		public HideFlags hideFlags { get; set; }

		public Object() { name = GetType().Name; }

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

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null) return;
			if (t > 0f) { PlayerLoop.After(t, () => Destroy(obj)); return; }
			if (obj is GameObject g && g.isPrefab) return;
			PlayerLoop.DestroyNow(obj);
		}

		public static void DestroyImmediate(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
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
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Place((T)Cloner.Clone(original, null), position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Place((T)Cloner.Clone(original, parent), position, rotation); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }

		static T Place<T>(T obj, Vector3 position, Quaternion rotation) where T : Object
		{
			Transform t = (obj as GameObject)?.transform ?? (obj as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return obj;
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;
		internal Scene scene;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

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
		public Scene sceneOf => scene;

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
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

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

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public bool CompareTag(string value) { return tag == value; }

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToList()) Messages.Send(c, methodName, value);
		}

		public static GameObject Find(string name) { return PlayerLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		public static GameObject FindWithTag(string tag) { return PlayerLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return PlayerLoop.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		/// <summary>A component's name is its GameObject's, as in Unity.</summary>
		public new string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }

		internal void Attach(GameObject go) { owner = go; }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public bool TryGetComponent<T>(out T component) { return owner.TryGetComponent(out component); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public bool CompareTag(string value) { return owner.tag == value; }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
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
		internal readonly List<PlayerLoop.Timer> invokes = new List<PlayerLoop.Timer>();

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var co in coroutines.Where(c => c.Routine == routine).ToList()) co.Stop(); }
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines() { foreach (var co in coroutines.ToList()) co.Stop(); }

		public void Invoke(string methodName, float time)
		{
			invokes.Add(PlayerLoop.After(time, () => Messages.Send(this, methodName), this, methodName));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			var timer = PlayerLoop.After(time, () => Messages.Send(this, methodName), this, methodName);
			timer.repeat = repeatRate;
			invokes.Add(timer);
		}

		public void CancelInvoke() { foreach (var t in invokes) t.cancelled = true; invokes.Clear(); }
		public void CancelInvoke(string methodName) { foreach (var t in invokes.Where(t => t.method == methodName)) t.cancelled = true; invokes.RemoveAll(t => t.method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Any(t => t.method == methodName && !t.cancelled); }
		public bool IsInvoking() { return invokes.Any(t => !t.cancelled); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentValue;
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 eulerAngles { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 lossyScale => localScale;
		public Vector3 up => Vector3.up;
		public Vector3 right => Vector3.right;
		public Vector3 forward => Vector3.forward;

		public Transform parent { get => parentValue; set => SetParent(value); }
		public Transform root => parentValue == null ? this : parentValue.root;
		public int childCount => children.Count;

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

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

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public bool IsChildOf(Transform other) { for (Transform t = this; t != null; t = t.parentValue) if (t == other) return true; return false; }

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		public void DetachChildren() { foreach (Transform c in children.ToList()) c.SetParent(null); }
		public void Translate(Vector3 translation) { position += translation; }
		public void Rotate(Vector3 eulers) { eulerAngles += eulers; }
		public void LookAt(Transform target) { }
		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
		public Vector3 TransformPoint(Vector3 p) { return position + p; }
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		float anchoredZ;
		/// <summary>anchoredPosition with a z, as in Unity: setting either moves the other.</summary>
		public Vector3 anchoredPosition3D { get => new Vector3(anchoredPosition.x, anchoredPosition.y, anchoredZ); set { anchoredPosition = value; anchoredZ = value.z; } }
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);

		public enum Axis { Horizontal, Vertical }
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size); }
		public void GetWorldCorners(Vector3[] corners) { }
	}

	/// <summary>Unity's reflective message sending: calls a method by name, public or not.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			cache[(type, name)] = m;
			return m;
		}

		internal static object Send(Component c, string name, object value = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
