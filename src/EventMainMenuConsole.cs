/*
 * Continues straight to the next event in the chain.
 */
using UnityEngine;
using SuperTiled2Unity;
using UnityEngine.SceneManagement;

public class EventMainMenuConsole : EventBase
{
    public OrderNode[] removeOnConsole;
    public override void Trigger()
    {
        NextInLine();
    }
}
