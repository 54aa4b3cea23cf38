// Stand-in for UnityEngine.ParticleSystem (+Particle) and the legacy ParticleEmitter (Unity engine, absent here): systems
// play for good on scaled time, emit 10 particles a second and keep a list of particles that live 5 seconds where they
// were emitted; the legacy emitter keeps its settings; nothing moves or is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Color32 startColor;
			public float remainingLifetime;

			public Color32 GetCurrentColor(ParticleSystem system) { return startColor; }
		}

		public float duration = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public int maxParticles = 1000;

		readonly List<Particle> particles = new List<Particle>();
		[NonSerialized] bool playing;
		[NonSerialized] float emitDebt;

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.playing = true;
		}

		public void Stop()
		{
			foreach (ParticleSystem ps in Systems(true))
				ps.playing = false;
		}

		public void Clear()
		{
			foreach (ParticleSystem ps in Systems(true))
				ps.particles.Clear();
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
				particles.Add(new Particle { startColor = startColor, remainingLifetime = 5f });
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Mathf.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, n);
			return n;
		}

		void OnEnable() { Play(false); }

		void OnDisable()
		{
			playing = false;
			particles.Clear();
		}

		internal void Tick(float dt)
		{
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
			emitDebt += 10f * dt;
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
		public Vector3 worldVelocity;
		public Vector3 rndVelocity;

		public void ClearParticles() { }
	}
}
