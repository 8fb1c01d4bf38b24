// Stand-in for UnityEngine.Component (Unity 4 engine): a part of a GameObject, with the Unity 4 shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A component that forwards its tag, component lookups and messages to the GameObject in m_go.
	/// It carries the awoken, enableCalled, started and pendingLoad flags plus empty virtual Engine
	/// hooks. Most members dereference m_go directly and so throw when it is null. gameObject,
	/// transform and name do not: transform gives null and name falls back to m_name.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_go;
		internal bool awoken;
		internal bool enableCalled;
		internal bool started;
		internal bool pendingLoad;

		public GameObject gameObject
		{
			get { return m_go; }
		}

		public Transform transform
		{
			get { return m_go == null ? null : m_go.m_transform; }
		}

		public override string name
		{
			get { return m_go == null ? m_name : m_go.name; }
			set
			{
				if (m_go != null)
				{
					m_go.name = value;
				}
				else
				{
					m_name = value;
				}
			}
		}

		public string tag
		{
			get { return m_go.tag; }
			set { m_go.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_go.CompareTag(tag);
		}

		// engine hooks for stand-in components (MonoBehaviour dispatches them to scripts)
		internal virtual void EngineAwake()
		{
		}

		internal virtual void EngineEnable()
		{
		}

		internal virtual void EngineDisable()
		{
		}

		internal virtual void EngineDestroy()
		{
		}

		public T GetComponent<T>()
		{
			return m_go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_go.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_go.GetComponents<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return m_go.GetComponents(type);
		}

		public T GetComponentInChildren<T>()
		{
			return m_go.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_go.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return m_go.GetComponentInChildren(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_go.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_go.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return m_go.GetComponentsInChildren(type);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return m_go.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_go.GetComponentInParent<T>();
		}

		public Component GetComponentInParent(Type type)
		{
			return m_go.GetComponentInParent(type);
		}

		public T[] GetComponentsInParent<T>()
		{
			return m_go.GetComponentsInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return m_go.GetComponentsInParent<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			m_go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_go.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_go.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_go.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName)
		{
			m_go.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			m_go.BroadcastMessage(methodName, parameter);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			m_go.BroadcastMessage(methodName, parameter, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			m_go.BroadcastMessage(methodName, options);
		}

		// Unity 4 shortcuts
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
