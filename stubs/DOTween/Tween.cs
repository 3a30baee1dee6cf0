// DOTween replacement (not the DOTween library): tweens and sequences that really advance on the
// engine stand-in's frames, with the eases, callbacks, ids, loops, delays and kill/complete the game
// uses. Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease
	{
		Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, OutQuint, InCirc, OutCirc, InOutCirc, InBack, OutBack
	}

	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
	public enum PathType { CatmullRom }
	public enum PathMode { Full3D }

	public abstract class Tween
	{
		public object id;
		public object target;
		public float timeScale = 1;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve easeCurve;
		internal bool speedBased;
		internal bool unscaled;
		internal bool active = true;
		internal bool started;
		internal bool completed;
		internal Sequence parent;
		internal float delayElapsed;
		internal float position;
		internal TweenCallback onStart, onComplete;

		protected Tween ()
		{
			DOTween.Add(this);
		}

		/// <summary>One loop's length, in seconds.</summary>
		internal abstract float LoopDuration { get; }

		public float Duration (bool includeLoops = true)
		{
			return includeLoops && loops > 1 ? LoopDuration * loops : LoopDuration;
		}

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : LoopDuration * loops; } }

		internal bool TargetGone { get { return target is UnityEngine.Object o && !o; } }

		/// <summary>First reached: start values are read and OnStart runs.</summary>
		internal virtual void Begin ()
		{
			started = true;
			Call(onStart);
		}

		/// <summary>As DOTween's safe mode: an error in a callback is logged and the tween goes on.</summary>
		internal static void Call (TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>Applies the state at this time (seconds after the delay), inside the loops.</summary>
		internal abstract void Apply (float time);

		internal void Advance (float dt)
		{
			if (!active || completed)
			{
				return;
			}
			if (TargetGone)
			{
				DoKill(false);
				return;
			}
			dt *= timeScale;
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay)
				{
					return;
				}
				dt = delayElapsed - delay;
			}
			SetPosition(position + dt);
		}

		/// <summary>Moves to a time after the delay; ends the tween when it passes the last loop.</summary>
		internal void SetPosition (float time)
		{
			try
			{
				if (!started)
				{
					Begin();
				}
				position = time;
				bool ends = position >= FullDuration;
				Apply(ends ? FullDuration : position);
				if (ends && !completed)
				{
					completed = true;
					Call(onComplete);
					if (parent == null)
					{
						DoKill(false);
					}
				}
			}
			catch (Exception e)
			{
				// As DOTween's safe mode: a tween that fails (its target went away) is killed.
				Debug.LogException(e);
				DoKill(false);
			}
		}

		/// <summary>The eased fraction of one loop at this time, turned for odd Yoyo loops.</summary>
		internal float Fraction (float time)
		{
			float loopDur = LoopDuration;
			if (loopDur <= 0)
			{
				return 1;
			}
			int loop = (int)Math.Floor(time / loopDur);
			float t = time / loopDur - loop;
			if (loops > 0 && loop >= loops)
			{
				loop = loops - 1;
				t = 1;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				t = 1 - t;
			}
			return Eases.Evaluate(this, t);
		}

		internal void DoKill (bool complete)
		{
			if (!active)
			{
				return;
			}
			if (complete)
			{
				DoComplete();
			}
			active = false;
			DOTween.Remove(this);
		}

		internal void DoComplete ()
		{
			if (!active || completed || loops < 0)
			{
				return;
			}
			delayElapsed = delay;
			SetPosition(FullDuration);
		}
	}

	/// <summary>Control of a tween; as in DOTween, a call on a null tween does nothing.</summary>
	public static class TweenExtensions
	{
		public static void Kill (this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
		public static void Complete (this Tween t) { if (t != null) t.DoComplete(); }
		public static bool IsPlaying (this Tween t) { return t != null && t.active && !t.completed; }
	}

	/// <summary>A tween of one value, read from a getter when it starts and written through a setter.</summary>
	public class Tweener : Tween
	{
		internal float duration;
		internal Action capture;
		internal Action<float> apply;
		internal Func<float> distance;

		internal override float LoopDuration { get { return duration; } }

		internal override void Begin ()
		{
			if (capture != null)
			{
				capture();
			}
			if (speedBased && distance != null)
			{
				// With SetSpeedBased the duration argument is a speed in units per second.
				duration = duration > 0 ? distance() / duration : 0;
			}
			base.Begin();
		}

		internal override void Apply (float time) { apply(Fraction(time)); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();
		readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
		float length;
		float lastAppendAt;
		float lastTime = -1;

		internal Sequence () { ease = Ease.Linear; }

		internal override float LoopDuration { get { return length; } }

		internal Sequence Add (float at, Tween t)
		{
			DOTween.Remove(t);
			t.parent = this;
			children.Add(new KeyValuePair<float, Tween>(at, t));
			length = Math.Max(length, at + t.delay + t.FullDuration);
			return this;
		}

		public Sequence Append (Tween t) { lastAppendAt = length; return Add(length, t); }
		public Sequence Join (Tween t) { return Add(lastAppendAt, t); }
		public Sequence Insert (float atPosition, Tween t) { return Add(atPosition, t); }
		public Sequence AppendInterval (float interval) { length += interval; return this; }

		public Sequence AppendCallback (TweenCallback callback)
		{
			callbacks.Add(new KeyValuePair<float, TweenCallback>(length, callback));
			return this;
		}

		internal override void Apply (float time)
		{
			float local = length <= 0 ? 0 : Fraction(time) * length;
			foreach (KeyValuePair<float, Tween> child in children.ToArray())
			{
				Tween t = child.Value;
				float childTime = local - child.Key - t.delay;
				if (childTime < 0 || !t.active || (t.completed && childTime >= t.FullDuration))
				{
					continue;
				}
				t.SetPosition(Math.Min(childTime, t.FullDuration));
			}
			foreach (KeyValuePair<float, TweenCallback> cb in callbacks.ToArray())
			{
				if (cb.Key <= local && cb.Key > lastTime)
				{
					Call(cb.Value);
				}
			}
			lastTime = local;
		}
	}
}
