/*
 * Sets the sorting order of the SpriteRenderer on pl_AttackMagic's object, then continues the
 * chain.
 */
using UnityEngine;


public class EventSetPlayerOrderLayer : EventBase
{

    public int layer;

    public override void Trigger()
    {
        pl_AttackMagic.instance.GetComponent<SpriteRenderer>().sortingOrder = layer;

        NextInLine();
    }
}
