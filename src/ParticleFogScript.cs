/*
 * Keeps fog particles inside a box by wrapping any particle that leaves the child BoxCollider2D
 * around to the opposite side. It also runs in edit mode, so the effect shows in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
public class ParticleFogScript : MonoBehaviour {

    public ParticleSystem ps;
    public BoxCollider2D col;

    List<ParticleSystem.Particle> outside = new List<ParticleSystem.Particle>();

    void OnEnable()
    {
        ps = GetComponent<ParticleSystem>();
        col = GetComponentInChildren<BoxCollider2D>();
    }

    void OnParticleTrigger()
    {
        // Unity fills outside with the particles lying outside the trigger collider; edits take
        // effect only once written back with SetTriggerParticles.
        int numOutside = ps.GetTriggerParticles(ParticleSystemTriggerEventType.Outside, outside);

        for (int i = 0; i < numOutside; i++)
        {
            ParticleSystem.Particle p = outside[i];
            

            // Only one axis is corrected per event, y before x. For bounds from 0 to 4 with size
            // 4, a particle at y -0.2 moves to 3.8.
            if (p.position.y < col.bounds.min.y)
            {
                p.position += Vector3.up * col.size.y;
            }
            else if (p.position.y > col.bounds.max.y)
            {
                p.position += Vector3.down * col.size.y;
            }
            else if (p.position.x < col.bounds.min.x)
            {
                p.position += Vector3.right * col.size.x;
            }
            else if (p.position.x > col.bounds.max.x)
            {
                p.position += Vector3.left * col.size.x;
            }

            // Particle is a struct, so the edited copy must be stored back into the list.
            outside[i] = p;
        }

        ps.SetTriggerParticles(ParticleSystemTriggerEventType.Outside, outside);
    }
}
