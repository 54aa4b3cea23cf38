// Stand-in for Unity's player (the engine itself, absent here; `Engine` is not a Unity name): scenes and resources
// registered by the start, the frame loop with Unity's callback order, activation, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, Func<Object>> resourceBuilds = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> live = new List<Component>();
		internal static readonly List<Component> ticking = new List<Component>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Component> starting = new List<Component>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly Dictionary<Type, (int, List<Component>)> byType = new Dictionary<Type, (int, List<Component>)>();
		internal static int liveVersion;
		static int assetDepth, building, loadRequest = -1;
		static bool dirty;
		internal static Scene activeScene = new Scene(-1, "");

		public static bool quitRequested;

		internal static event Action<float> onFixedStep;
		internal static event Action onFrameStart, onBeginGUI, onEndGUI, onFrameEnd, onReset;

		internal static bool assetMode { get { return assetDepth > 0; } }

		public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

		public static void RegisterResource(string path, Func<Object> build) { resourceBuilds[path] = build; }

		public static void Start() { Load(0, false); }

		public static void Run(float seconds)
		{
			double end = Time.unscaledNow + seconds - 1e-6;
			while (Time.unscaledNow < end && !quitRequested)
				Step();
		}

		public static void Step()
		{
			Time.BeginFrame();
			Input.NextFrame();
			onFrameStart?.Invoke();
			RunStarts();
			while (Time.NextFixedStep())
			{
				Time.inFixedStep = true;
				ForEach(c => c.fixedUpdate);
				onFixedStep?.Invoke(Time.fixedDeltaTime);
				Scheduler.Resume(Wait.Fixed);
				Time.inFixedStep = false;
			}
			RunStarts();
			ForEach(c => c.update);
			Scheduler.Resume(Wait.Frame);
			ForEach(c => c.lateUpdate);
			onBeginGUI?.Invoke();
			ForEach(c => c.onGUI);
			onEndGUI?.Invoke();
			Scheduler.Resume(Wait.EndOfFrame);
			onFrameEnd?.Invoke();
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].due <= Time.frameNow + 1e-6)
				{
					Object o = doomed[i].obj;
					doomed.RemoveAt(i--);
					DestroyNow(o);
				}
			Compact();
			if (loadRequest >= 0)
			{
				int index = loadRequest;
				loadRequest = -1;
				Load(index, true);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			foreach (Object o in resources.Values)
				if (!(o is null))
					o.destroyed = true;
			objects.Clear();
			live.Clear();
			ticking.Clear();
			byType.Clear();
			pending.Clear();
			starting.Clear();
			doomed.Clear();
			scenes.Clear();
			resourceBuilds.Clear();
			resources.Clear();
			Scheduler.routines.Clear();
			assetDepth = building = 0;
			loadRequest = -1;
			dirty = quitRequested = false;
			activeScene = new Scene(-1, "");
			Object.lastId = 0;
			Time.Reset();
			Input.Reset();
			onReset?.Invoke();
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			if (!byType.TryGetValue(typeof(T), out (int version, List<Component> list) entry) || entry.version != liveVersion)
				byType[typeof(T)] = entry = (liveVersion, live.FindAll(c => c is T));
			foreach (Component c in entry.list)
				if (!c.destroyed)
					yield return (T)c;
		}

		static void ForEach(Func<Component, Action> pick)
		{
			for (int i = 0, n = ticking.Count; i < n; i++)
			{
				Component c = ticking[i];
				Action a = pick(c);
				if (a != null && c.started && c.running)
					Call(a);
			}
		}

		static void RunStarts()
		{
			while (starting.Count > 0)
			{
				Component[] batch = starting.ToArray();
				starting.Clear();
				foreach (Component c in batch)
				{
					if (c.started || !c.running)
						continue;
					c.started = true;
					if (Call(c.calls.start, c, null) is IEnumerator routine)
						Scheduler.Start((MonoBehaviour)c, routine, null);
				}
			}
		}

		internal static void Call(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return null;
			}
		}

		internal static List<GameObject> Subtree(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(g.transform, list);
			return list;
		}

		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children)
				AddTree(c, list);
		}

		internal static void Wake(Component c)
		{
			if (c.gameObject.isAsset)
				return;
			if (building > 0)
			{
				c.pending = true;
				pending.Add(c);
			}
			else
				Sync(c);
		}

		internal static void Sync(Component c)
		{
			if (c.pending || c.destroyed || c.gameObject.isAsset)
				return;
			if (!c.awakened && c.gameObject.activeInHierarchy)
			{
				c.awakened = true;
				Call(c.calls.awake, c, null);
			}
			bool on = c.awakened && !c.destroyed && c.isOn && c.gameObject.activeInHierarchy;
			if (on == c.running)
				return;
			c.running = on;
			if (on && !c.started)
				starting.Add(c);
			Call(on ? c.calls.onEnable : c.calls.onDisable, c, null);
		}

		internal static void ChangeActive(GameObject g, Action change)
		{
			change();
			if (g.isAsset)
				return;
			foreach (GameObject x in Subtree(g))
			{
				bool active = x.activeInHierarchy;
				foreach (Component c in x.components.ToArray())
				{
					if (!active && c is MonoBehaviour mb)
						Scheduler.Stop(mb, r => true);
					Sync(c);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (!(obj is null))
				doomed.Add((obj, Time.now + t));
		}

		/// <summary>
		/// Objects that are neither components nor game objects are only flagged destroyed, so
		/// unlike Unity, a ScriptableObject gets no OnDestroy call here.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				Retire(c);
				if (c.awakened)
					Call(c.calls.onDestroy, c, null);
				c.gameObject.components.Remove(c);
				c.destroyed = dirty = true;
			}
			else if (obj is GameObject g)
			{
				List<GameObject> all = Subtree(g);
				foreach (GameObject x in all)
					foreach (Component xc in x.components.ToArray())
						Retire(xc);
				foreach (GameObject x in all)
					foreach (Component xc in x.components.ToArray())
						if (xc.awakened && !xc.destroyed)
							Call(xc.calls.onDestroy, xc, null);
				g.transform.parentT?.children.Remove(g.transform);
				g.transform.parentT = null;
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					foreach (Component xc in x.components)
						xc.destroyed = true;
				}
				dirty = true;
			}
			else
				obj.destroyed = true;
		}

		static void Retire(Component c)
		{
			if (c is MonoBehaviour mb)
				Scheduler.Stop(mb, r => true);
			if (!c.running)
				return;
			c.running = false;
			Call(c.calls.onDisable, c, null);
		}

		static void Compact()
		{
			if (!dirty)
				return;
			objects.RemoveAll(g => g.destroyed);
			live.RemoveAll(c => c.destroyed);
			liveVersion++;
			ticking.RemoveAll(c => c.destroyed);
			dirty = false;
		}

		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

		internal static void RequestLoad(int index, string label)
		{
			if (index >= 0 && index < scenes.Count)
				loadRequest = index;
			else
				Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings.");
		}

		static void Load(int index, bool notify)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.isAsset && !g.destroyed && g.transform.parentT is null && !g.keep)
					DestroyNow(g);
			Compact();
			activeScene = new Scene(index, scenes[index].name);
			Time.levelLoad = Time.frameNow;
			Build(scenes[index].build);
			if (!notify)
				return;
			foreach (Component c in live.ToArray())
			{
				MethodInfo m = c.calls.levelLoaded;
				if (c is MonoBehaviour && !c.destroyed && m != null)
					Call(m, c, m.GetParameters().Length == 1 ? new object[] { index } : null);
			}
		}

		static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
			}
			if (building > 0)
				return;
			Component[] list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list)
				c.pending = false;
			foreach (Component c in list)
				if (!c.destroyed && !c.awakened && c.gameObject.activeInHierarchy)
				{
					c.awakened = true;
					Call(c.calls.awake, c, null);
				}
			foreach (Component c in list)
				Sync(c);
		}

		internal static Object LoadResource(string path, Type type)
		{
			bool registered = resourceBuilds.TryGetValue(path, out Func<Object> build);
			string key = registered ? path : path + "\n" + type.FullName;
			if (!resources.TryGetValue(key, out Object o))
			{
				assetDepth++;
				try
				{
					// A path with no registered build never fails here, because it gets a
					// placeholder named after the last path segment, cached under the path plus
					// the type name; Unity's Resources.Load returns null for a missing asset
					// instead.
					o = resources[key] = registered ? build() : Placeholder(path.Substring(path.LastIndexOf('/') + 1), type);
				}
				finally
				{
					assetDepth--;
				}
			}
			if (type.IsInstanceOfType(o))
				return o;
			return o is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
		}

		static Object Placeholder(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
				return new GameObject(name);
			if (typeof(Component).IsAssignableFrom(type))
				return new GameObject(name).AddComponent(type);
			Object o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
	}
}
