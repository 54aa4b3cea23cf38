// Stand-in for UnityEngine.Object (Unity engine, absent here): names and ids, a destroyed object that compares equal to
// null, Destroy at the end of the frame, Instantiate cloning a whole hierarchy, DontDestroyOnLoad and the object finders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal static int lastId;
		internal int instanceId = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Ids here count up from 1 after each Reset, whereas in Unity objects made at runtime get
		/// negative ids.
		/// </summary>
		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return instanceId; }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aDead = a is null || a.destroyed, bDead = b is null || b.destroyed;
			return aDead || bDead ? aDead && bDead : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.isAsset || g.destroyed || !g.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(g))
					found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}
}
