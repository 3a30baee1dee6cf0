// Engine stand-in (not Unity): GameObject, Component and Behaviour with the activation rules the
// scripts rely on (Awake/OnEnable on creation or activation, OnDisable on deactivation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keptOnLoad;
		Transform ownTransform;

		/// <summary>
		/// Any string is kept as the tag and any int as the layer; Unity rejects a tag that is not
		/// defined and a layer outside 0 to 31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this("New Game Object") { }

		public GameObject (string name) : this(name, true) { }

		internal GameObject (string name, bool active)
		{
			this.name = name;
			selfActive = active;
			ownTransform = new Transform();
			AttachComponent(ownTransform);
			all.Add(this);
		}
		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				return selfActive && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive (bool value)
		{
			if (value == selfActive)
			{
				return;
			}
			bool was = activeInHierarchy;
			selfActive = value;
			LifeCycle.HierarchyChanged(this, was);
		}

		internal void SetActiveFromClone (bool value)
		{
			selfActive = value;
			if (value)
			{
				LifeCycle.HierarchyChanged(this, false);
			}
		}

		internal RectTransform ReplaceTransformWithRect ()
		{
			if (ownTransform is RectTransform rect)
			{
				return rect;
			}
			RectTransform rt = new RectTransform();
			rt.TakeOver(ownTransform);
			components[components.IndexOf(ownTransform)] = rt;
			rt.gameObjectRef = this;
			ownTransform.destroyed = true;
			ownTransform = rt;
			return rt;
		}

		internal void AttachComponent (Component c)
		{
			c.gameObjectRef = this;
			components.Add(c);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type)
		{
			if (type == typeof(RectTransform))
			{
				return ReplaceTransformWithRect();
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type needed = req.m_Type0;
				if (needed != null && typeof(Component).IsAssignableFrom(needed) && GetComponent(needed) == null)
				{
					AddComponent(needed);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			if (activeInHierarchy && c is MonoBehaviour mb)
			{
				LifeCycle.Activate(mb);
			}
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T> ()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T> (GameObject go, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, found, includeInactive);
			}
		}

		/// <summary>
		/// Every ancestor is searched whether active or not; Unity's GetComponentInParent skips
		/// inactive objects unless asked to include them.
		/// </summary>
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Components get the call whether or not this object is active; Unity sends no messages to
		/// inactive objects.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					LifeCycle.Call(mb, methodName, value);
				}
			}
		}

		internal override void DestroyNow ()
		{
			if (destroyed)
			{
				return;
			}
			if (activeInHierarchy)
			{
				LifeCycle.Deactivate(this);
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					LifeCycle.Call(mb, "OnDestroy");
				}
				c.destroyed = true;
			}
			if (transform.parent != null)
			{
				transform.parent.children.Remove(transform);
			}
			destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;

		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef != null ? gameObjectRef.name : base.name; } set { gameObjectRef.name = value; } }
		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }

		/// <summary>
		/// A tag that is not defined just gives false here; Unity reports an error for it.
		/// </summary>
		public bool CompareTag (string tag) { return gameObjectRef.tag == tag; }
		public T GetComponent<T> () { return gameObjectRef.GetComponent<T>(); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () { return gameObjectRef.GetComponentInParent<T>(); }

		internal override void DestroyNow ()
		{
			if (destroyed)
			{
				return;
			}
			if (this is MonoBehaviour mb)
			{
				if (mb.enabled && gameObjectRef.activeInHierarchy && mb.awoken)
				{
					LifeCycle.Call(mb, "OnDisable");
				}
				mb.StopAllCoroutines();
				if (mb.awoken)
				{
					LifeCycle.Call(mb, "OnDestroy");
				}
			}
			destroyed = true;
			gameObjectRef.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy)
				{
					if (value)
					{
						LifeCycle.Activate(mb);
					}
					else if (mb.awoken)
					{
						LifeCycle.Call(mb, "OnDisable");
					}
				}
			}
		}
	}
}
