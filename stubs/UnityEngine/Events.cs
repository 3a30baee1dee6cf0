// Engine stand-in (not Unity): UnityEvent and UnityAction. Listeners are plain delegates; a copied
// GameObject tree gets copies whose listeners point at the copied components.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners () { listeners.Clear(); }

		protected void Add (Delegate d) { listeners.Add(d); }

		protected void Raise (params object[] args)
		{
			foreach (Delegate d in listeners.ToArray())
			{
				try
				{
					d.DynamicInvoke(args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
		}

		/// <summary>
		/// Listeners from AddListener are copied to a cloned object here and retargeted; Unity does
		/// not serialize such runtime listeners, so an instantiated copy has none.
		/// </summary>
		internal UnityEventBase CloneWith (Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Delegate d in listeners)
			{
				Object mapped;
				if (d.Target is Object target && map.TryGetValue(target, out mapped))
				{
					copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
				}
				else if (d.Target != null && d.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
				{
					// A call with a fixed argument, held as a lambda over a component, calls the copied component.
					object closure = Activator.CreateInstance(d.Target.GetType(), true);
					Cloner.CopyFields(d.Target, closure, map);
					copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), closure, d.Method));
				}
				else
				{
					copy.listeners.Add(d);
				}
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener (UnityAction call) { Add(call); }
		public void Invoke () { Raise(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener (UnityAction<T0> call) { Add(call); }
		public void Invoke (T0 arg0) { Raise(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener (UnityAction<T0, T1> call) { Add(call); }
		public void Invoke (T0 arg0, T1 arg1) { Raise(arg0, arg1); }
	}
}
