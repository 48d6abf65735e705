/*
 * Holds one room's camera limits and map data, and applies them when RoomEntered is called. It
 * gives the camera its mode and x limits, records the room and area as visited in the save data,
 * updates the pause-menu map and handles the music box sound. Map pieces with a matching roomId
 * are gathered once, shortly after start, and shown if the save already marks the room visible and
 * the map item is owned. Whether the music box plays depends on a flag on the camera that all
 * rooms share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollCamRoom : MonoBehaviour
{

    public float minX = 0;
    public float maxX = 0;

    public enum cameraStatesRoom
    {
        camStatic,
        camHorizontal,
        camVertical
    }
    public cameraStatesRoom cameraState = cameraStatesRoom.camStatic;

    public int roomId;
    public int areaIndex;

    private List<MapPiece> myRooms = new List<MapPiece>();

    bool checkRoomAgain = false;

    InventoryManager invMng;

    [Space]
    public string coordinates;

    private EventMusicBoxRoom musicBoxRoom;


    // Use this for initialization
    void Awake()
    {
        switch (cameraState)
        {
            case cameraStatesRoom.camStatic:
                // A static room pins both limits to its own x, so the camera cannot scroll.
                minX = transform.position.x;
                maxX = transform.position.x;
                break;
            default:

                break;
        }


        GetComponent<SpriteRenderer>().enabled = false;

        EventMusicBoxRoom temp = GetComponent<EventMusicBoxRoom>();

        if (temp != null)
        {
            musicBoxRoom = temp;
        }
    }

    void Start()
    {
        invMng = InventoryManager.instance;
        // The coroutine is started by name, so the string must match the method name; 0.1 is
        // passed as waitTime.
        StartCoroutine("DelayFindMap", 0.1f);
    }

    IEnumerator DelayFindMap(float waitTime)
    {
        PauseManager psMng = PauseManager.instance;

        // Waiting 0.1 s means the map pieces are read after the first frame's Start calls have
        // run.
        yield return new WaitForSeconds(waitTime);

        for (int i = 0; i < psMng.mapPieces.Length; i++)
        {
            if (psMng.mapPieces[i].roomId == roomId)
            {
                myRooms.Add(psMng.mapPieces[i]);
            }
        }

        if (invMng.invMap == 1 && SaveManager.instance.visibleMapPieces.Contains(roomId))
        {
            for (int i = 0; i < myRooms.Count; i++)
            {
                myRooms[i].ManageVisibility(true,false);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 11)
        {

        }
    }

    public void RoomEntered()
    {
        ChangeCameraSettings();
        MakeMyRoomVisible();
        PlayMusicBox();
    }

    public void ChangeCameraSettings()
    {
        switch (cameraState)
        {
            case cameraStatesRoom.camStatic:
                CameraScript.instance.ChangeCameraSettings(minX, maxX, CameraScript.cameraStates.camStatic);
                break;
            case cameraStatesRoom.camHorizontal:
                CameraScript.instance.ChangeCameraSettings(minX, maxX, CameraScript.cameraStates.camHorizontal);
                break;
            case cameraStatesRoom.camVertical:
                CameraScript.instance.ChangeCameraSettings(minX, maxX, CameraScript.cameraStates.camVertical);
                break;
        }
    }

    public void MakeMyRoomVisible()
    {
        // The room is added only once, so the achievement check runs only on its first visit.
        if (!SaveManager.instance.visibleMapPieces.Contains(roomId))
        {
            SaveManager.instance.visibleMapPieces.Add(roomId);
            PauseManager.instance.CollectibleAchievementCheck();
        }

        // An empty list gets the area here, and the Contains check below then finds it, so it is
        // never added twice.
        if (SaveManager.instance.areasVisited.Count == 0)
        {
            SaveManager.instance.areasVisited.Add(areaIndex);
        }

        if (!SaveManager.instance.areasVisited.Contains(areaIndex))
        {
            SaveManager.instance.areasVisited.Add(areaIndex);
        }

        // Map pieces, the shown coordinate and the player marker are updated only when invMap is
        // 1.
        if (InventoryManager.instance.invMap == 1)
        {
            for (int i = 0; i < myRooms.Count; i++)
            {
                myRooms[i].ManageVisibility(true,true);
            }
            PauseManager.instance.currentCoordinate = coordinates;
            PauseManager.instance.SetPlayerPositionOnMap(roomId);
        }
    }

    void PlayMusicBox()
    {
        if (musicBoxRoom && InventoryManager.instance.musicBox == 1)
        {
            // The sound plays only when arriving from a room that was not a music box room; moving
            // between music box rooms keeps the flag set and stays silent.
            if (!CameraScript.instance.inMusicBoxRoom)
            {
                musicBoxRoom.PlaySound();
            }

            CameraScript.instance.inMusicBoxRoom = true;
        }
        else
        {
            // Any other room, or not owning the music box, clears the shared flag so the next
            // music box room plays again.
            CameraScript.instance.inMusicBoxRoom = false;
        }
    }
}
