// Stand-in for the publisher's analytics SDK (Falcon's FalconFirebaseLogger) and the Firebase
// Analytics Parameter its events carry: every call is only printed through Debug.Log.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		/// <summary>
		/// Firebase's Parameter passes its name and value to the native SDK; this one keeps only
		/// the text "name=value", which LogEvent prints.
		/// </summary>
		readonly string text;
		public Parameter(string name, string value) { text = name + "=" + value; }
		public Parameter(string name, long value) { text = name + "=" + value; }
		public Parameter(string name, double value) { text = name + "=" + value; }
		public override string ToString() { return text; }
	}
}

public static class FalconFirebaseLogger
{
	static int maxLevel;

	public static int MaxLevel
	{
		get { return maxLevel; }
		set { maxLevel = value; Debug.Log("FalconFirebaseLogger: MaxLevel " + value); }
	}

	public static void LevelComplete(string difficult, int level) { Debug.Log("FalconFirebaseLogger: LevelComplete " + level + " " + difficult); }
	public static void LevelFail(string difficult, int level) { Debug.Log("FalconFirebaseLogger: LevelFail " + level + " " + difficult); }

	public static void LogEvent(string name, params Firebase.Analytics.Parameter[] parameters)
	{
		Debug.Log("FalconFirebaseLogger: " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
	}
}
