// DOTween replacement (not the DOTween library): the DO* shortcuts on engine types that the game
// calls. Each reads its start value when the tween starts and targets the object it was called on.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener Float (object target, Func<float> get, Action<float> set, float end, float duration)
		{
			float start = 0;
			return DOTween.Make(() => start = get(), f => set(f == 1 ? end : start + (end - start) * f), () => Math.Abs(end - start), duration).SetTarget(target);
		}

		static Tweener Vector (object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Make(() => start = get(), f => set(f == 1 ? end : start + (end - start) * f), () => (end - start).magnitude, duration).SetTarget(target);
		}

		static Tweener Colour (object target, Func<Color> get, Action<Color> set, Color end, float duration)
		{
			Color start = Color.clear;
			return DOTween.Make(() => start = get(), f => set(f == 1 ? end : start + (end - start) * f), null, duration).SetTarget(target);
		}

		static Color WithAlpha (Color c, float a) { return new Color(c.r, c.g, c.b, a); }

		/// <summary>
		/// The snapping flag is ignored here and in every other shortcut that takes it, so values
		/// are never rounded; DOTween rounds them to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove (this Transform t, Vector3 end, float duration, bool snapping = false) { return Vector(t, () => t.position, v => t.position = v, end, duration); }
		public static Tweener DOMoveZ (this Transform t, float end, float duration, bool snapping = false)
		{
			return Float(t, () => t.position.z, z => t.position = new Vector3(t.position.x, t.position.y, z), end, duration);
		}
		public static Tweener DOLocalMove (this Transform t, Vector3 end, float duration, bool snapping = false) { return Vector(t, () => t.localPosition, v => t.localPosition = v, end, duration); }
		public static Tweener DOLocalMoveX (this Transform t, float end, float duration, bool snapping = false) { return Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, duration); }
		public static Tweener DOLocalMoveY (this Transform t, float end, float duration, bool snapping = false) { return Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration); }
		public static Tweener DOLocalMoveZ (this Transform t, float end, float duration, bool snapping = false) { return Float(t, () => t.localPosition.z, z => t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z), end, duration); }
		public static Tweener DOScale (this Transform t, Vector3 end, float duration) { return Vector(t, () => t.localScale, v => t.localScale = v, end, duration); }
		public static Tweener DOScale (this Transform t, float end, float duration) { return t.DOScale(new Vector3(end, end, end), duration); }

		public static Tweener DOLocalRotate (this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(t, () => t.localRotation, q => t.localRotation = q, end, duration, mode);
		}

		public static Tweener DORotate (this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(t, () => t.rotation, q => t.rotation = q, end, duration, mode);
		}

		/// <summary>Fast takes the shortest way to the end angles; FastBeyond360 turns by the full difference;
		/// the AxisAdd modes add the angles to the start rotation.</summary>
		static Tweener Rotate (Transform t, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration, RotateMode mode)
		{
			Quaternion startRot = Quaternion.identity;
			Vector3 from = Vector3.zero, by = Vector3.zero;
			Action capture = () =>
			{
				startRot = get();
				from = startRot.eulerAngles;
				by = end - from;
				if (mode == RotateMode.Fast)
				{
					for (int i = 0; i < 3; i++)
					{
						by[i] = Mathf.Repeat(by[i] + 180, 360) - 180;
					}
				}
			};
			Action<float> apply = f =>
			{
				// Only LocalAxisAdd adds to the start rotation; WorldAxisAdd falls to the else
				// branch and turns to the end angles as given, unlike DOTween, which adds them
				// about the world axes.
				if (mode == RotateMode.LocalAxisAdd)
				{
					set(startRot * Quaternion.Euler(end * f));
				}
				else
				{
					set(Quaternion.Euler(from + by * f));
				}
			};
			return DOTween.Make(capture, apply, null, duration).SetTarget(t);
		}

		/// <summary>
		/// pathType, pathMode, resolution and gizmoColor are ignored, so the path is always a
		/// Catmull-Rom curve through the waypoints; PathType.Linear still bends at them here,
		/// unlike DOTween, which moves in straight lines for it.
		/// </summary>
		public static Tweener DOPath (this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return Path(t, () => t.position, v => t.position = v, path, duration);
		}

		public static Tweener DOLocalPath (this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return Path(t, () => t.localPosition, v => t.localPosition = v, path, duration);
		}

		/// <summary>Moves from the current position through the waypoints, at even speed along the segments.</summary>
		static Tweener Path (Transform t, Func<Vector3> get, Action<Vector3> set, Vector3[] waypoints, float duration)
		{
			List<Vector3> points = new List<Vector3>();
			float[] lengths = null;
			float total = 0;
			Action capture = () =>
			{
				points.Clear();
				points.Add(get());
				points.AddRange(waypoints);
				lengths = new float[points.Count - 1];
				total = 0;
				for (int i = 0; i < lengths.Length; i++)
				{
					lengths[i] = Vector3.Distance(points[i], points[i + 1]);
					total += lengths[i];
				}
			};
			Action<float> apply = f =>
			{
				if (lengths.Length == 0)
				{
					return;
				}
				float along = f * total;
				int seg = 0;
				while (seg < lengths.Length - 1 && along > lengths[seg])
				{
					along -= lengths[seg];
					seg++;
				}
				float u = lengths[seg] > 0 ? Mathf.Clamp01(along / lengths[seg]) : 1;
				set(CatmullRom(points, seg, u));
			};
			return DOTween.Make(capture, apply, () => total, duration).SetTarget(t);
		}

		static Vector3 CatmullRom (List<Vector3> p, int seg, float u)
		{
			Vector3 p0 = p[Math.Max(seg - 1, 0)], p1 = p[seg], p2 = p[seg + 1], p3 = p[Math.Min(seg + 2, p.Count - 1)];
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u2 + (3 * p1 - p0 - 3 * p2 + p3) * u3);
		}

		public static Tweener DOAnchorPos (this RectTransform t, Vector2 end, float duration, bool snapping = false)
		{
			return Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
		}

		public static Tweener DOAnchorPosY (this RectTransform t, float end, float duration, bool snapping = false)
		{
			return Float(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), end, duration);
		}

		public static Tweener DOSizeDelta (this RectTransform t, Vector2 end, float duration, bool snapping = false)
		{
			return Vector(t, () => t.sizeDelta, v => t.sizeDelta = v, end, duration);
		}

		public static Tweener DOFieldOfView (this Camera c, float end, float duration) { return Float(c, () => c.fieldOfView, v => c.fieldOfView = v, end, duration); }

		public static Tweener DOColor (this Material m, Color end, float duration) { return Colour(m, () => m.color, c => m.color = c, end, duration); }
		public static Tweener DOColor (this Material m, Color end, string property, float duration) { return Colour(m, () => m.GetColor(property), c => m.SetColor(property, c), end, duration); }
		public static Tweener DOFade (this Material m, float end, string property, float duration) { return Float(m, () => m.GetColor(property).a, a => m.SetColor(property, WithAlpha(m.GetColor(property), a)), end, duration); }
		public static Tweener DOColor (this Light l, Color end, float duration) { return Colour(l, () => l.color, c => l.color = c, end, duration); }
		public static Tweener DOFade (this Material m, float end, float duration) { return Float(m, () => m.color.a, a => m.color = WithAlpha(m.color, a), end, duration); }

		public static Tweener DOColor (this Graphic g, Color end, float duration) { return Colour(g, () => g.color, c => g.color = c, end, duration); }
		public static Tweener DOFade (this Graphic g, float end, float duration) { return Float(g, () => g.color.a, a => g.color = WithAlpha(g.color, a), end, duration); }
		public static Tweener DOFade (this CanvasGroup g, float end, float duration) { return Float(g, () => g.alpha, a => g.alpha = a, end, duration); }
		public static Tweener DOFade (this AudioSource s, float end, float duration) { return Float(s, () => s.volume, v => s.volume = v, end, duration); }

		public static int DOKill (this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
		public static int DOComplete (this Component target) { return DOTween.Complete(target); }
	}
}
