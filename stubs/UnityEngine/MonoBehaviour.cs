// Stand-in for UnityEngine.MonoBehaviour (Unity 4 engine): script messages by reflection, Invoke, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal override void EngineAwake()
		{
			Messages.CallLifecycle(this, "Awake");
		}

		internal override void EngineEnable()
		{
			Messages.CallLifecycle(this, "OnEnable");
		}

		internal override void EngineDisable()
		{
			Messages.CallLifecycle(this, "OnDisable");
		}

		internal override void EngineDestroy()
		{
			Messages.CallLifecycle(this, "OnDestroy");
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutineByName(methodName, false, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutineByName(methodName, true, value);
		}

		Coroutine StartCoroutineByName(string methodName, bool hasArg, object value)
		{
			MethodInfo method = Messages.Pick(GetType(), methodName, hasArg, value);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Engine.Print("error Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)method.Invoke(this, Messages.Args(method, hasArg, value));
			}
			catch (Exception e)
			{
				Engine.ReportException(e);
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutine.Stop(this, c => c.methodName == methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutine.Stop(this, c => c.root == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutine.Stop(this, c => c == routine);
		}

		public void StopAllCoroutines()
		{
			Coroutine.Stop(this, c => true);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	// finds and calls script methods by name, the way the engine sends messages
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// methods named name with 0 or 1 parameter, most-derived declarations first
		internal static MethodInfo[] Candidates(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				cache[type] = byName;
			}
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						{
							list.Add(m);
						}
					}
				}
				found = list.ToArray();
				byName[name] = found;
			}
			return found;
		}

		internal static bool Has(Type type, string name)
		{
			return Candidates(type, name).Length > 0;
		}

		// the method a message goes to: with an argument, a matching 1-parameter method first, else a 0-parameter one
		internal static MethodInfo Pick(Type type, string name, bool hasArg, object value)
		{
			MethodInfo none = null;
			MethodInfo one = null;
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (none == null)
					{
						none = m;
					}
				}
				else if (one == null && (!hasArg || Accepts(ps[0].ParameterType, value)))
				{
					one = m;
				}
			}
			if (hasArg)
			{
				return one ?? none;
			}
			return none ?? one;
		}

		static bool Accepts(Type type, object value)
		{
			if (value == null)
			{
				return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			}
			if (type.IsInstanceOfType(value))
			{
				return true;
			}
			return IsNumber(type) && IsNumber(value.GetType());
		}

		static bool IsNumber(Type t)
		{
			return t.IsPrimitive && t != typeof(bool) && t != typeof(char);
		}

		internal static object[] Args(MethodInfo method, bool hasArg, object value)
		{
			ParameterInfo[] ps = method.GetParameters();
			if (ps.Length == 0)
			{
				return null;
			}
			Type pt = ps[0].ParameterType;
			if (!hasArg || value == null)
			{
				return new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			if (!pt.IsInstanceOfType(value))
			{
				value = Convert.ChangeType(value, pt);
			}
			return new object[] { value };
		}

		// calls the method on the behaviour; a returned IEnumerator runs as a coroutine; exceptions are printed
		internal static bool Call(MonoBehaviour target, string name, bool hasArg, object value)
		{
			MethodInfo method = Pick(target.GetType(), name, hasArg, value);
			if (method == null)
			{
				return false;
			}
			Invoke(target, method, Args(method, hasArg, value));
			return true;
		}

		internal static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
		{
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (Exception e)
			{
				Engine.ReportException(e);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				Coroutine.Start(target, routine, method.Name);
			}
		}

		/// <summary>
		/// In this stub, a lifecycle message goes only to the first parameterless candidate, and if
		/// that method returns an IEnumerator, Invoke starts it as a coroutine. Unity instead
		/// reports a lifecycle method with parameters, or one written as a coroutine, as a script
		/// error.
		/// </summary>
		internal static void CallLifecycle(MonoBehaviour target, string name)
		{
			foreach (MethodInfo m in Candidates(target.GetType(), name))
			{
				if (m.GetParameters().Length == 0)
				{
					Invoke(target, m, null);
					return;
				}
			}
		}

		static bool Deliver(GameObject go, string name, bool hasArg, object value)
		{
			if (go == null || go.isPrefab || !go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && Call(mb, name, hasArg, value))
				{
					received = true;
				}
			}
			return received;
		}

		static void Missing(GameObject go, string name, SendMessageOptions options)
		{
			if (options == SendMessageOptions.RequireReceiver && go != null && !go.isPrefab && go.activeInHierarchy)
			{
				Engine.Print("error SendMessage " + name + " has no receiver!");
			}
		}

		internal static void Send(GameObject go, string name, bool hasArg, object value, SendMessageOptions options)
		{
			if (!Deliver(go, name, hasArg, value))
			{
				Missing(go, name, options);
			}
		}

		internal static void Broadcast(GameObject go, string name, bool hasArg, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject o in go.Subtree(false))
			{
				received |= Deliver(o, name, hasArg, value);
			}
			if (!received)
			{
				Missing(go, name, options);
			}
		}
	}
}
