// Stand-in for the AppsFlyer Unity SDK (AppsFlyerSDK): events are printed, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace AppsFlyerSDK
{
	public class AppsFlyer
	{
		public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
		{
			Debug.Log("AppsFlyer event " + eventName + ": " + string.Join(", ", eventValues));
		}
	}
}
