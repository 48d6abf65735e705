/*
 * Fires the chain when the player presses interact inside this trigger box after the cooldown has
 * run out. Layer 11 colliders entering and leaving set insideTrigger and show or hide an optional
 * prompt spawned 2.3 units above. With disableWhenUnderWater, an entry while pl_Movement.inWater
 * is true is ignored. If reactOnTriggerStay is set, stay events can show the prompt again. Trigger
 * restarts the cooldown, may disable the collider, and may hide the prompt.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventTriggerOnInteract : EventBase
{
    public bool turnColliderOffOnTrigger;
    bool insideTrigger;
    InputManager inputMng;

    public GameObject interactionPrompt;
    public GameObject myInteractionPrompt;
    /// <summary>
    /// When false, the prompt stays visible after interacting.
    /// </summary>
    public bool hideOnInteract = true;

    float myDelay;
    /// <summary>
    /// myDelay starts at this value and Trigger resets it to it; for example, 1 allows one
    /// interaction per second and none in the first second.
    /// </summary>
    [SerializeField] private float delayBeforeCanTriggerAgain = 1;

    [SerializeField] private bool hideInteractOnStart;
    [SerializeField] private bool reactOnTriggerStay;
    [SerializeField] private bool disableWhenUnderWater;

    void Start()
    {
        inputMng = InputManager.instance;

        GetComponent<BoxCollider2D>().isTrigger = true;
        Vector2 interactionSpawnPos = new Vector2(transform.position.x, transform.position.y + 2.3f);
        if (interactionPrompt != null)
        {
            myInteractionPrompt = Instantiate(interactionPrompt, interactionSpawnPos, Quaternion.identity);
            myInteractionPrompt.transform.parent = transform;

            // Under disableWhenUnderWater the prompt starts hidden and only appears on a dry entry
            // or stay.
            if (hideInteractOnStart || disableWhenUnderWater)
            {
                myInteractionPrompt.SetActive(false);
            }
        }

        myDelay = delayBeforeCanTriggerAgain;
    }

    void Update()
    {
        myDelay -= Time.deltaTime;

            // TryToInteract is only evaluated once the player is inside, because && stops at the
            // first false check.
            if (insideTrigger == true && inputMng.TryToInteract() == true && myDelay <= 0)
            {
                Trigger();
            }
    }

    public override void Trigger()
    {
        myDelay = delayBeforeCanTriggerAgain;
        if (turnColliderOffOnTrigger)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }

        if (myInteractionPrompt != null && hideOnInteract)
        {
            myInteractionPrompt.SetActive(false);
        }
        NextInLine();
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (disableWhenUnderWater)
        {
            // An entry while in water leaves insideTrigger false. Stay events only show the
            // prompt, so interacting stays blocked until the next dry entry.
            if (!pl_Movement.instance.inWater)
                ToggleTrigger(collision, true);
        }
        else
        {
            ToggleTrigger(collision, true);
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Exit is not gated by water, so leaving always clears insideTrigger and hides the prompt
        // for layer 11.
        ToggleTrigger(collision, false);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (disableWhenUnderWater)
        {
            if (!pl_Movement.instance.inWater)
            {
                // If the prompt was hidden on interact, this shows it again on each physics step
                // while the player stays.
                if (reactOnTriggerStay)
                {
                    if (collision.gameObject.layer == 11)
                    {
                        if (myInteractionPrompt != null)
                        {
                            myInteractionPrompt.SetActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            if (reactOnTriggerStay)
            {
                if (collision.gameObject.layer == 11)
                {
                    if (myInteractionPrompt != null)
                    {
                        myInteractionPrompt.SetActive(true);
                    }
                }
            }
        }
    }

    void ToggleTrigger(Collider2D thisCollision, bool toggle)
    {
        // Colliders on other layers leave both the prompt and insideTrigger unchanged.
        if (thisCollision.gameObject.layer == 11)
        {
            if (myInteractionPrompt != null)
            {
                myInteractionPrompt.SetActive(toggle);
            }
            insideTrigger = toggle;
        }
    }
}
