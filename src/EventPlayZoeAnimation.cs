/*
 * Puts the player into the dialog state and starts one of two Animator actions, then continues the
 * chain.
 */
using UnityEngine;

   

public class EventPlayZoeAnimation : EventBase
{
    public enum ZoeAnimations
    {
        enterDoor,
        attack,
    }

    public ZoeAnimations zoeAnimationToPlay;

    public override void Trigger()
        {
        switch (zoeAnimationToPlay)
        {
            case ZoeAnimations.enterDoor:
                pl_States.instance.state = pl_States.ZoeStates.dialog;
                // A bool parameter, so it stays true until something else clears it.
                pl_States.instance.GetComponent<Animator>().SetBool("EnterDarkness", true);


                break;

            case ZoeAnimations.attack:
                pl_States.instance.state = pl_States.ZoeStates.dialog;
               // A trigger parameter, which the Animator consumes once it fires.
               pl_States.instance.GetComponent<Animator>().SetTrigger("SwingStaff");

                break;
            
        }


        NextInLine();
    }
}
