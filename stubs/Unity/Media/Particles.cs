// Stand-in for UnityEngine.ParticleSystem (+Particle) and the legacy ParticleEmitter (Unity engine, absent here): systems
// play for their duration (for good when they loop) on scaled time, emit at their rate and keep a list of particles
// that live for their lifetime where they were emitted; nothing moves or is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float startSize;
			public Color32 startColor;
			public float startLifetime;
			public float remainingLifetime;

			public Color32 GetCurrentColor(ParticleSystem system) { return startColor; }
		}

		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		public float emissionRate = 10f;
		public ParticleSystemSimulationSpace simulationSpace;

		readonly List<Particle> particles = new List<Particle>();
		[NonSerialized] bool playing, paused;
		[NonSerialized] float emitDebt;

		[field: NonSerialized] public float time { get; set; }
		public bool isPlaying { get { return playing && !paused; } }
		public bool isStopped { get { return !playing && !paused; } }
		public int particleCount { get { return particles.Count; } }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (!ps.playing)
					ps.time = 0f;
				ps.playing = true;
				ps.paused = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.playing = ps.paused = false;
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.paused = true;
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.particles.Clear();
		}

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (restart)
				{
					ps.particles.Clear();
					ps.time = 0f;
				}
				ps.playing = true;
				ps.paused = false;
				ps.Tick(t);
				ps.paused = true;
			}
		}

		public void Emit(int count)
		{
			bool world = simulationSpace == ParticleSystemSimulationSpace.World;
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
				particles.Add(new Particle
				{
					position = world ? transform.position : Vector3.zero,
					velocity = (world ? transform.forward : Vector3.forward) * startSpeed,
					startSize = startSize,
					startColor = startColor,
					startLifetime = startLifetime,
					remainingLifetime = startLifetime
				});
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Mathf.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			this.particles.Clear();
			this.particles.AddRange(new ArraySegment<Particle>(particles, 0, size));
		}

		void OnEnable()
		{
			if (playOnAwake)
				Play(false);
		}

		void OnDisable()
		{
			playing = paused = false;
			particles.Clear();
		}

		internal void Tick(float dt)
		{
			if (paused)
				return;
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.remainingLifetime -= dt;
				if (p.remainingLifetime > 0f)
					particles[i] = p;
				else
					particles.RemoveAt(i);
			}
			if (!playing)
				return;
			time += dt;
			if (time >= duration)
			{
				if (loop)
					time %= duration;
				else
				{
					time = duration;
					playing = false;
				}
			}
			emitDebt += emissionRate * dt;
			int n = (int)emitDebt;
			emitDebt -= n;
			Emit(n);
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public Vector3 worldVelocity;
		public Vector3 rndVelocity;

		readonly List<float> deaths = new List<float>();
		[NonSerialized] float emitDebt;

		public int particleCount { get { return deaths.Count; } }

		public void Emit() { Emit((int)((minEmission + maxEmission) / 2f)); }

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				deaths.Add(Time.time + (minEnergy + maxEnergy) / 2f);
		}

		public void ClearParticles() { deaths.Clear(); }

		internal void Tick(float dt)
		{
			deaths.RemoveAll(d => d <= Time.time);
			if (!emit)
				return;
			emitDebt += (minEmission + maxEmission) / 2f * dt;
			int n = (int)emitDebt;
			emitDebt -= n;
			Emit(n);
		}
	}
}
