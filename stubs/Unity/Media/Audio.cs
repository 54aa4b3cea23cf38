// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener and UnityEngine.Audio.AudioMixer / AudioMixerGroup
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

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioMixerGroup outputAudioMixerGroup;

		[NonSerialized] bool playing, paused;
		[NonSerialized] float startAt, pausedAt, oneShotEnd;

		static float Now { get { return Time.unscaledTime; } }

		float Played { get { return ((paused ? pausedAt : Now) - startAt) * Mathf.Abs(pitch); } }

		public bool isPlaying { get { return !paused && (playing && clip != null && (loop || Played < clip.length) || Now < oneShotEnd); } }

		public float time
		{
			get
			{
				if (!playing || clip == null || clip.length <= 0f || !loop && Played >= clip.length)
					return 0f;
				float t = Mathf.Max(0f, Played);
				return loop ? t % clip.length : t;
			}
			set { startAt = (paused ? pausedAt : Now) - value / Mathf.Abs(pitch); }
		}

		public void Play()
		{
			playing = true;
			paused = false;
			startAt = Now;
		}

		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }

		public void PlayDelayed(float delay)
		{
			Play();
			startAt += delay;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShotEnd = Mathf.Max(oneShotEnd, Now + clip.length / Mathf.Abs(pitch)); }

		public void Stop()
		{
			playing = paused = false;
			oneShotEnd = 0f;
		}

		public void Pause()
		{
			if (paused)
				return;
			paused = true;
			pausedAt = Now;
		}

		public void UnPause()
		{
			if (!paused)
				return;
			paused = false;
			startAt += Now - pausedAt;
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null && !isPlaying)
				Play();
		}

		void OnDisable() { Stop(); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Object.Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
		}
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
