// Engine stand-in (not Unity): keyframed curves, evaluated for real (cubic Hermite between keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;
		int m_TangentMode;

		public Keyframe (float time, float value) : this(time, value, 0, 0) { }

		public Keyframe (float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
			m_TangentMode = 0;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve () { }
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve Linear (float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
		}

		public Keyframe[] keys
		{
			get { return keyList.ToArray(); }
			set
			{
				keyList.Clear();
				keyList.AddRange(value);
				keyList.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return keyList.Count; } }
		public Keyframe this[int index] { get { return keyList[index]; } }

		public int AddKey (Keyframe key)
		{
			int i = 0;
			while (i < keyList.Count && keyList[i].time < key.time)
			{
				i++;
			}
			if (i < keyList.Count && keyList[i].time == key.time)
			{
				return -1;
			}
			keyList.Insert(i, key);
			return i;
		}

		public int AddKey (float time, float value) { return AddKey(new Keyframe(time, value)); }

		public int MoveKey (int index, Keyframe key)
		{
			keyList.RemoveAt(index);
			return AddKey(key);
		}

		/// <summary>Sets both tangents of a key to the slope between its neighbours.</summary>
		public void SmoothTangents (int index, float weight)
		{
			Keyframe k = keyList[index];
			float slope = 0;
			if (index > 0 && index < keyList.Count - 1)
			{
				Keyframe a = keyList[index - 1], b = keyList[index + 1];
				slope = (b.value - a.value) / (b.time - a.time);
			}
			k.inTangent = slope;
			k.outTangent = slope;
			keyList[index] = k;
		}

		public float Evaluate (float time)
		{
			if (keyList.Count == 0)
			{
				return 0;
			}
			Keyframe first = keyList[0], last = keyList[keyList.Count - 1];
			// Outside the keys the end value is held; there is no preWrapMode or postWrapMode
			// here, unlike Unity, where loop and ping-pong wrapping can be set.
			if (keyList.Count == 1 || time <= first.time || float.IsNaN(time))
			{
				return first.value;
			}
			if (time >= last.time)
			{
				return last.value;
			}
			int i = 1;
			while (keyList[i].time < time)
			{
				i++;
			}
			Keyframe k0 = keyList[i - 1], k1 = keyList[i];
			float dt = k1.time - k0.time;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				return k0.value;
			}
			float t = (time - k0.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
