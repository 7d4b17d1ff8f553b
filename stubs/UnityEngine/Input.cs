// Stand-in for the Unity engine (UnityEngine): Input, Screen, SystemInfo and GUILayout, as on a
// phone that nobody touches: no key, button or touch is ever down (but a key a test releases or a
// tap a test makes), and the OnGUI buttons are never pressed. The screen is a 750 x 1334 portrait
// phone's.
namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition => Vector3.zero;
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
		static KeyCode keyUp = KeyCode.None;
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == keyUp; }
		/// <summary>Only a test's own call releases a key: GetKeyUp answers it until the end of the next frame.</summary>
		public static void ReleaseKeyForTest(KeyCode key) { keyUp = key; PlayerLoop.OnEndOfFrame += EndKeyUp; }
		static void EndKeyUp() { keyUp = KeyCode.None; PlayerLoop.OnEndOfFrame -= EndKeyUp; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && tapped != null; }
		/// <summary>The object under the tap, which EventSystem's raycast hits while the tap lasts.</summary>
		internal static GameObject tapped;
		/// <summary>Only a test's own call taps: the left button is released over target until the end of the next frame.</summary>
		public static void TapForTest(GameObject target) { tapped = target; PlayerLoop.OnEndOfFrame += EndTap; }
		static void EndTap() { tapped = null; PlayerLoop.OnEndOfFrame -= EndTap; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		public static int width => 750;
		public static int height => 1334;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Stand-in phone";
		public static string operatingSystem => "Android OS (stand-in)";
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
