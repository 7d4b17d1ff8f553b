// Stand-in for SuperScrollView (LoopListView2, LoopListViewItem2): a list whose rows come from the
// script's callback and are made from item prefabs by name, pooled and reused. Nothing is drawn
// or scrolled: every row of the list counts as shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperScrollView
{
	/// <summary>One item prefab of a list, named by its GameObject's name (the scene sets these).</summary>
	[Serializable]
	public class ItemPrefabConfData
	{
		public GameObject mItemPrefab;
	}

	/// <summary>A row made from an item prefab; IsInitHandlerCalled is the script's own flag.</summary>
	public class LoopListViewItem2 : MonoBehaviour
	{
		public bool IsInitHandlerCalled { get; set; }
		internal string prefabName;
	}

	/// <summary>
	/// InitListView asks the callback for each row 0..count-1; NewListViewItem gives the callback a
	/// row from the named prefab, reusing a recycled one first. Rows sit under the ScrollRect's
	/// content, else under the list itself.
	/// </summary>
	public class LoopListView2 : MonoBehaviour
	{
		public List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();

		Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
		int itemTotalCount;
		readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
		readonly List<LoopListViewItem2> pool = new List<LoopListViewItem2>();

		Transform Content
		{
			get
			{
				var scroll = GetComponent<UnityEngine.UI.ScrollRect>();
				return scroll != null && scroll.content != null ? scroll.content : transform;
			}
		}

		public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
		{
			foreach (ItemPrefabConfData data in mItemPrefabDataList)
				if (data.mItemPrefab != null) data.mItemPrefab.SetActive(false);
			this.itemTotalCount = itemTotalCount;
			this.onGetItemByIndex = onGetItemByIndex;
			ShowAll();
		}

		/// <summary>An active row from the prefab of that name, a recycled one first; null if there is no such prefab.</summary>
		public LoopListViewItem2 NewListViewItem(string itemPrefabName)
		{
			LoopListViewItem2 item = pool.Find(i => i != null && i.prefabName == itemPrefabName);
			if (item != null)
			{
				pool.Remove(item);
				item.gameObject.SetActive(true);
				return item;
			}
			ItemPrefabConfData data = mItemPrefabDataList.Find(d => d.mItemPrefab != null && d.mItemPrefab.name == itemPrefabName);
			if (data == null)
			{
				Debug.LogError("SuperScrollView: no item prefab named " + itemPrefabName);
				return null;
			}
			GameObject go = Instantiate(data.mItemPrefab, Content);
			go.name = itemPrefabName;
			item = go.GetComponent<LoopListViewItem2>() ?? go.AddComponent<LoopListViewItem2>();
			item.prefabName = itemPrefabName;
			go.SetActive(true);
			return item;
		}

		/// <summary>Recycles every shown row and asks the callback for each row again.</summary>
		public void RefreshAllShownItem()
		{
			ShowAll();
		}

		/// <summary>Nothing scrolls here: every row is already shown.</summary>
		public void MovePanelToItemIndex(int itemIndex, float offset) { }

		void ShowAll()
		{
			foreach (LoopListViewItem2 item in shown)
			{
				if (item == null) continue;
				item.gameObject.SetActive(false);
				pool.Add(item);
			}
			shown.Clear();
			for (int i = 0; i < itemTotalCount; i++)
			{
				LoopListViewItem2 item = onGetItemByIndex(this, i);
				if (item == null) break;
				item.transform.SetSiblingIndex(i);
				shown.Add(item);
			}
		}
	}
}
