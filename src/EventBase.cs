using UnityEngine;

/// <summary>
/// One step of an event chain. Trigger is what the step does when triggered; NextInLine passes
/// control to the step set in nextInLine. A step with no next step ends its chain.
/// </summary>
public class EventBase : MonoBehaviour
{
    public EventBase nextInLine;

    /// <summary>
    /// A step that does nothing of its own passes control straight on.
    /// </summary>
    public virtual void Trigger()
    {
        NextInLine();
    }

    public void NextInLine()
    {
        if (nextInLine != null)
        {
            nextInLine.Trigger();
        }
    }
}
