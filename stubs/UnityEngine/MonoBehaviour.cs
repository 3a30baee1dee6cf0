// Engine stand-in (not Unity): MonoBehaviour, its message calls and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Coroutines are stepped by hand here: Advance runs a routine to its next yield, following
	/// nested IEnumerators through a stack, and Ready decides from the yielded object whether
	/// RunCoroutines may resume it on a normal pass or an end-of-frame pass. LifeCycle calls engine
	/// messages by reflection and caches each lookup by type and name.
	/// </summary>
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal bool finished;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Advance ()
		{
			waitingOn = null;
			while (!finished)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					// As under the engine: the exception is logged and this coroutine ends.
					Debug.LogException(e);
					finished = true;
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						finished = true;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingOn = current;
				if (current is WaitForSeconds wait)
				{
					resumeAt = Time.time + wait.seconds;
				}
				return;
			}
		}

		internal bool Ready (bool endOfFrame)
		{
			object w = waitingOn;
			if (w is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.time >= resumeAt;
			}
			if (w is Coroutine other)
			{
				return other.finished;
			}
			if (w is AsyncOperation op)
			{
				return op.isDone;
			}
			if (w is CustomYieldInstruction custom)
			{
				return !custom.keepWaiting;
			}
			return true;
		}
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void print (object message) { Debug.Log(message); }

		/// <summary>
		/// Unity refuses to start a coroutine on an inactive GameObject and logs an error, but this
		/// stub starts it without checking.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Advance();
			if (c.finished)
			{
				coroutines.Remove(c);
			}
			return c;
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return StartCoroutine((IEnumerator)LifeCycle.Call(this, methodName));
		}

		public void StopCoroutine (Coroutine routine)
		{
			if (routine != null)
			{
				routine.finished = true;
				coroutines.Remove(routine);
			}
		}

		/// <summary>
		/// Matches by the iterator's type name. In Unity this overload stops only coroutines
		/// started by name, but here it also stops those started from an IEnumerator of that
		/// method.
		/// </summary>
		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.routine.GetType().Name.Contains("<" + methodName + ">"))
				{
					StopCoroutine(c);
				}
			}
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				StopCoroutine(c);
			}
		}

		internal void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished || !c.Ready(endOfFrame))
				{
					continue;
				}
				c.Advance();
				if (c.finished)
				{
					coroutines.Remove(c);
				}
			}
		}
	}

	/// <summary>Calls the engine messages (Awake, OnEnable, Update, ...) on MonoBehaviours by name.</summary>
	static class LifeCycle
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find (Type type, string name)
		{
			MethodInfo m;
			if (cache.TryGetValue((type, name), out m))
			{
				return m;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.ContainsGenericParameters)
					{
						m = candidate;
						break;
					}
				}
				if (m != null)
				{
					break;
				}
			}
			cache[(type, name)] = m;
			return m;
		}

		internal static object Call (MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null || mb.destroyed)
			{
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try
			{
				object result = m.Invoke(mb, args);
				if (name == "Start" && result is IEnumerator routine)
				{
					mb.StartCoroutine(routine);
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Activate (MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				Call(mb, "OnEnable");
			}
		}

		/// <summary>After a change of activity: wakes or disables what the change reaches.</summary>
		internal static void HierarchyChanged (GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive)
			{
				return;
			}
			if (now)
			{
				ActivateTree(go);
			}
			else
			{
				Deactivate(go);
			}
		}

		static void ActivateTree (GameObject go)
		{
			if (!go.selfActive)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
				{
					Activate(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				ActivateTree(child.gameObject);
			}
		}

		internal static void Deactivate (GameObject go, bool isRoot = true)
		{
			if (!isRoot && !go.selfActive)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled)
					{
						Call(mb, "OnDisable");
					}
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Deactivate(child.gameObject, false);
			}
		}
	}
}
