// Stand-in for the tween library's tween types (DG.Tweening): Tween, Tweener, Sequence and the chained settings.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	/// <summary>
	/// Tweens advance through Advance, which kills a tween whose target is destroyed, spends the
	/// delay, then lets Run move the value and hands the leftover time back on completion, so a
	/// Sequence can feed that time to its next item in the same frame.
	/// </summary>
	public abstract class Tween
	{
		internal float delay, waited;
		internal int loops = 1;              // -1 = forever
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool ignoreTimeScale, complete, killed;
		internal TweenCallback onUpdate, onComplete;
		internal UnityEngine.Object target;

		// Advances by dt; returns the time left over once the tween completes, -1 while it runs.
		internal float Advance(float dt)
		{
			if (killed || complete) return dt;
			if (TargetGone()) { killed = true; return dt; }
			if (waited < delay)
			{
				waited += dt;
				if (waited < delay) return -1f;
				dt = waited - delay;
				waited = delay;
			}
			float left = Run(dt);
			onUpdate?.Invoke();
			if (left < 0f) return -1f;
			complete = true;
			onComplete?.Invoke();
			return left;
		}

		bool TargetGone()
		{
			if ((object)target == null) return false;
			if (target == null) return true; // the engine's destroyed-object check
			return target is UnityEngine.Component c && c.gameObject == null;
		}

		internal abstract float Run(float dt);
		internal abstract void Rewind();

		// Back to the start (the delay included) and playing again; a completed tween is already gone.
		public void Restart()
		{
			if (killed || complete) return;
			waited = 0f;
			Rewind();
		}
	}

	public abstract class Tweener : Tween
	{
		internal bool isFrom, isRelative;
		internal abstract void SetupFrom();
	}

	// A tween of one value through a getter and a setter.
	internal sealed class Tweener<T> : Tweener
	{
		readonly Func<T> get;
		readonly Action<T> set;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		readonly T arg;
		readonly float duration;
		T origin, start, end;
		bool started;
		float time;

		internal Tweener(UnityEngine.Object target, Func<T> get, Action<T> set, T endValue, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.target = target; this.get = get; this.set = set; this.lerp = lerp; this.add = add;
			arg = endValue; this.duration = duration;
		}

		// From(): the value jumps to the given one now and tweens back to where it was.
		internal override void SetupFrom()
		{
			if (!isFrom) return;
			if (!started) { origin = get(); started = true; }
			end = origin;
			start = isRelative ? add(origin, arg) : arg;
			set(start);
		}

		internal override float Run(float dt)
		{
			if (!started)
			{
				start = get();
				end = isRelative ? add(start, arg) : arg;
				started = true;
			}
			time += dt;
			bool done = false;
			float left = -1f, pos;
			int cycle = 0;
			if (duration <= 0f) { done = true; left = time; pos = 1f; cycle = Math.Max(loops, 1) - 1; }
			else if (loops > 0 && time >= duration * loops) { done = true; left = time - duration * loops; pos = 1f; cycle = loops - 1; }
			else { cycle = (int)(time / duration); pos = time / duration - cycle; }
			if (loopType == LoopType.Yoyo && cycle % 2 == 1) pos = 1f - pos;
			set(lerp(start, end, DOTween.Evaluate(ease, pos)));
			return done ? left : -1f;
		}

		internal override void Rewind()
		{
			time = 0f;
			if (started) set(start);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		int index;

		internal Sequence() { }

		// Appended tweens play one after the other, under the sequence's update mode.
		public Sequence Append(Tween t)
		{
			if (t == null) return this;
			DOTween.Unregister(t);
			items.Add(t);
			return this;
		}

		/// <summary>
		/// Loops and loop type set on a sequence are never read here, so it plays once and
		/// completes, unlike DOTween, where SetLoops repeats the whole sequence.
		/// </summary>
		internal override float Run(float dt)
		{
			while (index < items.Count)
			{
				float left = items[index].Advance(dt);
				if (left < 0f) return -1f;
				dt = left;
				index++;
			}
			return dt;
		}

		internal override void Rewind()
		{
			for (int i = items.Count - 1; i >= 0; i--) { items[i].complete = false; items[i].Restart(); }
			index = 0;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops < 0 ? -1 : Math.Max(loops, 1); t.loopType = loopType; return t; }
		public static T SetUpdate<T>(this T t, bool ignoreTimeScale) where T : Tween { t.ignoreTimeScale = ignoreTimeScale; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tweener { t.isRelative = isRelative; t.SetupFrom(); return t; }
		public static T From<T>(this T t) where T : Tweener { t.isFrom = true; t.SetupFrom(); return t; }
	}
}
