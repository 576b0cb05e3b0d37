// Stand-in for DOTween's entry points (DG.Tweening): DOTween.To/ToAlpha/Sequence, the settings and
// control extensions (SetEase, SetDelay, SetLoops, OnComplete, From, Play, Pause, Kill, ...), and the
// manager that advances every running tween each frame from a hidden MonoBehaviour on a
// DontDestroyOnLoad GameObject made on first use, with Time.deltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Only float and Vector2 versions of To exist in this stub, while DOTween also has To for
	/// other types such as int, Vector3 and Color.
	/// </summary>
	public static class DOTween
	{
		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return TweenManager.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, Lerp.Float), null);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return TweenManager.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Lerp.V2), null);
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return To(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
		}

		public static Sequence Sequence()
		{
			return TweenManager.Add(new Sequence(), null);
		}
	}

	static class Lerp
	{
		public static float Float(float a, float b, float t) { return a + (b - a) * t; }
		public static Vector2 V2(Vector2 a, Vector2 b, float t) { return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
		public static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
		public static Color Col(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
	}

	static class TweenManager
	{
		static readonly List<Tween> running = new List<Tween>();
		static TweenRunner runner;

		public static T Add<T>(T t, object target) where T : Tween
		{
			if (runner == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			t.target = target;
			running.Add(t);
			return t;
		}

		public static void Update(float deltaTime)
		{
			foreach (Tween t in running.ToArray())
			{
				if (t.killed || t.nested || !t.playing) continue;
				if (t.target is UnityEngine.Object o && o == null)
				{
					t.killed = true; // its target was destroyed
					continue;
				}
				t.elapsed += deltaTime;
				try
				{
					t.Goto(t.elapsed);
					if (t.completed) Kill(t, false);
				}
				catch (Exception e)
				{
					t.killed = true;
					Debug.LogWarning("DOTween: a tween stopped after an error: " + e);
				}
			}
			running.RemoveAll(t => t.killed || t.nested);
		}

		public static void Kill(Tween t, bool complete)
		{
			if (t.killed || t.nested) return;
			if (complete && t.loops >= 0) t.Goto(t.FullLength);
			t.killed = true;
			t.onKill?.Invoke();
		}

		public static int KillTarget(object target, bool complete)
		{
			int n = 0;
			foreach (Tween t in running.ToArray())
			{
				if (t.killed || t.nested || !ReferenceEquals(t.target, target)) continue;
				Kill(t, complete);
				n++;
			}
			return n;
		}

		public static int CompleteTarget(object target)
		{
			int n = 0;
			foreach (Tween t in running.ToArray())
			{
				if (t.killed || t.nested || t.loops < 0 || !ReferenceEquals(t.target, target)) continue;
				Kill(t, true);
				n++;
			}
			return n;
		}
	}

	class TweenRunner : MonoBehaviour
	{
		void Update()
		{
			TweenManager.Update(Time.deltaTime);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && !t.started) t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null) t.loops = loops < 0 ? -1 : Math.Max(1, loops);
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null) t.loopType = loopType;
			return t.SetLoops(loops);
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStart = action;
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStepComplete = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onKill = action;
			return t;
		}

		// Runs from the given value to the target's current one; the target jumps to the given value now.
		public static T From<T>(this T t) where T : Tweener
		{
			if (t != null && !t.started) t.MakeFrom();
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null) t.playing = true;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null) t.playing = false;
			return t;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) TweenManager.Kill(t, complete);
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && !t.killed && !t.completed && t.playing;
		}
	}
}
