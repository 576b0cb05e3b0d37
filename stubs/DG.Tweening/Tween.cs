// Stand-in for DOTween's tween types (DG.Tweening): Tween, Tweener, Sequence, TweenerCore and the
// enums, callbacks and settings the game uses. A tween renders its state for a time since its start
// (delay, loops, ease, callbacks); TweenManager advances the running ones every frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public enum Ease
	{
		Unset, Linear, OutSine, InQuad, OutQuad, InOutQuad, OutQuart, InOutQuart, InQuint, InOutQuint,
		OutExpo, InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack, OutElastic, InOutFlash
	}

	public abstract class Tween
	{
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal object target;
		internal bool playing = true, killed, started, completed, nested;
		internal TweenCallback onStart, onComplete, onKill, onStepComplete;
		internal float elapsed;
		int renderedLoop = -1;

		// One loop, delay not included.
		internal abstract float Duration { get; }
		internal float FullLength { get { return loops < 0 ? float.PositiveInfinity : delay + Duration * loops; } }

		internal virtual void Startup() { }
		// p: linear fraction of the loop, 0..1.
		internal abstract void Render(int loop, float p);
		internal virtual void NewLoop() { }

		internal virtual void Rewind()
		{
			renderedLoop = -1;
			completed = false;
		}

		// Renders the state at time t since the tween was started (delay included), firing callbacks
		// for the steps it passes.
		internal void Goto(float t)
		{
			if (t < delay || completed) return;
			if (!started)
			{
				started = true;
				Startup();
				onStart?.Invoke();
			}
			float d = Duration;
			int loop;
			float p;
			bool done = false;
			if (d <= 0f)
			{
				loop = loops > 0 ? loops - 1 : 0;
				p = 1f;
				done = true;
			}
			else
			{
				loop = (int)Math.Floor((t - delay) / d);
				if (loops >= 0 && loop >= loops)
				{
					loop = loops - 1;
					p = 1f;
					done = true;
				}
				else p = (t - delay - loop * d) / d;
			}
			if (renderedLoop < 0) renderedLoop = 0;
			while (renderedLoop < loop)
			{
				Render(renderedLoop, 1f);
				onStepComplete?.Invoke();
				renderedLoop++;
				NewLoop();
			}
			Render(loop, p);
			if (done)
			{
				completed = true;
				onStepComplete?.Invoke();
				onComplete?.Invoke();
			}
		}

		internal static float Eval(Ease ease, float t)
		{
			const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad:
				// InOutFlash is computed here as InOutQuad; DOTween's InOutFlash makes the value
				// flash back and forth.
				case Ease.InOutFlash: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
				case Ease.OutQuart: return 1 - (float)Math.Pow(1 - t, 4);
				case Ease.InOutQuart: return t < 0.5f ? 8 * (float)Math.Pow(t, 4) : 1 - (float)Math.Pow(-2 * t + 2, 4) / 2;
				case Ease.InQuint: return (float)Math.Pow(t, 5);
				case Ease.InOutQuint: return t < 0.5f ? 16 * (float)Math.Pow(t, 5) : 1 - (float)Math.Pow(-2 * t + 2, 5) / 2;
				case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
				case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc:
					return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2;
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutBack: return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (t - 1) * (t - 1);
				case Ease.InOutBack:
					return t < 0.5f
						? (float)(Math.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2)) / 2
						: (float)(Math.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
				case Ease.OutElastic:
					return t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
				default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
			}
		}
	}

	public abstract class Tweener : Tween
	{
		internal abstract void MakeFrom();
	}

	public sealed class Sequence : Tween
	{
		class Entry
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Entry> entries = new List<Entry>();
		float length, lastAppendAt;

		internal Sequence() { ease = Ease.Linear; }

		internal override float Duration { get { return length; } }

		void Add(float at, Tween t)
		{
			if (t == null) return;
			t.nested = true;
			entries.Add(new Entry { at = at, tween = t });
			// An inner tween with infinite loops makes the sequence infinitely long here, while
			// DOTween changes such loops to one inside a sequence.
			length = Math.Max(length, at + t.FullLength);
		}

		public Sequence Append(Tween t)
		{
			lastAppendAt = length;
			Add(length, t);
			return this;
		}

		public Sequence Join(Tween t)
		{
			// Join here uses the time of the last Append or AppendInterval, so a Join right after
			// an Insert does not start with the inserted tween as it does in DOTween.
			Add(lastAppendAt, t);
			return this;
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			Add(atPosition, t);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			lastAppendAt = length;
			length += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			entries.Add(new Entry { at = length, callback = callback });
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			foreach (Entry e in entries) e.at += interval;
			length += interval;
			lastAppendAt += interval;
			return this;
		}

		public Sequence PrependCallback(TweenCallback callback)
		{
			entries.Insert(0, new Entry { at = 0, callback = callback });
			return this;
		}

		internal override void Render(int loop, float p)
		{
			float local = p * length;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) local = length - local;
			foreach (Entry e in entries.ToArray())
			{
				if (e.callback != null)
				{
					if (!e.fired && local >= e.at)
					{
						e.fired = true;
						e.callback();
					}
				}
				else if (local >= e.at || e.tween.started)
					e.tween.Goto(Math.Min(Math.Max(local - e.at, 0f), e.tween.FullLength));
			}
		}

		internal override void NewLoop()
		{
			foreach (Entry e in entries)
			{
				e.fired = false;
				e.tween?.Rewind();
			}
		}

		internal override void Rewind()
		{
			base.Rewind();
			NewLoop();
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	// A tween of one value between a start and an end; the start is read when the tween starts
	// (after its delay) unless From() set it.
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		readonly DOGetter<T1> getter;
		readonly DOSetter<T1> setter;
		readonly Func<T1, T1, float, T1> lerp;
		readonly float duration;
		T1 startValue, endValue;
		bool fromSet;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override float Duration { get { return duration; } }

		internal override void Startup()
		{
			if (!fromSet) startValue = getter();
		}

		internal override void Render(int loop, float p)
		{
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
			float e = Eval(ease, p);
			if (loopType == LoopType.Incremental) e += loop;
			setter(lerp(startValue, endValue, e));
		}

		internal override void MakeFrom()
		{
			startValue = endValue;
			endValue = getter();
			fromSet = true;
			setter(startValue);
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { }
	public struct VectorOptions { }
	public struct ColorOptions { }
	public struct StringOptions { }
}
