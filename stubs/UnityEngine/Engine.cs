// Stand-in for the Unity 4 engine loop (host hooks, not Unity API): objects, lifecycle, frame step, scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameStep = 1f / 30f;
		public static Action<string> output;
		public static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		public static bool traceErrors;
		public static bool quitRequested;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

		static readonly List<Action<float>> frameSystems = new List<Action<float>>();
		static readonly List<Action<float>> fixedSystems = new List<Action<float>>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> loadPending = new List<Component>();
		static readonly List<DestroyEntry> destroyQueue = new List<DestroyEntry>();
		static readonly List<KeyValuePair<string, bool>> levelQueue = new List<KeyValuePair<string, bool>>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static int loadDepth;
		/// <summary>
		/// The generator starts from seed 1, and Reset puts it back to 1, so every run repeats the
		/// same numbers; Unity seeds its random generator differently on each run.
		/// </summary>
		internal static System.Random random = new System.Random(1);
		internal static int seed = 1;

		class DestroyEntry
		{
			public Object target;
			public double time;
		}

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public double time;
			public float rate;
		}

		// ---- host hooks ----

		public static void Print(string line)
		{
			if (output != null)
			{
				output(line);
			}
			else
			{
				Console.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + line);
			}
		}

		public static void RegisterFrameSystem(Action<float> tick)
		{
			if (!frameSystems.Contains(tick))
			{
				frameSystems.Add(tick);
			}
		}

		public static void RegisterFixedSystem(Action<float> tick)
		{
			if (!fixedSystems.Contains(tick))
			{
				fixedSystems.Add(tick);
			}
		}

		public static void Seed(int value)
		{
			seed = value;
			random = new System.Random(value);
		}

		public static void Step()
		{
			Time.Advance();
			RunStarts();
			// FixedUpdate, the fixed systems and the fixed coroutines run exactly once per Step
			// while timeScale is above zero; Unity instead runs its fixed step as many times as
			// fixedDeltaTime fits into the elapsed time, which can be zero, one or several times
			// in one frame.
			if (Time.timeScale > 0f)
			{
				CallAll("FixedUpdate");
				RunSystems(fixedSystems);
				Coroutine.RunFixed();
			}
			CallAll("Update");
			RunInvokes();
			Coroutine.RunFrame();
			RunSystems(frameSystems);
			CallAll("LateUpdate");
			Coroutine.RunEndOfFrame();
			RunDestroyQueue();
			RunLevelLoads();
			Input.EndFrame();
		}

		// destroys every object (OnDisable, OnDestroy run), then clears time, input, queues and the prefs cache; systems stay registered
		public static void Reset()
		{
			DestroyAll();
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
			}
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			behaviours.Clear();
			loadPending.Clear();
			destroyQueue.Clear();
			levelQueue.Clear();
			invokes.Clear();
			Coroutine.StopAll();
			loadDepth = 0;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Seed(1);
			PlayerPrefs.Unload();
			Application.loadedLevelName = "";
		}

		static void DestroyAll()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.m_transform.m_parent == null)
				{
					DestroyNow(go);
				}
			}
			Compact();
		}

		// the device quits: OnApplicationQuit to every script, then every object is destroyed (OnDisable, OnDestroy)
		public static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (Runs(mb))
				{
					Messages.CallLifecycle(mb, "OnApplicationQuit");
				}
			}
			DestroyAll();
		}

		// the app goes to the background (true) or comes back (false)
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (Runs(mb))
				{
					Messages.Call(mb, "OnApplicationPause", true, paused);
				}
			}
		}

		public static void BeginLoad()
		{
			loadDepth++;
		}

		public static void EndLoad()
		{
			if (loadDepth == 0)
			{
				return;
			}
			loadDepth--;
			if (loadDepth > 0)
			{
				return;
			}
			Component[] pending = loadPending.ToArray();
			loadPending.Clear();
			foreach (Component c in pending)
			{
				c.pendingLoad = false;
			}
			foreach (Component c in pending)
			{
				if (Live(c) && c.m_go.activeInHierarchy)
				{
					Awake(c);
				}
			}
			foreach (Component c in pending)
			{
				if (Live(c) && c.m_go.activeInHierarchy && c.awoken)
				{
					Enable(c);
				}
			}
		}

		public static GameObject MakePrefab(GameObject root)
		{
			foreach (GameObject go in root.Subtree(true))
			{
				go.isPrefab = true;
			}
			return root;
		}

		public static bool IsPrefab(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component)
			{
				go = ((Component)obj).m_go;
			}
			return go != null && go.isPrefab;
		}

		public static T[] Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components.ToArray())
			{
				T t = c as T;
				if (t != null && Live(c))
				{
					list.Add(t);
				}
			}
			return list.ToArray();
		}

		// loads a registered scene now (what Application.LoadLevel does at the end of a frame)
		public static void LoadLevelNow(string name, bool additive)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Print("error Scene '" + name + "' couldn't be loaded");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (!go.destroyed && !go.isPrefab && !go.dontDestroyOnLoad && go.m_transform.m_parent == null)
					{
						DestroyNow(go);
					}
				}
				Compact();
				Application.loadedLevelName = name;
			}
			Print("scene " + name);
			BeginLoad();
			try
			{
				builder();
			}
			catch (Exception e)
			{
				ReportException(e);
			}
			finally
			{
				EndLoad();
			}
		}

		// ---- used by the other stand-in classes ----

		internal static void ReportException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			Print("error " + e.GetType().Name + ": " + e.Message);
			if (traceErrors)
			{
				Console.Error.WriteLine(e.ToString());
			}
		}

		internal static bool Live(Component c)
		{
			return !c.destroyed && c.m_go != null && !c.m_go.destroyed && !c.m_go.isPrefab;
		}

		static bool Runs(Behaviour b)
		{
			return Live(b) && !b.pendingLoad && b.m_enabled && b.m_go.activeInHierarchy;
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && !go.isPrefab)
				{
					yield return go;
				}
			}
		}

		internal static IEnumerable<Component> LiveComponents()
		{
			foreach (Component c in components.ToArray())
			{
				if (Live(c))
				{
					yield return c;
				}
			}
		}

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static Component AttachComponent(GameObject go, Type type)
		{
			return AttachComponent(go, type, true);
		}

		internal static Component AttachComponent(GameObject go, Type type, bool addRequired)
		{
			foreach (RequireComponent req in addRequired ? type.GetCustomAttributes(typeof(RequireComponent), true) : new object[0])
			{
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && !needed.IsAbstract && go.GetComponent(needed) == null)
					{
						go.AddComponent(needed);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_go = go;
			go.components.Add(c);
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Add(mb);
			}
			return c;
		}

		// a component was added (or instantiated): Awake and OnEnable now, or at EndLoad while a scene loads
		internal static void ComponentAdded(Component c)
		{
			if (loadDepth > 0)
			{
				c.pendingLoad = true;
				loadPending.Add(c);
				return;
			}
			if (c.m_go.isPrefab || !c.m_go.activeInHierarchy)
			{
				return;
			}
			Awake(c);
			if (Live(c) && c.m_go.activeInHierarchy)
			{
				Enable(c);
			}
		}

		static void Awake(Component c)
		{
			if (c.awoken)
			{
				return;
			}
			c.awoken = true;
			c.EngineAwake();
		}

		static void Enable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (c.enableCalled || c.destroyed || (b != null && !b.m_enabled))
			{
				return;
			}
			c.enableCalled = true;
			c.EngineEnable();
		}

		static void Disable(Component c)
		{
			if (!c.enableCalled)
			{
				return;
			}
			c.enableCalled = false;
			c.EngineDisable();
		}

		// the object's activeInHierarchy changed: Awake/OnEnable or OnDisable over its active branch
		internal static void ActivityChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab || go.destroyed)
			{
				return;
			}
			List<GameObject> branch = new List<GameObject>();
			ActiveBranch(go, branch);
			foreach (GameObject o in branch)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c.pendingLoad || c.destroyed)
					{
						continue;
					}
					if (nowActive)
					{
						if (!o.activeInHierarchy)
						{
							break;
						}
						Awake(c);
						if (Live(c) && o.activeInHierarchy)
						{
							Enable(c);
						}
					}
					else
					{
						Disable(c);
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null)
						{
							mb.StopAllCoroutines();
						}
					}
				}
			}
		}

		static void ActiveBranch(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_transform.children.ToArray())
			{
				if (child.m_go.m_active)
				{
					ActiveBranch(child.m_go, list);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || b.pendingLoad || b.destroyed || b.m_go == null || b.m_go.isPrefab || !b.m_go.activeInHierarchy)
			{
				return;
			}
			if (b.m_enabled)
			{
				Enable(b);
			}
			else
			{
				Disable(b);
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			DestroyEntry e = new DestroyEntry();
			e.target = obj;
			e.time = Time.timeExact + t;
			destroyQueue.Add(e);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.destroying)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				go.destroying = true;
				List<GameObject> all = go.Subtree(true);
				foreach (GameObject o in all)
				{
					o.destroying = true;
				}
				foreach (GameObject o in all)
				{
					foreach (Component c in o.components.ToArray())
					{
						Disable(c);
					}
				}
				foreach (GameObject o in all)
				{
					foreach (Component c in o.components.ToArray())
					{
						if (c.awoken)
						{
							c.EngineDestroy();
						}
					}
				}
				foreach (GameObject o in all)
				{
					foreach (Component c in o.components)
					{
						Forget(c);
					}
					o.destroyed = true;
				}
				Transform parent = go.m_transform.m_parent;
				if (parent != null)
				{
					parent.children.RemoveAll(t => ReferenceEquals(t, go.m_transform));
				}
			}
			else if (comp != null)
			{
				if (comp is Transform)
				{
					Print("error Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				comp.destroying = true;
				Disable(comp);
				if (comp.awoken)
				{
					comp.EngineDestroy();
				}
				Forget(comp);
				comp.m_go.components.RemoveAll(c => ReferenceEquals(c, comp));
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutine.Stop(mb, x => true);
				invokes.RemoveAll(i => i.owner == (object)mb);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void QueueLevel(string name, bool additive)
		{
			if (!scenes.ContainsKey(name))
			{
				Print("error Scene '" + name + "' couldn't be loaded");
				return;
			}
			if (!additive)
			{
				levelQueue.RemoveAll(l => !l.Value);
			}
			levelQueue.Add(new KeyValuePair<string, bool>(name, additive));
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.name = name;
			e.time = Time.timeExact + time;
			e.rate = rate;
			invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return invokes.Exists(i => i.owner == (object)owner && (name == null || i.name == name));
		}

		// ---- frame phases ----

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && mb.awoken && Runs(mb))
				{
					mb.started = true;
					Messages.CallLifecycle(mb, "Start");
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && Runs(mb) && Messages.Has(mb.GetType(), message))
				{
					Messages.CallLifecycle(mb, message);
				}
			}
		}

		static void RunSystems(List<Action<float>> systems)
		{
			foreach (Action<float> tick in systems.ToArray())
			{
				try
				{
					tick(Time.deltaTime);
				}
				catch (Exception e)
				{
					ReportException(e);
				}
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || e.time > Time.timeExact + 1e-6)
				{
					continue;
				}
				if (e.owner.destroyed)
				{
					invokes.Remove(e);
					continue;
				}
				if (e.rate > 0f)
				{
					e.time += e.rate;
				}
				else
				{
					invokes.Remove(e);
				}
				if (!Messages.Call(e.owner, e.name, false, null))
				{
					Print("error Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
				}
			}
		}

		static void RunDestroyQueue()
		{
			foreach (DestroyEntry entry in destroyQueue.ToArray())
			{
				if (entry.time <= Time.timeExact + 1e-6)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.target);
				}
			}
			Compact();
		}

		static void RunLevelLoads()
		{
			KeyValuePair<string, bool>[] levels = levelQueue.ToArray();
			levelQueue.Clear();
			foreach (KeyValuePair<string, bool> level in levels)
			{
				LoadLevelNow(level.Key, level.Value);
			}
		}
	}
}
