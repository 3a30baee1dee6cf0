// Engine stand-in (not Unity): the object model that the game's scripts use. Objects live in a plain
// list; Instantiate deep-copies a GameObject tree and remaps references that point inside it, as
// Unity does for prefabs. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed flag marks an object as dead, and then ==, the bool conversion and Equals(null)
	/// treat it as null, as in Unity. Instantiate sends GameObjects and components to Cloner.
	/// Cloner first builds the copied tree with its root inactive, then copies serialized fields
	/// with references into the tree remapped, and only then restores the root's activity. Other
	/// objects get a shallow MemberwiseClone.
	/// </summary>
	public class Object
	{
		static int nextID = 1;
		readonly int instanceID = nextID++;
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID () { return instanceID; }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode () { return instanceID; }
		public override bool Equals (object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

		static bool Alive (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool (Object o) { return Alive(o); }
		public static bool operator == (Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return !Alive(a) && !Alive(b);
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		/// <summary>A copy of a plain asset (material, mesh, ...); GameObjects and components copy their tree.</summary>
		protected virtual Object CloneAsset ()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		/// <summary>
		/// A null original throws a NullReferenceException here, where Unity throws an
		/// ArgumentException.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			if (original is GameObject go)
			{
				return (T)(Object)Cloner.CloneTree(go, null);
			}
			if (original is Component c)
			{
				GameObject copy = Cloner.CloneTree(c.gameObject, null);
				return (T)(Object)copy.GetComponent(c.GetType());
			}
			Object asset = original.CloneAsset();
			asset.name = original.name + "(Clone)";
			return (T)asset;
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T copy = Instantiate(original);
			Transform t = TransformOf(copy);
			if (t != null)
			{
				if (parent != null)
				{
					t.SetParent(parent, false);
				}
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		static Transform TransformOf (Object o)
		{
			if (o is GameObject go) return go.transform;
			if (o is Component c) return c.transform;
			return null;
		}

		public static void Destroy (Object obj) { Destroy(obj, 0f); }

		public static void Destroy (Object obj, float t)
		{
			if (!Alive(obj))
			{
				return;
			}
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate (Object obj)
		{
			if (Alive(obj))
			{
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow () { destroyed = true; }

		/// <summary>
		/// Unity keeps only root objects this way and warns about any other. This stub marks the
		/// root of whatever hierarchy the object is in instead.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			Transform t = TransformOf(target);
			if (t != null)
			{
				t.root.gameObject.keptOnLoad = true;
			}
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (Object o in FindObjectsOfType(type))
			{
				return o;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in FindObjectsOfType(typeof(T)))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Only GameObjects and their components are searched, so unlike Unity, loaded assets such
		/// as ScriptableObjects are never found.
		/// </summary>
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && c)
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}

	/// <summary>Copies a GameObject tree: serialized fields are copied, references into the tree remapped.</summary>
	static class Cloner
	{
		public static GameObject CloneTree (GameObject source, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> newComponents = new List<Component>();
			GameObject root = CopyObjects(source, map, newComponents, true);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component src && !(src is Transform))
				{
					CopyFields(src, (Component)pair.Value, map);
				}
			}
			Transform srcT = source.transform;
			root.transform.localPosition = srcT.localPosition;
			root.transform.localRotation = srcT.localRotation;
			root.transform.localScale = srcT.localScale;
			if (parent != null)
			{
				root.transform.SetParent(parent, false);
			}
			root.SetActiveFromClone(source.activeSelf);
			return root;
		}

		static GameObject CopyObjects (GameObject source, Dictionary<Object, Object> map, List<Component> created, bool isRoot)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.selfActive = isRoot ? false : source.activeSelf;
			map[source] = copy;
			if (source.transform is RectTransform srcRect)
			{
				RectTransform rt = copy.ReplaceTransformWithRect();
				rt.CopyRectFrom(srcRect);
			}
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(nc);
				map[c] = nc;
				created.Add(nc);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyObjects(child.gameObject, map, created, false);
				childCopy.transform.SetParent(copy.transform, false);
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.transform.localScale = child.localScale;
			}
			return copy;
		}

		internal static void CopyFields (object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f))
					{
						continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static bool IsSerialized (FieldInfo f)
		{
			Type owner = f.DeclaringType;
			if (owner == typeof(Component) || owner == typeof(MonoBehaviour) || owner == typeof(Transform) || owner == typeof(RectTransform))
			{
				return false;
			}
			if (owner.Namespace != null && owner.Namespace.StartsWith("UnityEngine"))
			{
				return true;
			}
			if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
			{
				return false;
			}
			Type type = f.FieldType;
			if (typeof(Delegate).IsAssignableFrom(type) || type == typeof(Hashtable) || type.IsInterface)
			{
				return false;
			}
			return !type.IsGenericType || type.GetGenericTypeDefinition() == typeof(List<>);
		}

		static object CopyValue (object value, Dictionary<Object, Object> map)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map));
				}
				return list;
			}
			if (value is UnityEngine.Events.UnityEventBase ev)
			{
				return ev.CloneWith(map);
			}
			if (!type.IsPrimitive && !type.IsEnum && type != typeof(string) && type.IsSerializable && !type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
