/*
 * Walks an NPC through a list of world points as one event step. Trigger only sets a flag, and
 * LateUpdate moves the NPC at its walk speed each frame. The NPC advances to the next point once
 * within 0.01 units, and the chain continues after the last point.
 */
using UnityEngine;

public class EventMoveNpcAlongPath : EventBase
{
    public Vector2[] paths;
    public int currentIndex;
    public NpcScript npc;
    bool triggered;

    float distance;

    [SerializeField]
    private bool playerShouldAlwaysLookAtNPC;

    public bool showDebug;
    public Color debugColor;

    public override void Trigger()
    {
        triggered = true;
    }

    private void LateUpdate()
    {
        if (triggered)
        {
            if (playerShouldAlwaysLookAtNPC) npc.FlipPlayerToNpc();
            npc.anim.SetTrigger("TriggerWalk");
            // distance holds the previous frame's measurement and starts at 0, so the first
            // triggered frame advances currentIndex straight away.
            if (distance <= 0.01f)
            {
                // On reaching a path point
                currentIndex++;

                if(currentIndex>= paths.Length)
                {
                    npc.anim.ResetTrigger("TriggerWalk");
                    // Stepping the index back to the last point keeps paths[currentIndex] below in
                    // range.
                    currentIndex--;
                    NextInLine();
                    triggered = false;
                } 
            }
            distance = Vector2.Distance(npc.transform.position, paths[currentIndex]);
            npc.transform.position = Vector2.MoveTowards(npc.transform.position, paths[currentIndex], npc.walkSpeed * Time.deltaTime);
            


        }
    }

    private void OnDrawGizmos()
    {
        if (showDebug)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                Vector2 size = new Vector2(1.5f, 2.9f);
                Gizmos.color = debugColor;
                Gizmos.DrawCube(paths[i], size);
            }
        }
    }
}
