// Stand-in for the DOTween plug-in (DG.Tweening): tweens, their settings and the shortcuts the game calls, run over frames by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using static DG.Tweening.Core.TweenMath;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only a subset of DOTween's Ease values; the library has many more, such as InQuad, InOutQuad
	/// and InOutBack, which do not exist here.
	/// </summary>
	public enum Ease { Linear, OutQuad, InCubic, OutCubic, InOutCubic, InQuart, InExpo, OutExpo, OutBack, OutElastic, InBounce, OutBounce }

	/// <summary>
	/// DOTween also has LoopType.Incremental, which this stub lacks.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	/// <summary>
	/// DOTween's UpdateType also has Fixed and Manual; this stub advances tweens only in Update and
	/// LateUpdate.
	/// </summary>
	public enum UpdateType { Normal, Late }

	/// <summary>
	/// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
	/// </summary>
	public enum RotateMode { Fast, FastBeyond360 }

	public class Tween
	{
		public float timeScale = 1f;

		internal object target;
		internal float duration;
		internal float delay;
		internal float elapsed;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal UpdateType updateType;
		internal bool isIndependentUpdate;
		internal bool started, killed, isFrom;
		internal TweenCallback onComplete;
		internal Action captureStart;
		internal Action<float> apply;
		internal Action makeFrom;

		internal bool TargetDestroyed()
		{
			UnityEngine.Object obj = target as UnityEngine.Object;
			return target is UnityEngine.Object && obj == null;
		}

		// Advances the tween; returns false once it is over (completed or killed).
		internal bool Step(float dt)
		{
			if (killed) return false;
			if (TargetDestroyed()) { killed = true; return false; }
			dt *= timeScale;
			if (delay > 0f) {
				delay -= dt;
				if (delay > 0f) return true;
				dt = -delay;
				delay = 0f;
			}
			if (!started) Begin();
			elapsed += dt;
			if (loops >= 0 && (duration <= 0f || elapsed >= duration * Math.Max(loops, 1))) {
				Complete();
				return false;
			}
			if (duration <= 0f) { apply(EaseManager.Evaluate(ease, 1f)); return true; }
			int loop = (int)(elapsed / duration);
			float position = (elapsed - loop * duration) / duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) position = 1f - position;
			apply(EaseManager.Evaluate(ease, position));
			return true;
		}

		internal void Begin()
		{
			started = true;
			if (!isFrom) captureStart();
		}

		internal void Complete()
		{
			if (!started) Begin();
			bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
			apply(backAtStart ? 0f : 1f);
			killed = true;
			if (onComplete != null) onComplete();
		}
	}

	public class Tweener : Tween
	{
		// Builds a tweener that moves a value from what it is when the tween starts to endValue.
		internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			T start = default(T);
			T end = endValue;
			Tweener t = new Tweener();
			t.target = target;
			t.duration = duration;
			t.captureStart = () => start = getter();
			t.apply = e => setter(lerp(start, end, e));
			t.makeFrom = () => { end = getter(); start = endValue; setter(start); };
			DOTweenComponent.Add(t);
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
		{
			t.updateType = updateType;
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		// The given value becomes the start: the target jumps to it now and tweens back to where it was.
		public static T From<T>(this T t) where T : Tweener
		{
			if (!t.started && !t.isFrom) {
				t.isFrom = true;
				t.makeFrom();
			}
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || t.killed) return;
			if (complete) t.Complete();
			t.killed = true;
		}
	}

	public static class ShortcutExtensions
	{

		static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

		// Shortest way round for each axis (Fast), or the angles as given (FastBeyond360).
		static Func<Vector3, Vector3, float, Vector3> RotationLerp(RotateMode mode)
		{
			if (mode == RotateMode.FastBeyond360) return Lerp;
			return (a, b, e) => new Vector3(a.x + Wrap(b.x - a.x) * e, a.y + Wrap(b.y - a.y) * e, a.z + Wrap(b.z - a.z) * e);
		}

		static float Shake(float strength, float e)
		{
			return UnityEngine.Random.Range(-strength, strength) * (1f - Math.Min(e, 1f));
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweener.Make(target, () => target.position, v => target.position = snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v, endValue, duration, Lerp);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tweener.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, RotationLerp(mode));
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tweener.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, RotationLerp(mode));
		}

		/// <summary>
		/// Unlike DOTween, vibrato, randomness and fadeOut are ignored here. Each frame picks a
		/// fresh random offset per axis around the start scale, within the strength, and that
		/// offset always shrinks linearly to nothing, so the scale ends back at its start.
		/// </summary>
		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			Tweener t = Tweener.Make(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration,
				(start, end, e) => new Vector3(start.x + Shake(strength, e), start.y + Shake(strength, e), start.z + Shake(strength, e)));
			return t.SetEase(Ease.Linear);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Tweener.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(Snap(v.x, snapping), Snap(v.y, snapping)), endValue, duration, Lerp);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Make(target, () => target.anchoredPosition.x, v => { Vector2 p = target.anchoredPosition; p.x = Snap(v, snapping); target.anchoredPosition = p; }, endValue, duration, Lerp);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Make(target, () => target.anchoredPosition.y, v => { Vector2 p = target.anchoredPosition; p.y = Snap(v, snapping); target.anchoredPosition = p; }, endValue, duration, Lerp);
		}

		/// <summary>
		/// As in DOShakeScale here, and unlike DOTween, vibrato, randomness and fadeOut are
		/// ignored. The offset is redrawn at random every frame and always fades out linearly.
		/// </summary>
		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			Tweener t = Tweener.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(Snap(v.x, snapping), Snap(v.y, snapping)), Vector2.zero, duration,
				(start, end, e) => new Vector2(start.x + Shake(strength, e), start.y + Shake(strength, e)));
			return t.SetEase(Ease.Linear);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, Lerp);
		}

		public static Tweener DOFade(this Text target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration, Lerp);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return Tweener.Make(target, () => target.color, v => target.color = v, endValue, duration, Lerp);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return Tweener.Make(target, () => target.color, v => target.color = v, endValue, duration, Lerp);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTweenComponent.Kill(target, complete);
		}
	}
}

namespace DG.Tweening.Core
{
	// The hidden runner: lives on a "[DOTween]" object kept across scene loads and advances every tween each frame.
	public class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (instance == null) {
				GameObject go = new GameObject("[DOTween]");
				instance = go.AddComponent<DOTweenComponent>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			tweens.Add(t);
		}

		// Kills the running tweens of the target; returns how many.
		internal static int Kill(object target, bool complete)
		{
			int count = 0;
			foreach (Tween t in tweens.ToArray()) {
				if (t.target != target || t.killed) continue;
				t.Kill(complete);
				count++;
			}
			return count;
		}

		void Update()
		{
			Run(UpdateType.Normal);
		}

		void LateUpdate()
		{
			Run(UpdateType.Late);
		}

		static void Run(UpdateType updateType)
		{
			foreach (Tween t in tweens.ToArray()) {
				if (t.updateType != updateType || t.killed) continue;
				try {
					if (!t.Step(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime)) t.killed = true;
				} catch (Exception e) {
					t.killed = true;
					Debug.LogError("DOTween: a tween or its callback threw: " + e);
				}
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	// Ease curves, progress 0..1 in, eased progress out (Back and Elastic overshoot).
	/// <summary>The interpolation that both tween plug-ins use.</summary>
	internal static class TweenMath
	{
		public static float Lerp(float a, float b, float e) { return Mathf.LerpUnclamped(a, b, e); }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float e) { return Vector2.LerpUnclamped(a, b, e); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return Vector3.LerpUnclamped(a, b, e); }
		public static Color Lerp(Color a, Color b, float e) { return Color.LerpUnclamped(a, b, e); }

		/// <summary>An angle brought into -180..180 degrees.</summary>
		public static float Wrap(float angle)
		{
			angle %= 360f;
			if (angle > 180f) angle -= 360f;
			if (angle < -180f) angle += 360f;
			return angle;
		}
	}

	public static class EaseManager
	{
		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (ease) {
				case Ease.Linear: return t;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
				case Ease.InQuart: return t * t * t * t;
				case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
				case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
				case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
				case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
				case Ease.InBounce: return 1f - OutBounce(1f - t);
				case Ease.OutBounce: return OutBounce(t);
				default: return 1f - (1f - t) * (1f - t);
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
