/*
 * Sets the player's hoodie color from three choices, then continues the chain.
 */
using UnityEngine;

public class EventSetZoeColor : EventBase
{
    public enum Colors
    {
        purple,
        green,
        blue
    }

    public Colors zoeColor;

    public override void Trigger()
    {
        ColorSwap colSwap = pl_MagicCircle.instance.colSwap;

        switch (zoeColor)
       
            {
                case Colors.purple:
                // Purple also clears pl_Movement's green and blue flags; the green and blue cases
                // only change the color and leave both flags as they are.
                colSwap.newHoodieColor = colSwap.purpleHoodieColor;
                pl_Movement.instance.greenActive = false;
                pl_Movement.instance.blueActive = false;
                break;

                case Colors.green:
                colSwap.newHoodieColor = colSwap.greenHoodieColor;
                break;

                case Colors.blue:
                colSwap.newHoodieColor = colSwap.blueHoodieColor;
                break;
            default:
                break;

            }


        NextInLine();
    }

  
}
