using UnityEngine;
public class EventActivateOneAnimClip : EventBase
{
	public ActivationTypes activationType;
	public OneClipSpriteAnimationScript oneAnimClip;

	public enum ActivationTypes
	{
		enable,
		disable
	}

	public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
	{
		switch (activationType)
		{
			case ActivationTypes.enable:
					// No null check: an unassigned clip throws before NextInLine.
					oneAnimClip.enabled = true;
				break;

			case ActivationTypes.disable:
					oneAnimClip.enabled = false;
				break;
		}

		NextInLine();
	}
}
