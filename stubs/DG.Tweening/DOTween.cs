// Stand-in for the tween library's entry point (DG.Tweening): the live tween list, stepped by the host's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);

	public enum Ease { Linear, OutQuad, InOutQuad, OutSine, InBack, OutBack }
	public enum LoopType { Restart, Yoyo }

	public static class DOTween
	{
		static readonly List<Tween> live = new List<Tween>();

		static DOTween()
		{
			Host.Ticking += Tick;
			Host.Unloading += () => live.Clear();
		}

		public static void Init() { }

		public static Sequence Sequence() { return Register(new Sequence()); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Register(new Tweener<float>(null, () => getter(), v => setter(v), endValue, duration, Lerp, (a, b) => a + b));
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Register(new Tweener<int>(null, () => getter(), v => setter(v), endValue, duration,
				(a, b, t) => (int)MathF.Round(Lerp(a, b, t)), (a, b) => a + b));
		}

		internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

		internal static T Register<T>(T t) where T : Tween { live.Add(t); return t; }
		internal static void Unregister(Tween t) { live.Remove(t); }

		// One frame: each live tween advances by scaled time, or unscaled time after SetUpdate(true).
		static void Tick(float dt, float unscaledDt)
		{
			foreach (Tween t in live.ToArray())
			{
				if (!t.killed && !t.complete) t.Advance(t.ignoreTimeScale ? unscaledDt : dt);
				if (t.killed || t.complete) live.Remove(t);
			}
		}

		// Easing curves: t in 0..1 -> eased position (the Back curves overshoot).
		internal static float Evaluate(Ease ease, float t)
		{
			const float c1 = 1.70158f, c3 = c1 + 1f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutBack: { float u = t - 1f; return 1f + c3 * u * u * u + c1 * u * u; }
				default: return 1f - (1f - t) * (1f - t); // OutQuad, the default
			}
		}
	}
}
