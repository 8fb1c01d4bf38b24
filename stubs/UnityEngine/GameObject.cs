// Stand-in for UnityEngine.GameObject (Unity 4 engine): components, active flags, layer, tag, messages, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true;
		internal bool isPrefab;
		internal bool dontDestroyOnLoad;
		string m_tag = "Untagged";

		/// <summary>
		/// Takes any int here; Unity accepts only layers 0 to 31 and reports an error for any other
		/// value.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			m_name = name;
			Engine.RegisterObject(this);
			m_transform = (Transform)Engine.AttachComponent(this, typeof(Transform));
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool bare)
		{
			m_name = name;
			Engine.RegisterObject(this);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_tag; }
			// Accepts any string and turns null or empty into Untagged; Unity reports an error
			// when the tag is not defined in the Tag Manager.
			set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag)
		{
			// A plain string comparison here; Unity's CompareTag also reports an error when the
			// tag is not defined.
			return m_tag == tag;
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform t = m_transform;
				while (t != null)
				{
					if (!t.m_go.m_active)
					{
						return false;
					}
					t = t.m_parent;
				}
				return m_active;
			}
		}

		public void SetActive(bool value)
		{
			if (m_active == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_active = value;
			bool now = activeInHierarchy;
			if (was != now)
			{
				Engine.ActivityChanged(this, now);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = Engine.AttachComponent(this, componentType);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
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

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect<T>(this, list);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CollectType(this, type, list);
			return TypedArray(type, list);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Subtree(includeInactive))
			{
				Collect<T>(go, list);
			}
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in Subtree(includeInactive))
			{
				CollectType(go, type, list);
			}
			return TypedArray(type, list);
		}

		public T GetComponentInParent<T>()
		{
			T[] all = GetComponentsInParent<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInParent(Type type)
		{
			Component[] all = GetComponentsInParent(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (includeInactive || t.m_go.activeInHierarchy)
				{
					Collect<T>(t.m_go, list);
				}
			}
			return list.ToArray();
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (includeInactive || t.m_go.activeInHierarchy)
				{
					CollectType(t.m_go, type, list);
				}
			}
			return TypedArray(type, list);
		}

		// this object and its descendants, depth first; inactive branches skipped unless includeInactive
		internal List<GameObject> Subtree(bool includeInactive)
		{
			List<GameObject> list = new List<GameObject>();
			if (includeInactive || activeInHierarchy)
			{
				AddSubtree(this, includeInactive, list);
			}
			return list;
		}

		static void AddSubtree(GameObject go, bool includeInactive, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_transform.children)
			{
				if (!child.destroyed && (includeInactive || child.m_go.m_active))
				{
					AddSubtree(child.m_go, includeInactive, list);
				}
			}
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			foreach (Component c in go.components)
			{
				if (c is T && !c.destroyed)
				{
					list.Add((T)(object)c);
				}
			}
		}

		static void CollectType(GameObject go, Type type, List<Component> list)
		{
			foreach (Component c in go.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					list.Add(c);
				}
			}
		}

		static Component[] TypedArray(Type type, List<Component> list)
		{
			Type elementType = typeof(Component).IsAssignableFrom(type) ? type : typeof(Component);
			Array array = Array.CreateInstance(elementType, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				array.SetValue(list[i], i);
			}
			return (Component[])array;
		}

		public void SendMessage(string methodName)
		{
			Messages.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Messages.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(this, methodName, true, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Messages.Send(this, methodName, false, null, options);
		}

		public void BroadcastMessage(string methodName)
		{
			Messages.Broadcast(this, methodName, false, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Messages.Broadcast(this, methodName, true, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, true, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Messages.Broadcast(this, methodName, false, null, options);
		}

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			string[] parts = name.Split('/');
			bool rootOnly = name.StartsWith("/");
			int first = rootOnly ? 1 : 0;
			string rest = string.Join("/", parts, first + 1, parts.Length - first - 1);
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.m_name != parts[first] || !go.activeInHierarchy)
				{
					continue;
				}
				if (rootOnly && go.m_transform.m_parent != null)
				{
					continue;
				}
				if (rest.Length == 0)
				{
					return go;
				}
				Transform found = go.m_transform.Find(rest);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object carries gives an empty array here, while Unity throws a
			// UnityException when the tag is not defined.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.m_tag == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
