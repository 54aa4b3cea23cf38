// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine, absent here): a part of a GameObject,
// forwarding lookups and messages to it; Behaviour adds `enabled`, whose changes call OnEnable/OnDisable.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Component, this class forwards no GetComponentInChildren, CompareTag or
	/// BroadcastMessage, so such calls have to go through gameObject.
	/// </summary>
	public class Component : Object
	{
		GameObject owner;
		internal Lifecycle calls;
		internal Action update, fixedUpdate, lateUpdate, onGUI;
		internal bool awakened, running, started, pending;

		internal void Attach(GameObject g)
		{
			owner = g;
			calls = Lifecycle.Of(GetType());
			update = calls.Bind(calls.update, this);
			fixedUpdate = calls.Bind(calls.fixedUpdate, this);
			lateUpdate = calls.Bind(calls.lateUpdate, this);
			onGUI = calls.Bind(calls.onGUI, this);
		}

		internal virtual bool isOn { get { return true; } }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.SendMessageUpwards(methodName, value, options);
		}
	}

	/// <summary>
	/// Unity's Behaviour also has isActiveAndEnabled, which is absent here.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool on = true;

		internal override bool isOn { get { return on; } }

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				Engine.Sync(this);
			}
		}
	}
}
