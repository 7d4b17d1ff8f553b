// Stand-in for neuecc's UniRx (Reactive Extensions for Unity): the frame observables, checked once a
// frame on the frame loop (PlayerLoop.OnFrame). Observable.EveryUpdate emits the frame count from
// the frame after the first check; ObserveEveryValueChanged emits the current value on Subscribe,
// then each change, and completes when its Unity object is destroyed. A subscription that throws
// is logged and stops. AddTo disposes with a CompositeDisposable, or when a Component's object is
// destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		public static IObservable<long> EveryUpdate()
		{
			return new FrameObservable<long>(observer =>
			{
				long count = 0;
				bool first = true;
				return () =>
				{
					if (first) first = false;
					else observer.OnNext(count++);
					return true;
				};
			});
		}
	}

	public static class ObserveExtensions
	{
		public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class
		{
			return new FrameObservable<TProperty>(observer =>
			{
				var unityObject = source as UnityEngine.Object;
				bool destroyed() { return source is UnityEngine.Object && unityObject == null; }
				if (source == null || destroyed()) { observer.OnCompleted(); return () => false; }
				TProperty previous = propertySelector(source);
				observer.OnNext(previous);
				return () =>
				{
					if (destroyed()) { observer.OnCompleted(); return false; }
					TProperty current = propertySelector(source);
					if (EqualityComparer<TProperty>.Default.Equals(current, previous)) return true;
					previous = current;
					observer.OnNext(current);
					return true;
				};
			});
		}
	}

	public static class ObservableExtensions
	{
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new Observer<T>(onNext));
		}

		sealed class Observer<T> : IObserver<T>
		{
			readonly Action<T> onNext;
			public Observer(Action<T> onNext) { this.onNext = onNext; }
			public void OnNext(T value) { onNext(value); }
			public void OnError(Exception error) { throw error; }
			public void OnCompleted() { }
		}
	}

	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}

		/// <summary>Disposes when the component's object is destroyed.</summary>
		public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
		{
			if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
			MainThreadDispatcher.Add(() =>
			{
				if (gameObjectComponent != null && gameObjectComponent.gameObject != null) return true;
				disposable.Dispose();
				return false;
			});
			return disposable;
		}
	}

	public sealed class CompositeDisposable : IDisposable
	{
		readonly List<IDisposable> disposables = new List<IDisposable>();
		bool disposed;

		public void Add(IDisposable item)
		{
			if (disposed) item.Dispose();
			else disposables.Add(item);
		}

		/// <summary>Disposes and removes every item; later ones are still taken.</summary>
		public void Clear()
		{
			IDisposable[] items = disposables.ToArray();
			disposables.Clear();
			foreach (IDisposable item in items) item.Dispose();
		}

		public void Dispose()
		{
			disposed = true;
			Clear();
		}
	}

	/// <summary>An observable whose subscription is a step run once a frame until it returns false.</summary>
	sealed class FrameObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, Func<bool>> begin;
		public FrameObservable(Func<IObserver<T>, Func<bool>> begin) { this.begin = begin; }
		public IDisposable Subscribe(IObserver<T> observer) { return MainThreadDispatcher.Add(begin(observer)); }
	}

	static class MainThreadDispatcher
	{
		sealed class Subscription : IDisposable
		{
			public Func<bool> step;
			public bool disposed;
			public void Dispose() { disposed = true; }
		}

		static readonly List<Subscription> subscriptions = new List<Subscription>();

		internal static IDisposable Add(Func<bool> step)
		{
			if (PlayerLoop.HookFrame(Update)) subscriptions.Clear();
			var s = new Subscription { step = step };
			subscriptions.Add(s);
			return s;
		}

		static void Update()
		{
			foreach (Subscription s in subscriptions.ToArray())
			{
				bool going = false;
				if (!s.disposed)
					try { going = s.step(); }
					catch (Exception e) { Debug.LogException(e); }
				if (!going || s.disposed) subscriptions.Remove(s);
			}
		}
	}
}
