// DOTween replacement (not the DOTween library): the DOTween entry point, the frame driver, the
// eases, and the setting extensions (SetEase, SetDelay, OnComplete, ...).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T> ();
	public delegate void DOSetter<in T> (T pNewValue);

	/// <summary>Advances every running tween once a frame, on scaled or unscaled time.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update ()
		{
			DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
		}
	}
}

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> running = new List<Tween>();
		static DOTweenComponent driver;

		internal static void Add (Tween t)
		{
			running.Add(t);
			if (!driver)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenComponent>();
			}
		}

		internal static void Remove (Tween t) { running.Remove(t); }

		internal static void Update (float scaled, float unscaled)
		{
			foreach (Tween t in running.ToArray())
			{
				if (t.parent == null)
				{
					t.Advance(t.unscaled ? unscaled : scaled);
				}
			}
		}

		static List<Tween> Matching (object targetOrId)
		{
			return running.FindAll(t => t.parent == null && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)));
		}

		public static int Kill (object targetOrId, bool complete = false)
		{
			List<Tween> found = Matching(targetOrId);
			foreach (Tween t in found)
			{
				t.Kill(complete);
			}
			return found.Count;
		}

		public static int Complete (object targetOrId)
		{
			List<Tween> found = Matching(targetOrId);
			foreach (Tween t in found)
			{
				t.Complete();
			}
			return found.Count;
		}

		public static bool IsTweening (object targetOrId)
		{
			return Matching(targetOrId).Exists(t => t.IsPlaying());
		}

		public static Sequence Sequence () { return new Sequence(); }

		public static Tweener To (DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float start = 0;
			return Make(() => start = getter(), f => setter(f == 1 ? endValue : start + (endValue - start) * f), () => Math.Abs(endValue - start), duration);
		}

		public static Tweener To (DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			Vector2 start = Vector2.zero;
			return Make(() => start = getter(), f => setter(f == 1 ? endValue : start + (endValue - start) * f), () => (endValue - start).magnitude, duration);
		}

		public static Tweener To (DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			Color start = Color.clear;
			return Make(() => start = getter(), f => setter(f == 1 ? endValue : start + (endValue - start) * f), null, duration);
		}

		internal static Tweener Make (Action capture, Action<float> apply, Func<float> distance, float duration)
		{
			return new Tweener { capture = capture, apply = apply, distance = distance, duration = duration };
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T> (this T t, Ease ease) where T : Tween { t.ease = ease; t.easeCurve = null; return t; }
		public static T SetEase<T> (this T t, AnimationCurve curve) where T : Tween { t.easeCurve = curve; return t; }
		public static T SetDelay<T> (this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetId<T> (this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetTarget<T> (this T t, object target) where T : Tween { t.target = target; return t; }
		public static T SetUpdate<T> (this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T SetSpeedBased<T> (this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
		public static T SetLoops<T> (this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetLoops<T> (this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T OnStart<T> (this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	/// <summary>The standard easing equations, or a curve given with SetEase.</summary>
	static class Eases
	{
		internal static float Evaluate (Tween tween, float t)
		{
			if (tween.easeCurve != null)
			{
				return tween.easeCurve.Evaluate(t);
			}
			const float back = 1.70158f;
			switch (tween.ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: return 1 - (float)Math.Pow(1 - t, 4);
				case Ease.OutQuint: return 1 - (float)Math.Pow(1 - t, 5);
				case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc: return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2;
				case Ease.InBack: return (back + 1) * t * t * t - back * t * t;
				case Ease.OutBack: return 1 + (back + 1) * (float)Math.Pow(t - 1, 3) + back * (float)Math.Pow(t - 1, 2);
				// Any ease not listed above gives OutQuad here, while DOTween computes its own
				// curve for each ease, such as the elastic, bounce and expo ones.
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}
}
