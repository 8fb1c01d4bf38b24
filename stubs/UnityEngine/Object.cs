// Stand-in for UnityEngine.Object (Unity 4 engine): identity, destroyed-is-null, Destroy, Instantiate, Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;

		internal int instanceId;
		internal bool destroyed;
		internal bool destroying;
		internal string m_name = "";

		public Object()
		{
			instanceId = ++nextId;
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			if (destroyed)
			{
				return "null";
			}
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return this == (other as Object) && (other == null || other is Object);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a);
			bool bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, whereas Unity refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Engine.DestroyNow(obj);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, true, position, rotation);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (go.activeInHierarchy)
					{
						found.Add(go);
					}
				}
			}
			else
			{
				foreach (Component c in Engine.LiveComponents())
				{
					if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
					{
						found.Add(c);
					}
				}
			}
			Type elementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Array array = Array.CreateInstance(elementType, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				array.SetValue(found[i], i);
			}
			return (Object[])array;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	// Instantiate: copies a GameObject hierarchy (or an asset) field by field, references inside the copy remapped
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).m_go;
			}
			if (source == null)
			{
				Object asset = (Object)Create(original.GetType());
				map[original] = asset;
				CopyFields(original, asset, typeof(Object), map);
				asset.m_name = original.m_name + "(Clone)";
				return asset;
			}
			List<Component> pairs = new List<Component>();
			GameObject root = CloneObject(source, null, map, pairs);
			root.m_name = source.m_name + "(Clone)";
			Transform rt = root.m_transform;
			rt.m_localPosition = setPose ? position : source.m_transform.position;
			rt.m_localRotation = setPose ? rotation : source.m_transform.rotation;
			List<Component> created = new List<Component>();
			for (int i = 0; i < pairs.Count; i += 2)
			{
				Component from = pairs[i];
				Component to = pairs[i + 1];
				created.Add(to);
				if (from is Transform)
				{
					continue;
				}
				CopyFields(from, to, typeof(Component), map);
				if (from is Behaviour)
				{
					((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
				}
			}
			foreach (Component c in created)
			{
				if (!(c is Transform) && !c.destroyed)
				{
					Engine.ComponentAdded(c);
				}
			}
			return (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject copy = new GameObject(source.m_name, true);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.m_active = source.m_active;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				if (c.destroyed)
				{
					continue;
				}
				Component cc = Engine.AttachComponent(copy, c.GetType(), false);
				if (cc is Transform)
				{
					Transform from = (Transform)c;
					Transform to = (Transform)cc;
					copy.m_transform = to;
					to.m_localPosition = from.m_localPosition;
					to.m_localRotation = from.m_localRotation;
					to.m_localScale = from.m_localScale;
					to.m_parent = parent;
					if (parent != null)
					{
						parent.children.Add(to);
					}
				}
				map[c] = cc;
				pairs.Add(c);
				pairs.Add(cc);
			}
			foreach (Transform child in source.m_transform.children.ToArray())
			{
				CloneObject(child.m_go, copy.m_transform, map, pairs);
			}
			return copy;
		}

		static object Create(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		// copies the instance fields declared below stopType (delegates stay as the new object made them)
		static void CopyFields(object from, object to, Type stopType, Dictionary<object, object> map)
		{
			// Every instance field is copied here, public or private, with or without
			// serialization attributes, whereas Unity's Instantiate carries over only serialized
			// fields and leaves the rest at their initial values.
			for (Type t = from.GetType(); t != null && t != stopType && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string || value is Type)
			{
				return value;
			}
			object done;
			if (map.TryGetValue(value, out done))
			{
				return done;
			}
			if (value is Object || value is Delegate)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
				{
					return array.Clone();
				}
				Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = newArray;
				for (int i = 0; i < array.Length; i++)
				{
					newArray.SetValue(Copy(array.GetValue(i), map), i);
				}
				return newArray;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value)
				{
					list.Add(Copy(item, map));
				}
				return list;
			}
			// Dictionaries are copied entry by entry here, even though Unity does not serialize
			// them and so would not carry their contents into a clone.
			if (value is IDictionary && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(type);
				map[value] = dict;
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					dict.Add(Copy(entry.Key, map), Copy(entry.Value, map));
				}
				return dict;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				object copy = Create(type);
				map[value] = copy;
				CopyFields(value, copy, typeof(object), map);
				return copy;
			}
			// An instance of a class that is not marked serializable is shared with the clone
			// here, whereas Unity does not serialize it and so would not copy it over.
			return value;
		}
	}
}
