// Stand-in for UnityEngine.AudioSource, AudioClip and UnityEngine.Audio.AudioMixer / AudioMixerGroup
// (Unity engine, absent here): a source plays its clip for the clip's length / pitch on unscaled time (for good when it
// loops); a mixer keeps the values set on it; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public AudioMixerGroup outputAudioMixerGroup;

		[NonSerialized] bool playing;
		[NonSerialized] float startAt;

		public bool isPlaying { get { return playing && clip != null && (loop || (Time.unscaledTime - startAt) * Mathf.Abs(pitch) < clip.length); } }

		public void Play()
		{
			playing = true;
			startAt = Time.unscaledTime;
		}

		public void Stop() { playing = false; }

		void OnEnable()
		{
			if (playOnAwake && clip != null && !isPlaying)
				Play();
		}

		void OnDisable() { Stop(); }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer;
	}
}
