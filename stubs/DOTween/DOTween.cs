// Stand-in for DOTween (DG.Tweening): tweens interpolated on the frame loop by a hidden driver object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Linear, InSine, OutSine, OutQuad, InBack, OutBack, InBounce, OutBounce, OutCirc }
	public enum RotateMode { Fast }

	public abstract class Tween
	{
		internal Object target;
		internal bool hasTarget;
		internal float duration, delay, position;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onStart, onUpdate, onComplete;
		internal bool started, done;

		/// <summary>
		/// includeLoops is ignored, as the stub has no loops; real DOTween can repeat a tween and
		/// counts loops here when asked.
		/// </summary>
		public float ElapsedPercentage(bool includeLoops = true) =>
			duration <= 0f ? (position > delay ? 1f : 0f) : Mathf.Clamp01((position - delay) / duration);

		public void Kill(bool complete = false)
		{
			if (done) return;
			if (complete) Finish();
			done = true;
		}

		// Captures the start value (when the delay is over, as DOTween does) and returns how to set the eased progress.
		internal abstract void Begin();
		internal abstract void Apply(float k);

		internal void Step(float dt)
		{
			if (hasTarget && !target) { done = true; return; }
			position += dt;
			if (position < delay) return;
			if (!started) { started = true; Begin(); onStart?.Invoke(); }
			if (done) return;
			float t = ElapsedPercentage();
			Apply(DOTween.Evaluate(ease, t));
			onUpdate?.Invoke();
			if (t >= 1f && !done) { done = true; onComplete?.Invoke(); }
		}

		void Finish()
		{
			if (!started) { started = true; Begin(); }
			Apply(1f);
			onComplete?.Invoke();
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Action<float>> begin;
		Action<float> apply;
		internal Tweener(Func<Action<float>> begin) { this.begin = begin; }
		internal override void Begin() => apply = begin();
		internal override void Apply(float k) => apply(k);
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static Driver driver;

		class Driver : MonoBehaviour
		{
			void Update()
			{
				foreach (Tween t in tweens.ToArray()) if (!t.done) t.Step(Time.deltaTime);
				tweens.RemoveAll(t => t.done);
			}
		}

		internal static Tweener Add(Object target, float duration, Func<Action<float>> begin)
		{
			if (!driver)
			{
				tweens.Clear(); // a driver gone with the whole world (Player.Reset): its tweens went too
				var go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<Driver>();
			}
			var t = new Tweener(begin) { target = target, hasTarget = (object)target != null, duration = duration };
			tweens.Add(t);
			return t;
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			Add(null, duration, () => { float from = getter(); return k => setter(from + (endValue - from) * k); });
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
			Add(null, duration, () => { int from = getter(); return k => setter((int)Math.Round(from + (endValue - from) * k)); });

		const float Overshoot = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				case Ease.InBounce: return 1f - OutBounce(1f - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.OutCirc: t -= 1f; return MathF.Sqrt(1f - t * t);
				default: return t * (2f - t);
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
	}

	// The settings, chained on the tween they set.
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}
}
