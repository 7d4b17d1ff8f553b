// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction, and the editor's
// UnityEventTools (UnityEditor.Events), with which a scene or prefab saves a persistent call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		/// <summary>The calls saved with the scene or prefab: a copy made by Instantiate keeps them, aimed into the copy.</summary>
		internal readonly List<(Object target, MethodInfo method, object[] arguments)> persistentCalls = new List<(Object, MethodInfo, object[])>();
		public abstract void RemoveAllListeners();

		internal UnityEventBase CopyFor(Func<Object, Object> remap)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (var (target, method, arguments) in persistentCalls) copy.persistentCalls.Add((remap(target), method, arguments));
			return copy;
		}

		protected void InvokePersistent(object[] args)
		{
			foreach (var (target, method, arguments) in persistentCalls.ToArray())
			{
				try { method.Invoke(target, method.GetParameters().Length == 0 ? null : arguments ?? args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public override void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { InvokePersistent(null); foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public override void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;

	public static class UnityEventTools
	{
		/// <summary>Saves a call of a method of a scene or prefab object with the event.</summary>
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { Save(unityEvent, call, null); }
		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { Save(unityEvent, call, null); }
		/// <summary>Saves a call with the argument set in the scene.</summary>
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { Save(unityEvent, call, new object[] { argument }); }
		public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object { Save(unityEvent, call, new object[] { argument }); }
		public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) { Save(unityEvent, call, new object[] { argument }); }

		/// <summary>The call's target and method, and the arguments the scene sets (null: the event's own).</summary>
		static void Save(UnityEventBase unityEvent, System.Delegate call, object[] arguments)
		{
			unityEvent.persistentCalls.Add(((UnityEngine.Object)call.Target, call.Method, arguments));
		}
	}
}
