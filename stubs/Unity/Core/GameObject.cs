// Stand-in for UnityEngine.GameObject and SendMessageOptions (Unity engine, absent here): a named, tagged node holding
// components, activation with Unity's callbacks, component lookup, the scene finders and messages by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool isAsset = Engine.assetMode;
		internal bool keep;
		internal bool activeFlag = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddInternal(typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get { return activeFlag && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unity's obsolete active property can also be read, but here it is write-only, so reads
		/// must use activeSelf or activeInHierarchy.
		/// </summary>
		public bool active { set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeFlag != value)
				Engine.ChangeActive(this, () => activeFlag = value);
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.ChangeActive(this, () => { foreach (GameObject g in Engine.Subtree(this)) g.activeFlag = state; });
		}

		internal Component AddInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (isAsset)
				return c;
			Engine.live.Add(c);
			Engine.liveVersion++;
			if (c.update != null || c.fixedUpdate != null || c.lateUpdate != null || c.onGUI != null)
				Engine.ticking.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AddInternal(componentType);
			Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal List<Component> Gather(Type type, int direction, bool includeInactive, bool firstOnly)
		{
			List<Component> found = new List<Component>();
			List<GameObject> nodes = new List<GameObject>();
			if (direction > 0)
				nodes = Engine.Subtree(this);
			else if (direction < 0)
				for (Transform t = transform; !(t is null); t = t.parentT)
					nodes.Add(t.gameObject);
			else
				nodes.Add(this);
			foreach (GameObject g in nodes)
			{
				if (direction != 0 && !includeInactive && !g.activeInHierarchy)
					continue;
				foreach (Component c in g.components)
				{
					if (!type.IsInstanceOfType(c))
						continue;
					found.Add(c);
					if (firstOnly)
						return found;
				}
			}
			return found;
		}

		static T[] Cast<T>(List<Component> list) { return list.ConvertAll(c => (T)(object)c).ToArray(); }

		static T First<T>(List<Component> list) { return list.Count > 0 ? (T)(object)list[0] : default(T); }

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>() { return Cast<T>(Gather(typeof(T), 0, true, false)); }
		public T GetComponentInChildren<T>() { return First<T>(Gather(typeof(T), 1, false, true)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(Gather(typeof(T), 1, includeInactive, false)); }
		public T GetComponentInParent<T>() { return First<T>(Gather(typeof(T), -1, false, true)); }

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject g in Engine.objects)
			{
				if (g.isAsset || g.destroyed || !g.activeInHierarchy)
					continue;
				Transform t = g.transform;
				int i = path.Length - 1;
				while (i >= 0 && !(t is null) && t.name == path[i] && (i > 0 || path[0].Length > 0))
				{
					t = t.parentT;
					i--;
				}
				if (i < 0 || (i == 0 && path[0].Length == 0 && t is null))
					return g;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Any tag string is accepted here, and one that matches nothing gives an empty array,
		/// whereas Unity throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(g => !g.isAsset && !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = activeInHierarchy && Messages.Deliver(this, methodName, value);
			Messages.Check(received, methodName, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = transform; !(t is null); t = t.parentT)
				if (t.gameObject.activeInHierarchy)
					received |= Messages.Deliver(t.gameObject, methodName, value);
			Messages.Check(received, methodName, options);
		}

		/// <summary>
		/// Unity also offers an overload with SendMessageOptions, but here a broadcast is always
		/// checked as RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter = null)
		{
			bool received = false;
			foreach (GameObject g in Engine.Subtree(this))
				if (g.activeInHierarchy)
					received |= Messages.Deliver(g, methodName, parameter);
			Messages.Check(received, methodName, SendMessageOptions.RequireReceiver);
		}

		internal void SendMessageInternal(string name, object arg) { Messages.Deliver(this, name, arg); }
	}
}
