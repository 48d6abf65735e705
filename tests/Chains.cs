// Builders the event-chain tests share: steps as a scene file links them, a chain started by a key, a step that marks
// the save with an id, and a mark in the world that a step points at.
using UnityEngine;

public static class Chains
{
	// A step of the kind on the chain's object, handing on to next.
	public static T Step<T>(GameObject chain, EventBase next = null) where T : EventBase
	{
		T step = chain.AddComponent<T>();
		step.nextInLine = next;
		return step;
	}

	// A step of the kind on the same object, that the given step hands on to.
	public static T Then<T>(EventBase step) where T : EventBase
	{
		T next = step.gameObject.AddComponent<T>();
		step.nextInLine = next;
		return next;
	}

	// A chain that starts once when the key goes down, handing on to next.
	public static EventStartOnGetKey OnKey(KeyCode key, EventBase next = null)
	{
		EventStartOnGetKey start = Step<EventStartOnGetKey>(new GameObject("On" + key), next);
		Level.Inspector(start, "keyToPress", key);
		Level.Inspector(start, "otherEventsToTrigger", new EventBase[0]);
		return start;
	}

	// A step on an object of its own that marks the save with the id when the chain reaches it.
	public static EventSetSaveEvent Marks(int id)
	{
		EventSetSaveEvent mark = Step<EventSetSaveEvent>(new GameObject("Mark" + id));
		mark.eventId = id;
		return mark;
	}

	// An empty object at a place.
	public static Transform Mark(string name, Vector2 at)
	{
		Transform mark = new GameObject(name).transform;
		mark.position = at;
		return mark;
	}
}
