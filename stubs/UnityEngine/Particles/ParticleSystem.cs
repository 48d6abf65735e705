// Stand-in of Unity's ParticleSystem: plays, stops, pauses and clears; particles made by Emit start at the
// system's position, move with their velocity and live 5 seconds (Unity's default start lifetime; the modules that
// would set it are art). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;

			public Vector3 velocity;

			public float remainingLifetime;
		}

		private const float StartLifetime = 5f;

		[NonSerialized]
		private List<Particle> particles = new List<Particle>();

		[NonSerialized]
		private bool playing;

		[NonSerialized]
		private bool emitting;

		[NonSerialized]
		private bool paused;

		public bool isPlaying => playing && !paused;

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.playing = true;
				system.emitting = true;
				system.paused = false;
			}
		}

		// Emission stops; the system plays on until its particles have died.
		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.emitting = false;
				system.paused = false;
				if (system.particles.Count == 0)
				{
					system.playing = false;
				}
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.paused = true;
			}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.particles.Clear();
			}
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				particles.Add(new Particle { position = transform.position, remainingLifetime = StartLifetime });
			}
		}

		// The trigger module's colliders are set in the Inspector (art) and not held, so no particle is ever inside
		// or outside a trigger: the list comes back empty and nothing is written back.
		public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
		{
			particles.Clear();
			return 0;
		}

		public void SetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
		{
		}

		private IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		// Called by MediaEngine once a frame with the scaled frame time while the system's object is active.
		internal void Advance(float deltaTime)
		{
			if (paused)
			{
				return;
			}
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				p.remainingLifetime -= deltaTime;
				p.position += p.velocity * deltaTime;
				if (p.remainingLifetime <= 0f)
				{
					particles.RemoveAt(i);
				}
				else
				{
					particles[i] = p;
				}
			}
			if (playing && !emitting && particles.Count == 0)
			{
				playing = false;
			}
		}
	}

	public enum ParticleSystemTriggerEventType
	{
		Outside = 1
	}
}
