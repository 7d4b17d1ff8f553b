// Stand-in for MoreMountains.Tools (the singleton components the scripts derive from).
using UnityEngine;

namespace MoreMountains.Tools
{
	static class Instances
	{
		/// <summary>The one in the scene, else a new GameObject holding it.</summary>
		internal static T FindOrCreate<T>() where T : Component
		{
			T found = Object.FindObjectOfType<T>();
			return found != null ? found : new GameObject(typeof(T).Name).AddComponent<T>();
		}
	}

	/// <summary>One instance per type: the one in the scene, else a new GameObject holding it.</summary>
	public class Singleton<T> : MonoBehaviour where T : Component
	{
		protected static T _instance;

		public static T Instance => _instance == null ? (_instance = Instances.FindOrCreate<T>()) : _instance;

		protected virtual void Awake()
		{
			_instance = this as T;
		}
	}

	/// <summary>Kept across scenes; a second instance destroys itself.</summary>
	public class PersistentSingleton<T> : MonoBehaviour where T : Component
	{
		protected static T _instance;

		public static T Instance => _instance == null ? (_instance = Instances.FindOrCreate<T>()) : _instance;

		protected virtual void Awake()
		{
			if (_instance == null)
			{
				_instance = this as T;
				DontDestroyOnLoad(transform.gameObject);
			}
			else if (this != _instance)
			{
				Destroy(gameObject);
			}
		}
	}

	/// <summary>Kept across scenes; a later instance replaces the earlier one.</summary>
	public class PersistentHumbleSingleton<T> : MonoBehaviour where T : Component
	{
		protected static T _instance;

		public static T Instance => _instance == null ? (_instance = Instances.FindOrCreate<T>()) : _instance;

		protected virtual void Awake()
		{
			if (_instance != null && _instance != this) Destroy(_instance.gameObject);
			_instance = this as T;
			DontDestroyOnLoad(transform.gameObject);
		}
	}
}
