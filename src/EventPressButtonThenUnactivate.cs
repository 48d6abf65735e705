/*
 * Shows each listed pressure plate's pressed sprite and disables its PressurePlates component,
 * then continues the chain.
 */
using UnityEngine;

public class EventPressButtonThenUnactivate : EventBase
{

    public PressurePlates[] pressurePlates;

    public override void Trigger()
    {

        for(int i = 0; i< pressurePlates.Length; i++)
        {

            pressurePlates[i].GetComponent<SpriteRenderer>().sprite = pressurePlates[i].pressedSprite;
            pressurePlates[i].enabled=false;

        }


        NextInLine();

    }
}
