// Stand-in for the Unity engine (UnityEngine): Object.Instantiate. Copies an object, its children
// and their components with their field values; references into the copied tree point into the
// copy, other references stay; the game's serializable classes are copied by value. Then the copy
// is awoken as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent)
		{
			if (original is ScriptableObject so) return so.CloneAsset();
			GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(sourceRoot, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.name = sourceRoot.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			PlayerLoop.AwakenTree(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform);
			copy.tag = source.tag;
			if (!source.activeSelf) copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform, s = source.transform;
			t.localPosition = s.localPosition; t.localScale = s.localScale;
			if (s is RectTransform sr && t is RectTransform tr) { tr.anchoredPosition3D = sr.anchoredPosition3D; tr.sizeDelta = sr.sizeDelta; }
			foreach (Component c in source.components.Skip(1))
			{
				if (c.destroyed) continue;
				var clone = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				map[c] = clone;
				copy.AddClonedComponent(clone);
			}
			foreach (Transform child in s.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(t, false);
			}
			return copy;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != typeof(Behaviour) && type != typeof(Component) && type != null; type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(Fields))
				{
					if (f.IsInitOnly && typeof(ICollection).IsAssignableFrom(f.FieldType) && type.Assembly == typeof(Object).Assembly)
						f.SetValue(target, Activator.CreateInstance(f.FieldType));
					else
						f.SetValue(target, Remap(f.GetValue(source), map));
				}
			var owner = typeof(Component).GetField("owner", Fields);
			owner.SetValue(target, map[source.gameObject]);
			if (source is Behaviour b) ((Behaviour)target).enabled = b.enabled;
			target.name = source.name;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Array array when IsObjectType(array.GetType().GetElementType()) || IsPlainType(array.GetType().GetElementType()):
					var newArray = (Array)array.Clone();
					for (int i = 0; i < newArray.Length; i++) newArray.SetValue(Remap(newArray.GetValue(i), map), i);
					return newArray;
				case IList list when list.GetType().IsGenericType && (IsObjectType(list.GetType().GetGenericArguments()[0]) || IsPlainType(list.GetType().GetGenericArguments()[0])):
					var newList = (IList)Activator.CreateInstance(list.GetType());
					foreach (object item in list) newList.Add(Remap(item, map));
					return newList;
				// Each copy gets its own event; listeners added by code are not copied, as in Unity, and
				// the persistent calls are, aimed into the copy.
				case Events.UnityEventBase e: return e.CopyFor(o => (Object)Remap(o, map));
				// A serializable class of the game's is held by value, as Unity serializes it: each copy gets its own.
				case object plain when IsPlainType(plain.GetType()):
					object copy = RuntimeHelpers.GetUninitializedObject(plain.GetType());
					for (Type type = plain.GetType(); type != typeof(object); type = type.BaseType)
						foreach (FieldInfo f in type.GetFields(Fields)) f.SetValue(copy, Remap(f.GetValue(plain), map));
					return copy;
				default: return value;
			}
		}

		static bool IsObjectType(Type t) { return typeof(Object).IsAssignableFrom(t); }
		static bool IsPlainType(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t) && !typeof(Events.UnityEventBase).IsAssignableFrom(t); }
	}
}
