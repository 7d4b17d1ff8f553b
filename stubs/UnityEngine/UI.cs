// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems) and TextMesh Pro
// (TMPro): plain data, nothing drawn. A Button's onClick runs when something calls
// onClick.Invoke(), as a tap would.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => GetComponent<RectTransform>();
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
		[SerializeField] Graphic m_TargetGraphic;

		/// <summary>The graphic it tints; unset, the object's own, else the Image a UI button is made with.</summary>
		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>();
				return m_TargetGraphic;
			}
			set => m_TargetGraphic = value;
		}

		public Image image { get => targetGraphic as Image; set => m_TargetGraphic = value; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool value;
		/// <summary>Turned on, it turns off the other toggles of its group (those under the group's object).</summary>
		public ToggleGroup group { get; set; }
		public bool isOn { get => value; set { if (this.value == value) return; this.value = value; if (value && group != null) foreach (Toggle other in group.GetComponentsInChildren<Toggle>(true)) if (other != this && other.group == group) other.isOn = false; onValueChanged.Invoke(value); } }
	}

	public class ToggleGroup : EventSystems.UIBehaviour { }

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1f;
		float current;
		public float value { get => current; set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); } }
	}

	public class ScrollRect : EventSystems.UIBehaviour
	{
		public RectTransform content;
		public float horizontalNormalizedPosition, verticalNormalizedPosition;
		public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
	}
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.MaskableGraphic
	{
		public string text = "";
		public void SetText(string sourceText) { text = sourceText; }
		public void SetText(string format, float arg0) { text = string.Format(format.Replace("{0}", "{0:0.##}"), arg0); }
		public void SetText(string format, float arg0, float arg1) { text = string.Format(format.Replace("{0}", "{0:0.##}").Replace("{1}", "{1:0.##}"), arg0, arg1); }
		/// <summary>Nothing is laid out: about half an em (36) per character.</summary>
		public float preferredWidth => text.Length * 18f;
	}

	public class TextMeshProUGUI : TMP_Text { }
}
