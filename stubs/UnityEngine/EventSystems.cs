// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): EventSystem,
// PointerEventData and RaycastResult. Nothing is drawn, so a raycast hits nothing but the object of a
// test's Input.TapForTest; other taps are made by invoking a Button's onClick.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	/// <summary>current is the last enabled one; the scene holds it.</summary>
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }

		/// <summary>Nothing is drawn, so nothing is under the pointer but the object a test's tap is on.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			if (Input.tapped != null) raycastResults.Add(new RaycastResult { gameObject = Input.tapped });
		}
	}
}
