// Stand-ins for the EasyMobile runtime, the IronSource SDK, the Facebook SDK and Firebase: the
// initialisation calls the scripts make, plain. Nothing is signed in, no ad is loaded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
	public static class RuntimeManager
	{
		static bool initialized;
		public static bool IsInitialized() { return initialized; }
		public static void Init() { initialized = true; }
	}
}

public partial class IronSource
{
	public static readonly IronSource Agent = new IronSource();
	public void validateIntegration() { Debug.Log("IronSource: integration validated (stand-in, no ads)"); }
}

namespace Facebook.Unity
{
	public static partial class FB
	{
		/// <summary>Never signed in on this machine, unless a test signs in.</summary>
		public static bool IsLoggedIn { get; set; }
		public static void Init(Action onInitComplete = null) { onInitComplete?.Invoke(); }
		/// <summary>App events are printed, nothing is sent.</summary>
		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { Debug.Log("Facebook event " + logEvent + ": " + string.Join(", ", parameters ?? new Dictionary<string, object>())); }
	}
}

namespace Firebase.RemoteConfig
{
	/// <summary>Remote config answers its defaults: nothing is fetched. No member is called yet.</summary>
	public static class FirebaseRemoteConfig { }
}
