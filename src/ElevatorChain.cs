/*
 * Moves this chain against the vertical movement of a paired static chain: when the static chain
 * rises by d, this one drops by d from its own start. LoopChains keeps the static chain within one
 * unit of its start.
 */
using UnityEngine;

public class ElevatorChain : MonoBehaviour
{
    public GameObject staticChain;

    private Vector2 startPos;
    private Vector2 staticStartPos;

    private void Start()
    {
        startPos = transform.position;
        staticStartPos = staticChain.transform.position;
    }

    private void Update()
    {
        Vector2 newPos = new Vector2(startPos.x, startPos.y - (staticChain.transform.position.y - staticStartPos.y));
        transform.position = newPos;
        LoopChains();
    }

    private void LoopChains()
    {
        // Wraps by a whole unit. For example, if the static chain sits at start+1.2, it moves to
        // start+0.2. This frame's position was computed before the wrap, so next frame this chain
        // moves from start-1.2 to start-0.2.
        if (staticChain.transform.position.y > staticStartPos.y + 1)
        {
            staticChain.transform.position += Vector3.down;
        }
        if (staticChain.transform.position.y < staticStartPos.y - 1)
        {
            staticChain.transform.position += Vector3.up;
        }
    }
}
