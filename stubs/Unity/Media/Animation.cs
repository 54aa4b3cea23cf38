// Stand-in for UnityEngine.Animation (legacy), AnimationState, AnimationClip, AnimationEvent, PlayMode and QueueMode
// (Unity engine, absent here): a clip is a timed state that runs once for its length / speed on scaled time and calls
// its events' functions on the object; no pose is computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get; internal set; }

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		[SerializeField] AnimationClip m_Clip;
		List<AnimationState> states = new List<AnimationState>();

		public bool playAutomatically = true;

		// Setting the default clip also adds it to the animation's clips.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
				states.Add(s = new AnimationState { name = newName });
			s.clip = clip;
		}

		public bool Play() { return m_Clip != null && Play(m_Clip.name); }

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in states)
				if (o != s)
				{
					o.enabled = false;
					o.time = 0f;
				}
			s.enabled = true;
			return true;
		}

		/// <summary>
		/// The fade length is ignored: the clip starts at once with no blend, where Unity fades it
		/// in over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

		/// <summary>
		/// Unlike Unity, which queues a copy of the state to start after the others complete and
		/// returns that copy, this plays the clip now and returns its own state.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
		{
			CrossFade(animation, fadeLength);
			return this[animation];
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
				s.time = 0f;
		}

		void OnEnable()
		{
			if (playAutomatically && !isPlaying)
				Play();
		}

		void OnDisable() { Stop(); }

		internal void Tick(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled)
					continue;
				float from = s.time, len = s.length;
				s.time += dt * s.speed;
				if (s.time < len)
				{
					Fire(s, from, s.time, false);
					continue;
				}
				if (from < len)
					Fire(s, from, len, true);
				s.enabled = false;
				s.time = 0f;
			}
		}

		void Fire(AnimationState s, float from, float to, bool inclusive)
		{
			foreach (AnimationEvent ev in s.clip.events.ToArray())
				if (ev.time >= from && (ev.time < to || inclusive && ev.time <= to))
					Send(ev);
		}

		void Send(AnimationEvent ev)
		{
			bool received = false;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				foreach (Receiver r in Messages.Methods(mb.GetType(), ev.functionName))
				{
					received = true;
					Engine.Call(r.method, mb, r.param == null ? null : new[] { Arg(ev, r.param) });
					break;
				}
			if (!received)
				Debug.LogError("AnimationEvent '" + ev.functionName + "' on animation '" + name + "' has no receiver!");
		}

		/// <summary>
		/// int and float receivers get 0 here, where Unity passes the event's intParameter or
		/// floatParameter.
		/// </summary>
		static object Arg(AnimationEvent ev, Type t)
		{
			if (t == typeof(int)) return 0;
			if (t == typeof(float)) return 0f;
			return t == typeof(AnimationEvent) ? ev : null;
		}
	}
}
