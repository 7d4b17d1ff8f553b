// Stand-in for ScrollSnapExtension (ScrollSnapMenu, ScrollSnapWrap): a paged scroll view that
// snaps to a page. Nothing glides here: a snap sets the page at once, and UpdateLerp, the
// per-frame glide, has nothing to do. ScrollSnapWrap also lays its pages out as the wrap-around
// does, the shown page in the middle slot, and raises its snap event.
using System.Collections.Generic;
using UnityEngine;

namespace ScrollSnapExtension
{
	/// <summary>
	/// actualIndex is the page snapped to; SetupSnap puts it on startingIndex (the page the scene
	/// starts on).
	/// </summary>
	public class ScrollSnapMenu : MonoBehaviour
	{
		public int startingIndex;
		public int actualIndex;

		public void SetupSnap() { actualIndex = startingIndex; }
		public void SnapToIndex(int index) { actualIndex = index; }
		/// <summary>Jumps without the glide; the same as a snap here.</summary>
		public void MoveToIndex(int index) { actualIndex = index; }
		public void UpdateLerp() { }
	}

	/// <summary>
	/// A snap over countElementChilds pages that wraps around: actualIndex counts the snaps (from
	/// startingIndex) and CurrentIndex is the page shown, among the active children of content
	/// (the scene sets it; unset, the ScrollRect's content on this object, else this object). The
	/// shown page sits in the middle slot at x = one page width (its width, else the screen's),
	/// the one before it at 0 and the ones after it further right. onSnap is raised once the pages
	/// are laid out, at each snap.
	/// </summary>
	public class ScrollSnapWrap : MonoBehaviour
	{
		public int countElementChilds;
		public int startingIndex;
		public int actualIndex;
		public RectTransform content;
		public UnityEngine.Events.UnityEvent onSnap = new UnityEngine.Events.UnityEvent();

		public int CurrentIndex => countElementChilds > 0 ? ((actualIndex % countElementChilds) + countElementChilds) % countElementChilds : 0;

		public void SetupSnap() { actualIndex = startingIndex; Layout(); onSnap.Invoke(); }
		public void SnapToNext() { actualIndex++; Layout(); onSnap.Invoke(); }
		public void UpdateLerp() { }

		void Layout()
		{
			if (content == null)
			{
				var scroll = GetComponent<UnityEngine.UI.ScrollRect>();
				content = scroll != null && scroll.content != null ? scroll.content : GetComponent<RectTransform>();
			}
			if (content == null || countElementChilds <= 0) return;
			var pages = new List<RectTransform>();
			foreach (Transform child in content)
				if (child is RectTransform page && child.gameObject.activeSelf && pages.Count < countElementChilds) pages.Add(page);
			if (pages.Count == 0) return;
			int shown = CurrentIndex % pages.Count;
			float width = pages[shown].sizeDelta.x > 0 ? pages[shown].sizeDelta.x : Screen.width;
			for (int i = 0; i < pages.Count; i++)
			{
				RectTransform page = pages[(shown - 1 + i + pages.Count) % pages.Count];
				page.anchoredPosition = new Vector2(i * width, page.anchoredPosition.y);
			}
		}
	}
}
