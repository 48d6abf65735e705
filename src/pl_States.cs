/*
 * Holds the player's current state, applies side effects when it changes, and tracks whether input
 * is blocked. ChangeState first updates visibility; for dialog, elevator and event states it also
 * stops movement and forces the idle animation, and only then stores the new state. In the
 * elevator state the real sprite is hidden and a static idle copy stands in for it. Input counts
 * as disabled when the disableInput flag or a timed post-dialog block is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pl_States : MonoBehaviour
{
    #region Instance
    public static pl_States instance;
    #endregion

    public enum ZoeStates {navigating, climbing, usingStaff, dialog, circleMagic, cheatState, takeDamage, menu, dead, duplicateState, dash, hanging, elevatorRiding, eventState, usingMagic, tangled};
    public ZoeStates state;

    [Space]
    public Sprite zoeIdle;
    public GameObject currentZoeFrame;
    private float blockDistance;
    [HideInInspector] public bool disableInput;
    [HideInInspector] private bool disableInputAfterDialog;
    private Coroutine disableInputAfterDialogCoroutine;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // Clears the timed block on enable; deactivating the object stops its coroutines, which
        // would otherwise leave the flag set.
        disableInputAfterDialog = false;
    }

    public void ChangeState(ZoeStates newState)
    {
        ManageVisibility(newState);
        if (newState == ZoeStates.dialog || newState == ZoeStates.elevatorRiding || newState == ZoeStates.eventState)
        {
            pl_Movement.instance.StopMovement();
            GetComponent<Animator>().SetTrigger("TriggerIdle");
        }
        state = newState;
    }

    private void Update()
    {
        // In dialog, a destroy coroutine starts on every frame that a spawned block stays within
        // 1.75 units.
        if (state == ZoeStates.dialog && pl_AttackMagic.instance.spawnedBlock != null)
        {
            blockDistance = Vector2.Distance(transform.position, pl_AttackMagic.instance.spawnedBlock.transform.position);

            if (blockDistance < 1.75f)
            {
                StartCoroutine(pl_AttackMagic.instance.spawnedBlock.GetComponent<GenericBlockScript>().DestroyBlock(false));
            }
        }
    }

    private void ManageElevatorState()
    {
        GameObject myZoeFrame = new GameObject();
        GameObject clone = Instantiate(myZoeFrame, transform.position, Quaternion.identity);
        clone.AddComponent<SpriteRenderer>();
        clone.GetComponent<SpriteRenderer>().sprite = zoeIdle;
        clone.transform.localScale = new Vector2(transform.localScale.x, 1f);
        if (transform.parent != null)
        {
            clone.transform.parent = transform.parent.transform;
            clone.transform.localPosition = new Vector2(transform.localPosition.x, -1.125f);
        }
        currentZoeFrame = clone;
    }

    private void ManageVisibility(ZoeStates myNewState)
    {
        if (myNewState == ZoeStates.elevatorRiding)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            ManageElevatorState();
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = true;
            if (currentZoeFrame != null)
            {
                currentZoeFrame.SetActive(false);
                currentZoeFrame = null;
            }
        }
    }

    public void StartTimedDisableInputAfterDialog(float timeToDisable)
    {
        if (disableInputAfterDialogCoroutine != null)
        {
            StopCoroutine(disableInputAfterDialogCoroutine);
        }
        // Restarting replaces any running timer, so the block lasts timeToDisable from the latest
        // call. The realtime wait keeps counting while timeScale is 0.
        disableInputAfterDialogCoroutine = StartCoroutine(TimedDisableInputAfterDialog(timeToDisable));
    }

    IEnumerator TimedDisableInputAfterDialog(float timeToDisable)
    {
        disableInputAfterDialog = true;
        yield return new WaitForSecondsRealtime(timeToDisable);
        disableInputAfterDialog = false;
    }

    public bool CheckDisabledInput()
    {
        if (disableInputAfterDialog || disableInput)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
