using UnityEngine;
public class EventAddRoomToMap : EventBase
{
    public ScrollCamRoom myRoom;

    public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
    {
        // Makes the room visible before the chain continues.
        myRoom.MakeMyRoomVisible();
        NextInLine();
    }
}
