/*
 * A door that opens once all of its pressure plates report pressed, unless
 * triggerThroughSeperateEvent leaves CompleteDoorPuzzle to an outside call. Completing adds
 * puzzleId to SaveManager's savedEventVariables and runs OpenDoor. OpenDoor turns every plate off,
 * fires eventOnPress, and moves the door up (vertical) or its two halves apart (horizontal) at 3
 * units per second until they pass endPos, then disables the collider and sprites. On Start, a
 * door whose positive puzzleId is already saved turns its plates off and deactivates itself at
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockedDoors : MonoBehaviour
{
    public enum DoorTypes
    {
        vertical,
        horizontal
    }
    public DoorTypes doorType;

    [Tooltip("These Pressure Plates must be pressed for this door to open.")]
    public PressurePlates[] pressurePlates;
    [Tooltip("This is currently only used for Pressure Plates in Directional Block Puzzles")]
    public PressurePlates[] optionalPressurePlates;

    Vector2 startPos;
    Vector2 endPos;

    int pressedDownPlates;

    public bool triggered;


    //For Horizontal Door:
    public GameObject[] horizontalDoors;

    [Space]
    public int puzzleId;

    public bool wideDoor;

    [SerializeField] bool triggerThroughSeperateEvent;

    [Header("Audio Files")]
    public AudioFiles openedAudio;

    [Header("Event on pressed")]
    public EventBase eventOnPress;


    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        if (wideDoor)
        {
            // Travel target relative to the start. Vertical doors compare only y and horizontal
            // doors only x. Example: a narrow vertical door at y 0 finishes once y passes 4, after
            // about 1.33 s at 3 units per second.
            endPos = new Vector2(startPos.x + 7, startPos.y + 8);
        }
        else
        {
            endPos = new Vector2(startPos.x + 3.5f, startPos.y + 4);
        }

        // An id of zero or less is never restored as solved, even though CompleteDoorPuzzle still
        // records it.
        if (SaveManager.instance.savedEventVariables.Contains(puzzleId) && puzzleId > 0)
        {
            for(int i = 0; i < pressurePlates.Length; i++)
            {
                pressurePlates[i].TurnMeOff();
            }


            for (int i = 0; i < optionalPressurePlates.Length; i++)
            {
                optionalPressurePlates[i].TurnMeOff();
            }

            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Once triggered, plates are no longer recounted.
        if (!triggered)
        {
            pressedDownPlates = 0;

            for (int i = 0; i < pressurePlates.Length; i++)
            {
                if (pressurePlates[i].pressed)
                {
                    pressedDownPlates++;
                }
            }

            // An empty pressurePlates array never opens the door by itself.
            if (pressedDownPlates == pressurePlates.Length && pressurePlates.Length > 0 && !triggerThroughSeperateEvent)
            {
                CompleteDoorPuzzle();
            }
        }
    }

    public void CompleteDoorPuzzle()
    {
        triggered = true;
        StartCoroutine(OpenDoor());
        SaveManager.instance.savedEventVariables.Add(puzzleId);
    }

    public IEnumerator OpenDoor()
    {

        SoundEffectManager.instance.PlaySound(openedAudio, SettingsManager.instance.soundEffectVolume);

        for (int i = 0; i < pressurePlates.Length; i++)
        {
            pressurePlates[i].TurnMeOff();
        }


        for (int i = 0; i < optionalPressurePlates.Length; i++)
        {
            optionalPressurePlates[i].TurnMeOff();
        }

        if (eventOnPress != null)
        {
            eventOnPress.Trigger();
        }

        switch (doorType)
        {
            case DoorTypes.vertical:
                while (true)
                {
                    if (transform.position.y > endPos.y)
                    {
                        GetComponent<BoxCollider2D>().enabled = false;
                        GetComponent<SpriteRenderer>().enabled = false;
                        transform.position = endPos;
                        break;
                    }
                    transform.position += transform.up * 3 * Time.deltaTime;
                    yield return null;
                }

                DisableGlow();

                break;

            case DoorTypes.horizontal:
                while (true)
                {
                    if (horizontalDoors[0].transform.position.x > endPos.x)
                    {
                        GetComponent<BoxCollider2D>().enabled = false;
                        horizontalDoors[0].GetComponent<SpriteRenderer>().enabled = false;
                        horizontalDoors[1].GetComponent<SpriteRenderer>().enabled = false;
                        break;
                    }
                    // The halves move in opposite directions, but only the first half's x is
                    // checked against endPos.
                    horizontalDoors[0].transform.position += transform.right * 3 * Time.deltaTime;
                    horizontalDoors[1].transform.position -= transform.right * 3 * Time.deltaTime;
                    yield return null;
                }

                DisableGlow();
                break;
        }
    }

    /// <summary>
    /// Hides the sprites on direct children only; deeper descendants are untouched.
    /// </summary>
    void DisableGlow()
    {
        foreach (Transform child in transform)
        {
            SpriteRenderer sprRen = child.GetComponent<SpriteRenderer>();

            if(sprRen != null)
            {
                sprRen.enabled = false;
            }
        }
    }
}
