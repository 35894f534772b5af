// Stand-in for DOTween (DG.Tweening): tweens and sequences that advance on each engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal float delay, elapsed;
		internal bool started, done;
		internal TweenCallback onComplete;

		protected Tween() { DOTween.running.Add(this); }
		internal abstract float Duration { get; }
		internal virtual bool TargetGone { get { return false; } }
		internal virtual void Begin() { }
		internal abstract void Goto(float t);

		// Moves to time (delay included); true once finished.
		internal bool Seek(float time)
		{
			elapsed = time;
			float t = time - delay;
			if (t < 0 || done) return done;
			if (!started) { started = true; Begin(); }
			bool finish = t >= Duration - 1e-4f;
			Goto(finish ? Duration : t);
			if (!finish) return false;
			done = true;
			if (onComplete != null) onComplete();
			return true;
		}
	}

	public class Tweener : Tween
	{
		readonly UnityEngine.Object target;
		readonly Func<float> get;
		readonly Action<float> set;
		readonly float to, duration;
		float from;

		internal Tweener(UnityEngine.Object target, Func<float> get, Action<float> set, float to, float duration)
		{
			this.target = target; this.get = get; this.set = set; this.to = to; this.duration = duration;
		}

		internal override float Duration { get { return duration; } }
		internal override bool TargetGone { get { return target == null; } }
		internal override void Begin() { from = get(); }
		internal override void Goto(float t)
		{
			float k = duration > 0 ? t / duration : 1f;
			set(from + (to - from) * k * (2f - k));
		}
	}

	public class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> parts = new List<KeyValuePair<float, Tween>>();
		float end, lastStart;

		internal override float Duration { get { return end; } }
		internal override bool TargetGone { get { return parts.Exists(p => !p.Value.done && p.Value.TargetGone); } }

		internal override void Goto(float t)
		{
			foreach (var p in parts)
				if (t >= p.Key) p.Value.Seek(t - p.Key);
		}

		Sequence Insert(float at, Tween t)
		{
			DOTween.running.Remove(t);
			parts.Add(new KeyValuePair<float, Tween>(at, t));
			lastStart = at;
			end = Math.Max(end, at + t.delay + t.Duration);
			return this;
		}

		public Sequence Append(Tween t) { return Insert(end, t); }
		public Sequence Join(Tween t) { return Insert(lastStart, t); }
		public Sequence AppendInterval(float interval) { end += interval; return this; }
	}

	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();

		static DOTween()
		{
			EngineHost.Ticked += Tick;
			EngineHost.Resetting += running.Clear;
		}

		static void Tick()
		{
			foreach (var t in running.ToArray())
				if (t.TargetGone || t.Seek(t.elapsed + Time.deltaTime)) running.Remove(t);
		}

		/// <summary>
		/// Init does nothing in this stub, whereas DOTween's Init sets up the library and returns
		/// an object for its settings.
		/// </summary>
		public static void Init() { }
		public static Sequence Sequence() { return new Sequence(); }
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween { return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return new Tweener(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
		}
	}
}
