// Stand-in for DOTween's shortcut extensions (DG.Tweening): DOFade, DOColor, DOText, DOScale,
// DOLocalMove, DOAnchorPos, DOPivotX, DOPunchScale, DOShake*, DOBlendable*, DOSetFloat (AudioMixer),
// DOKill and DOComplete on a target (a null target has no tweens).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener Float(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
		{
			return TweenManager.Add(new TweenerCore<float, float, FloatOptions>(get, set, end, duration, Lerp.Float), target);
		}

		static Tweener Vector(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration)
		{
			return TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(get, set, end, duration, Lerp.V3), target);
		}

		// Fades

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return Float(target, () => target.volume, v => target.volume = v, endValue, duration);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return TweenManager.Add(new TweenerCore<Color, Color, ColorOptions>(() => target.color, c => target.color = c, endValue, duration, Lerp.Col), target);
		}

		// Types the new text: the part it shares with the old text stays, the rest appears letter by letter.
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
		{
			// The richTextEnabled argument is ignored here, so rich-text tags appear character by
			// character; DOTween with it true types each tag as a whole.
			return TweenManager.Add(new TweenerCore<string, string, StringOptions>(() => target.text, s => target.text = s, endValue, duration, TypeText), target);
		}

		static string TypeText(string from, string to, float t)
		{
			from = from ?? "";
			to = to ?? "";
			int shared = 0;
			while (shared < from.Length && shared < to.Length && from[shared] == to[shared]) shared++;
			int n = shared + (int)Math.Round((to.Length - shared) * Math.Min(Math.Max(t, 0f), 1f));
			return to.Substring(0, n);
		}

		public static Tweener DOSetFloat(this AudioMixer target, string floatName, float endValue, float duration)
		{
			return Float(target, () => { float v; target.GetFloat(floatName, out v); return v; }, v => target.SetFloat(floatName, v), endValue, duration);
		}

		// Transforms

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			// The snapping argument is ignored here and in DOAnchorPos; DOTween with snapping true
			// rounds the tweened values to whole numbers.
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return TweenManager.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp.V2), target);
		}

		public static Tweener DOPivotX(this RectTransform target, float endValue, float duration)
		{
			return Float(target, () => target.pivot.x, x => { Vector2 p = target.pivot; p.x = x; target.pivot = p; }, endValue, duration);
		}

		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			// Swings vibrato+1 half waves around the start scale, dying out, and ends on it.
			int halfWaves = Math.Max(1, vibrato + 1);
			// Elasticity is ignored here; in DOTween it sets how far the punch swings back past
			// the start value.
			return TweenManager.Add(new Wobble(() => target.localScale, v => target.localScale = v, duration,
				p => Scale(punch, (float)(Math.Sin(p * Math.PI * halfWaves) * (1 - p)))), target);
		}

		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			// Vibrato and randomness are ignored here and in DOShakeScale: each frame takes a
			// fresh random offset in x and y, while DOTween shapes the shake from both arguments.
			return TweenManager.Add(new Wobble(() => target.localPosition, v => target.localPosition = v, duration, p => Shake(strength, p, fadeOut)), target);
		}

		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			return TweenManager.Add(new Wobble(() => target.localScale, v => target.localScale = v, duration, p => Shake(strength, p, fadeOut)), target);
		}

		static readonly System.Random random = new System.Random();

		static Vector3 Shake(float strength, float p, bool fadeOut)
		{
			if (p >= 1) return new Vector3(0, 0, 0);
			float s = strength * (fadeOut ? 1 - p : 1);
			return new Vector3((float)(random.NextDouble() * 2 - 1) * s, (float)(random.NextDouble() * 2 - 1) * s, 0);
		}

		static Vector3 Scale(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }

		// Blendable tweens add their change to whatever the other tweens do.

		public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
		{
			return TweenManager.Add(new Blend(d => target.position = Add(target.position, d), byValue, duration), target);
		}

		public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
		{
			return TweenManager.Add(new Blend(d => target.localPosition = Add(target.localPosition, d), byValue, duration), target);
		}

		public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
		{
			return TweenManager.Add(new Blend(d => target.localScale = Add(target.localScale, d), byValue, duration), target);
		}

		public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// The RotateMode argument is ignored here: each frame's delta is applied as local
			// Euler angles whatever mode is given, while DOTween follows the mode.
			return TweenManager.Add(new Blend(d => target.localRotation = target.localRotation * Quaternion.Euler(d), byValue, duration), target);
		}

		static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		// Control by target

		public static int DOKill(this Component target, bool complete = false)
		{
			return target == null ? 0 : TweenManager.KillTarget(target, complete);
		}

		public static int DOKill(this AudioMixer target, bool complete = false)
		{
			return target == null ? 0 : TweenManager.KillTarget(target, complete);
		}

		public static int DOComplete(this Component target, bool withCallbacks = false)
		{
			// WithCallbacks is ignored here: completing runs the tween to its end through Goto,
			// which fires its callbacks and a sequence's added callbacks; DOTween fires a
			// sequence's inner callbacks only when withCallbacks is true.
			return target == null ? 0 : TweenManager.CompleteTarget(target);
		}

		public static int DOComplete(this AudioMixer target, bool withCallbacks = false)
		{
			return target == null ? 0 : TweenManager.CompleteTarget(target);
		}

		// A value that wobbles around its start (read when the tween starts) and ends on it.
		class Wobble : Tweener
		{
			readonly DOGetter<Vector3> getter;
			readonly DOSetter<Vector3> setter;
			readonly float duration;
			readonly Func<float, Vector3> offset;
			Vector3 start;

			public Wobble(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Func<float, Vector3> offset)
			{
				this.getter = getter;
				this.setter = setter;
				this.duration = duration;
				this.offset = offset;
				ease = Ease.Linear;
			}

			internal override float Duration { get { return duration; } }
			internal override void Startup() { start = getter(); }
			internal override void Render(int loop, float p) { setter(Add(start, offset(Eval(ease, p)))); }
			internal override void MakeFrom() { }
		}

		// Adds the difference between this frame's share of byValue and the share already added.
		class Blend : Tweener
		{
			readonly Action<Vector3> addDelta;
			readonly Vector3 byValue;
			readonly float duration;
			float applied;

			public Blend(Action<Vector3> addDelta, Vector3 byValue, float duration)
			{
				this.addDelta = addDelta;
				this.byValue = byValue;
				this.duration = duration;
			}

			internal override float Duration { get { return duration; } }

			internal override void Render(int loop, float p)
			{
				if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
				float share = Eval(ease, p) + (loopType == LoopType.Incremental ? loop : 0);
				addDelta(Scale(byValue, share - applied));
				applied = share;
			}

			internal override void MakeFrom() { }
		}
	}
}
