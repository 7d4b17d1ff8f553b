// Stand-in for Demigiant's DOTween (DG.Tweening), with the UI and TextMesh Pro shortcuts of its
// modules: tweens, sequences and delayed calls advance on the frame loop (PlayerLoop.OnFrame) by
// Time.deltaTime, or by Time.unscaledDeltaTime when independent of the time scale. Start values are
// read when a tween starts, after its delay; the end value is set on completion, then OnComplete
// fires and the tween is killed, and OnKill fires. A tween whose target object was destroyed is
// killed, and only OnKill fires. A Sequence takes appended tweens until it starts to play; after
// that an appended tween plays on its own. Shakes and punches wave around the start value and end
// on it. A tween given an id (as DOTween Pro's DOTweenAnimation, the tween component a prefab
// holds, gives its own) is found by that id; one not auto-killed stays after its end, to be
// restarted.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Linear, OutQuad, OutBack }

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public abstract class Tween
	{
		internal object target, id;
		internal float delay, duration, elapsedDelay, position;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve easeCurve;
		internal bool isSpeedBased, isRelative, isIndependentUpdate, isPlaying = true, autoKill = true, initialized, started, complete, killed;
		internal Sequence parent;
		internal TweenCallback onStart, onComplete, onStepComplete, onKill;

		/// <summary>Reads the start values (and, speed-based, turns the speed into a duration).</summary>
		internal virtual void Startup() { }

		/// <summary>Sets the tweened value at the eased fraction of the way.</summary>
		internal abstract void Apply(float t);

		internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

		internal void Advance(float dt)
		{
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			if (!initialized) { initialized = true; Startup(); }
			if (!started) { started = true; onStart?.Invoke(); }
			position += dt;
			if (position < duration) { Render(position); return; }
			onStepComplete?.Invoke();
			Finish();
		}

		internal void Render(float at) { Apply(Eases.Evaluate(this, duration > 0f ? at / duration : 1f)); }

		internal void Finish()
		{
			Apply(Eases.Evaluate(this, 1f));
			complete = true;
			killed = autoKill;
			onComplete?.Invoke();
		}

		internal void Rewind(bool includeDelay)
		{
			position = 0f;
			complete = false;
			if (includeDelay) elapsedDelay = 0f;
			if (initialized) Render(0f);
			isPlaying = true;
		}
	}

	public abstract class Tweener : Tween { }

	/// <summary>A tween of one value through a getter and a setter.</summary>
	internal class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		readonly Func<T, T, float> distance;
		internal T startValue, endValue;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add = null, Func<T, T, float> distance = null)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
			this.distance = distance;
		}

		internal override void Startup()
		{
			startValue = getter();
			if (isRelative && add != null) endValue = add(startValue, endValue);
			if (isSpeedBased && parent == null && distance != null) duration = duration > 0f ? distance(startValue, endValue) / duration : 0f;
		}

		internal override void Apply(float t) { setter(lerp(startValue, endValue, t)); }
	}

	public sealed class Sequence : Tween
	{
		class Item { public float at; public Tween tween; }

		readonly List<Item> items = new List<Item>();

		internal bool Locked => started || killed || parent != null;

		internal void Add(float at, Tween t)
		{
			DOTween.tweens.Remove(t);
			t.parent = this;
			items.Add(new Item { at = at, tween = t });
			duration = Mathf.Max(duration, at + t.delay + t.duration);
		}

		internal override void Apply(float t)
		{
			float at = t * duration;
			foreach (Item item in items)
			{
				Tween tween = item.tween;
				if (tween.killed) continue;
				float local = at - item.at - tween.delay;
				if (local < 0f)
				{
					if (tween.complete) tween.Rewind(false);
					continue;
				}
				if (!tween.initialized) { tween.initialized = true; tween.Startup(); }
				if (!tween.started) { tween.started = true; tween.onStart?.Invoke(); }
				if (local < tween.duration) { tween.complete = false; tween.Render(local); }
				else if (!tween.complete)
				{
					tween.Apply(Eases.Evaluate(tween, 1f));
					tween.complete = true;
					tween.onComplete?.Invoke();
				}
			}
		}
	}

	static class Eases
	{
		const float Overshoot = 1.70158f;

		internal static float Evaluate(Tween tween, float t)
		{
			if (tween is Sequence) return t;
			if (tween.easeCurve != null) return tween.easeCurve.Evaluate(t);
			switch (tween.ease)
			{
				case Ease.Linear: return t;
				case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		class InitSettings : IDOTweenInit
		{
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
		}

		/// <summary>Nothing to set up: tweens need no pools here.</summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null) { return new InitSettings(); }

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Add(new TweenerCore<float>(() => startValue, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => Math.Abs(b - a)));
		}

		/// <summary>Restarts the live tweens of this target or id, ended ones too; returns how many.</summary>
		public static int Restart(object targetOrId, bool includeDelay = true)
		{
			List<Tween> found = Find(targetOrId);
			foreach (Tween t in found) t.Rewind(includeDelay);
			return found.Count;
		}

		/// <summary>Plays the paused live tweens of this target or id; returns how many.</summary>
		public static int Play(object targetOrId)
		{
			List<Tween> found = Find(targetOrId).Where(t => !t.isPlaying && !t.complete).ToList();
			foreach (Tween t in found) t.isPlaying = true;
			return found.Count;
		}

		static List<Tween> Find(object targetOrId)
		{
			return tweens.Where(t => !t.killed && !t.TargetDestroyed && (ReferenceEquals(t.target, targetOrId) || t.id != null && t.id.Equals(targetOrId))).ToList();
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			if (PlayerLoop.HookFrame(Update)) tweens.Clear();
			tweens.Add(tween);
			return tween;
		}

		static void Update()
		{
			foreach (Tween t in tweens.ToList())
			{
				if (t.killed || t.parent != null) { tweens.Remove(t); continue; }
				if (t.TargetDestroyed) { t.killed = true; tweens.Remove(t); t.onKill?.Invoke(); continue; }
				if (!t.isPlaying || t.complete) continue;
				PlayerLoop.Guard(() => t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime));
				if (t.killed) { tweens.Remove(t); t.onKill?.Invoke(); }
			}
		}
	}

	public static class DOVirtual
	{
		/// <summary>Calls back after delay seconds, by default of real time (ignoring Time.timeScale).</summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Sequence s = DOTween.Sequence();
			s.duration = delay;
			s.onStepComplete = callback;
			s.isIndependentUpdate = ignoreTimeScale;
			return s;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.easeCurve = null; return t; }
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.easeCurve = animCurve; return t; }
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.isSpeedBased = isSpeedBased; return t; }
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

		/// <summary>Adds t after what the sequence holds, unless the sequence has started or t is nested elsewhere.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s == null || t == null || s.Locked || t.killed || t.parent != null || t is Sequence nested && nested == s) return s;
			s.Add(s.duration, t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Reads the start values now. A null tween is ignored.</summary>
		public static void ForceInit(this Tween t)
		{
			if (t == null || t.killed || t.initialized) return;
			t.initialized = true;
			t.Startup();
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

		static Tweener Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			var t = new TweenerCore<Vector3>(getter, setter, endValue, duration, Lerp, (a, b) => a + b, Vector3.Distance);
			t.target = target;
			return DOTween.Add(t);
		}

		static Tweener Number(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			var t = new TweenerCore<float>(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b, (a, b) => Math.Abs(b - a));
			t.target = target;
			return DOTween.Add(t);
		}

		/// <summary>Waves around the start value vibrato times, smaller towards the end with fadeOut, and ends on it.</summary>
		static Tweener Wave(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 amount, float duration, int vibrato, bool fadeOut)
		{
			var t = new TweenerCore<Vector3>(getter, setter, Vector3.zero, duration, (start, end, f) => start + amount * (Mathf.Sin(f * vibrato * Mathf.PI) * (fadeOut ? 1f - f : 1f)));
			t.target = target;
			t.ease = Ease.Linear;
			return DOTween.Add(t);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Number(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
		}

		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			return Wave(target, () => target.localPosition, v => target.localPosition = v, strength, duration, vibrato, fadeOut);
		}

		public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			Transform tr = target.transform;
			return Wave(target, () => tr.localPosition, v => tr.localPosition = v, strength, duration, vibrato, fadeOut);
		}

		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Wave(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, true);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Number(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Number(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
		}

		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration);
		}

		public static Tweener DOAnchorPos3DX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Number(target, () => target.anchoredPosition3D.x, x => target.anchoredPosition3D = new Vector3(x, target.anchoredPosition3D.y, target.anchoredPosition3D.z), endValue, duration);
		}

		public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
		{
			return Number(target, () => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Number(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
		}

		/// <summary>Types endValue over the current text, left to right.</summary>
		public static Tweener DOText(this TMP_Text target, string endValue, float duration, bool richTextEnabled = true)
		{
			var t = new TweenerCore<string>(() => target.text, s => target.text = s, endValue, duration, (start, end, f) =>
			{
				int n = Mathf.Clamp((int)Math.Round(end.Length * f), 0, end.Length);
				return end.Substring(0, n) + (n < start.Length ? start.Substring(n) : "");
			});
			t.target = target;
			t.ease = Ease.Linear;
			return DOTween.Add(t);
		}
	}

	/// <summary>
	/// DOTween Pro's tween component: made as it wakes, moving its RectTransform's anchored position
	/// to endValueV3, under its id; paused unless autoPlay, kept after its end unless autoKill, and
	/// raising onComplete (the prefab's persistent calls) at each end.
	/// </summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public float duration = 1f;
		public Vector3 endValueV3;
		public bool autoPlay = true;
		public bool autoKill = true;
		public UnityEvent onComplete = new UnityEvent();

		void Awake()
		{
			Tween tween = ((RectTransform)transform).DOAnchorPos3D(endValueV3, duration).OnComplete(onComplete.Invoke);
			tween.id = id;
			tween.isPlaying = autoPlay;
			tween.autoKill = autoKill;
		}
	}
}
