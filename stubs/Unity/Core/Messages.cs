// Stand-in for Unity's script messaging (Unity engine, absent here): the per-type lookup of Awake, Start, Update... and of
// methods called by name (SendMessage, StartCoroutine(string)), public or private, inherited or not.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Lifecycle
	{
		static readonly Dictionary<Type, Lifecycle> cache = new Dictionary<Type, Lifecycle>();

		internal MethodInfo awake, start, onEnable, onDisable, onDestroy, levelLoaded, update, fixedUpdate, lateUpdate, onGUI;

		internal static Lifecycle Of(Type type)
		{
			if (!cache.TryGetValue(type, out Lifecycle l))
				cache[type] = l = new Lifecycle
				{
					awake = Find(type, "Awake"), start = Find(type, "Start"), onEnable = Find(type, "OnEnable"),
					onDisable = Find(type, "OnDisable"), onDestroy = Find(type, "OnDestroy"), update = Find(type, "Update"),
					fixedUpdate = Find(type, "FixedUpdate"), lateUpdate = Find(type, "LateUpdate"), onGUI = Find(type, "OnGUI"),
					levelLoaded = Array.Find(Messages.Methods(type, "OnLevelWasLoaded"), r => r.param == null || r.param == typeof(int)).method
				};
			return l;
		}

		static MethodInfo Find(Type type, string name) { return Array.Find(Messages.Methods(type, name), r => r.param == null).method; }

		/// <summary>
		/// A message method that returns a value gets no delegate here, so an IEnumerator Start is
		/// skipped, whereas Unity runs an IEnumerator Start as a coroutine.
		/// </summary>
		internal Action Bind(MethodInfo m, Component c)
		{
			return m == null || m.ReturnType != typeof(void) ? null : (Action)m.CreateDelegate(typeof(Action), c);
		}
	}

	internal struct Receiver
	{
		internal MethodInfo method;
		internal Type param;
	}

	internal static class Messages
	{
		static readonly Dictionary<(Type, string), Receiver[]> cache = new Dictionary<(Type, string), Receiver[]>();

		internal static Receiver[] Methods(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out Receiver[] found))
				return found;
			List<Receiver> list = new List<Receiver>();
			for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && ps.Length <= 1 && !m.ContainsGenericParameters)
						list.Add(new Receiver { method = m, param = ps.Length == 1 ? ps[0].ParameterType : null });
				}
			return cache[(type, name)] = list.ToArray();
		}

		internal static bool Pick(Receiver[] rs, object arg, out MethodInfo method, out object[] args)
		{
			foreach (Receiver r in rs)
				if (arg != null && r.param != null && r.param.IsInstanceOfType(arg))
					return Found(r.method, new[] { arg }, out method, out args);
			foreach (Receiver r in rs)
				if (r.param == null)
					return Found(r.method, null, out method, out args);
			foreach (Receiver r in rs)
				if (arg == null && !r.param.IsValueType)
					return Found(r.method, new object[] { null }, out method, out args);
			return Found(null, null, out method, out args);
		}

		static bool Found(MethodInfo m, object[] a, out MethodInfo method, out object[] args)
		{
			method = m;
			args = a;
			return m != null;
		}

		internal static bool Deliver(GameObject g, string name, object arg)
		{
			bool received = false;
			List<Component> cs = g.components;
			for (int i = 0; i < cs.Count; i++)
			{
				if (!(cs[i] is MonoBehaviour mb) || mb.destroyed)
					continue;
				Receiver[] rs = Methods(mb.GetType(), name);
				if (rs.Length == 0)
					continue;
				received = true;
				if (Pick(rs, arg, out MethodInfo m, out object[] args))
					Engine.Call(m, mb, args);
				else
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name);
			}
			return received;
		}

		internal static void Check(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
