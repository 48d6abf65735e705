/*
 * Fires the event chain when the player, inside this trigger box, pushes the stick in the
 * configured direction. Start caches the input source and axis ids from InputManager and spawns an
 * optional prompt 2.3 units above. Update counts myDelay down each frame and shows the prompt only
 * once it runs out. It needs a push past 0.5 on the chosen axis while the other axis stays within
 * ±0.1. Trigger restarts the delay, may disable the collider, and hides the prompt.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventTriggerDirectionInput : EventBase 
{
    public bool turnColliderOffOnTrigger;
    /// <summary>
    /// Set and cleared by layer 11 colliders entering and leaving; while it is false, Update
    /// ignores input.
    /// </summary>
    bool insideTrigger;
    pl_States plStates;

    InputManager inputMng;
    /// <summary>
    /// Axis ids are read from InputManager once in Start and passed to GetAxis every frame.
    /// </summary>
    int horizontalInt, verticalInt;
    Rewired.Player rewiredPlayer;

    public enum InputChecks
    {
        up,
        right,
        down,
        left,
    }

    public InputChecks inputCheck;

    [Header("Input prompt")]
    public GameObject interactionPrompt;
    public GameObject myInteractionPrompt;

    public GameObject triggerObject;

    /// <summary>
    /// Cooldown that Trigger restores; myDelay counts it down.
    /// </summary>
    public float delayAfterEachInput;
    private float myDelay;
    /// <summary>
    /// myDelay starts at this value, so no trigger can fire during the first second after Start.
    /// </summary>
    private float startDelay = 1;

    void Start()
    {
        // The state checks in Update read this reference, so that path expects a pl_States
        // instance to exist at Start.
        if (pl_States.instance != null)
        {
            plStates = pl_States.instance;
        }

        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        verticalInt = inputMng.verticalInt;

        GetComponent<BoxCollider2D>().isTrigger = true;
        // The prompt sits 2.3 units above this object and is parented to it, so it follows the
        // trigger.
        Vector2 interactionSpawnPos = new Vector2(transform.position.x, transform.position.y + 2.3f);
        if (interactionPrompt != null)
        {
            myInteractionPrompt = Instantiate(interactionPrompt, interactionSpawnPos, Quaternion.identity);
            myInteractionPrompt.transform.parent = transform;
        }

        myDelay = startDelay;
    }

    void Update()
    {
        float horizontal = rewiredPlayer.GetAxis(horizontalInt);
        float vertical = rewiredPlayer.GetAxis(verticalInt);
        // Counts down every frame, even outside the box, so the cooldown can run out while the
        // player is away.
        myDelay -= Time.deltaTime;


        if (insideTrigger == true)
        {
            // The prompt stays hidden while the cooldown is still running.
            if (myInteractionPrompt != null && myDelay <= 0)
            {
                myInteractionPrompt.SetActive(true);
            }
            else if (myInteractionPrompt != null)
            {
                myInteractionPrompt.SetActive(false);
            }

            // With a triggerObject set, only "up" is checked and the player state and grounded
            // gates are skipped; the return keeps the general checks below from also
            // running.
            if (triggerObject != null)
            {
                switch (inputCheck)
                {
                    case InputChecks.down:
                        break;
                    case InputChecks.left:
                        break;
                    case InputChecks.right:
                        break;
                    case InputChecks.up:
                        // Example: vertical 0.8 with horizontal 0.05 fires; horizontal 0.2 does
                        // not, so diagonal pushes are rejected.
                        if (vertical > 0.5f && myDelay <= 0
                            && horizontal > -0.1f && horizontal < 0.1f)
                        {
                            Trigger();
                        }
                        break;
                }
                return;
            }

            // Input is ignored in cheat, dead, dialog or menu state, during the cooldown, and
            // while the player is not grounded.
            if (plStates.state != pl_States.ZoeStates.cheatState && plStates.state != pl_States.ZoeStates.dead
                && plStates.state != pl_States.ZoeStates.dialog && plStates.state != pl_States.ZoeStates.menu
                    && myDelay <= 0 && pl_Movement.instance.grounded == true)
                switch (inputCheck)
                {
                    case InputChecks.down:
                        // Down needs vertical below -0.5 with horizontal inside the ±0.1 deadzone.
                        if (vertical < -0.5f
                            && horizontal > -0.1f && horizontal < 0.1f)
                        {
                            Trigger();
                        }
                        break;
                    case InputChecks.left:
                        // Left and right mirror this on the horizontal axis, with vertical kept
                        // inside ±0.1.
                        if (horizontal < -0.5f
                            && vertical > -0.1f && vertical < 0.1f)
                        {
                            Trigger();
                        }
                        break;
                    case InputChecks.right:
                        if (horizontal > 0.5f
                            && vertical > -0.1f && vertical < 0.1f)
                        {
                            Trigger();
                        }
                        break;
                    case InputChecks.up:
                        if (vertical > 0.5f
                            && horizontal > -0.1f && horizontal < 0.1f)
                        {
                            Trigger();
                        }
                        break;
                }
        }
        else if (myInteractionPrompt != null)
        {
            myInteractionPrompt.SetActive(false);
        }
    }

    public override void Trigger()
    {
        // With delayAfterEachInput at 0, a held stick fires on every frame; a positive value
        // spaces repeats by that many seconds.
        myDelay = delayAfterEachInput;

        if (turnColliderOffOnTrigger)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }

        if (myInteractionPrompt != null)
        {
            // Hidden at once; Update shows it again after the new cooldown if the player is still
            // inside.
            myInteractionPrompt.SetActive(false);
        }
        NextInLine();
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders on layer 11 count; other objects never change insideTrigger.
        if (collision.gameObject.layer == 11)
        {
            insideTrigger = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            insideTrigger = false;
        }
    }

    private void OnDrawGizmos()
    {
        Color DebugColor = Color.black;
        DebugColor.a = 0.8f;
        Gizmos.color = DebugColor;

        // The gizmo cube is sized by localScale, so it matches the box only when the collider has
        // size 1 and no offset.
        Vector3 DebugCubeSize = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);

        Gizmos.DrawCube(transform.position, DebugCubeSize);
    }
}
