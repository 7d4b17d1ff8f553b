// Stand-in for ItchyOwl.ObjectPooling's GameObjectPooler: copies of a prefab are reused. Recycle
// hides a copy and keeps it; Spawn gives back a kept copy of the same prefab before making a new one.
using System.Collections.Generic;
using UnityEngine;

namespace ItchyOwl.ObjectPooling
{
	public static class GameObjectPooler
	{
		static readonly Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>(ReferenceEqualityComparer.Instance);
		static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

		/// <summary>An active copy of prefab under parent.</summary>
		public static GameObject Spawn(GameObject prefab, Transform parent)
		{
			GameObject copy = null;
			if (free.TryGetValue(prefab, out Stack<GameObject> kept))
				while (copy == null && kept.Count > 0) copy = kept.Pop();
			if (copy == null)
			{
				copy = Object.Instantiate(prefab, parent);
				prefabOf[copy] = prefab;
			}
			else
			{
				copy.transform.SetParent(parent, false);
			}
			copy.SetActive(true);
			return copy;
		}

		/// <summary>Hides a spawned copy for reuse; an object not spawned here is destroyed.</summary>
		public static void Recycle(GameObject copy)
		{
			if (copy == null) return;
			if (!prefabOf.TryGetValue(copy, out GameObject prefab)) { Object.Destroy(copy); return; }
			copy.SetActive(false);
			if (!free.TryGetValue(prefab, out Stack<GameObject> kept)) free[prefab] = kept = new Stack<GameObject>();
			if (!kept.Contains(copy)) kept.Push(copy);
		}
	}
}
