// Stand-in of the engine's per-frame advance of animators, audio sources and particle systems.
namespace UnityEngine
{
	internal static class MediaEngine
	{
		// Animators and particles run on scaled time, audio on real time. An animator advances while it is enabled
		// on an active object; an audio source is visited on inactive objects too, so that it stops there.
		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (GameObject go in World.objects.ToArray())
			{
				if (go.destroyed)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed)
					{
						continue;
					}
					if (c is Animator animator)
					{
						if (animator.isActiveAndEnabled)
						{
							animator.Advance(deltaTime);
						}
					}
					else if (c is AudioSource source)
					{
						source.Advance(unscaledDeltaTime);
					}
					else if (c is ParticleSystem system)
					{
						if (go.activeInHierarchy)
						{
							system.Advance(deltaTime);
						}
					}
				}
			}
		}
	}
}
