using UnityEngine;

public class SplicerEnemy : EnemyBaseManager
{
    private const string animTriggerDeactivated = "Deactivated";

    [Header("Deactivated Sprites")]
    public Sprite[] sprites;

    [Header("Active/Deactivated state")]
    public SplicerState myState;

    // Start is called before the first frame update
    void Start()
    {
        // CheckIfInsideCamera runs before the start values and components are assigned here.
        CheckIfInsideCamera();
        AssignStartValues();
        AssignComponents();
        CheckState();
    }

    /// <summary>
    /// Method for checking if splicer is in deactivated or active state
    /// </summary>
    private void CheckState()
    {
        switch (myState)
        {
            case SplicerState.active:
                break;

            case SplicerState.deactivated:
                anim.SetTrigger(animTriggerDeactivated);
                // The animator is turned off right after the trigger, so the random still sprite
                // set next is not replaced by animation.
                anim.enabled = false;
                // This needs at least one sprite; an empty array makes the index fail.
                sprRen.sprite = sprites[Random.Range(0, sprites.Length)];
                break;
        }
    }

    private void LateUpdate()
    {
        // Each frame the base state is forced back to normal before the camera check, so no other
        // state lasts past the frame.
        enemyState = EnemyStates.normal;
        CheckIfInsideCamera();
    }

    /// <summary>
    /// Method for assigning start values
    /// </summary>
    private void AssignStartValues()
    {
        startHealth = healthValue;
        startPos = this.transform.position;
        startSpeed = movementSpeed;
        startRotation = this.transform.rotation;
        // The splicer is made invincible at start, so normal damage does not affect it.
        invincible = true;
    }

    /// <summary>
    /// Method for assigning components
    /// </summary>
    private void AssignComponents()
    {
        // Assigning the sprite renderer
        sprRen = this.GetComponent<SpriteRenderer>();

        // Assigning animator
        anim = this.GetComponent<Animator>();
    }

    /// <summary>
    /// Base method for collision checking
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        // If splicer collides with a generic block
        if (collision.gameObject.layer == 12 &&
            collision.gameObject.GetComponent<GenericBlockScript>())
        {
            StartCoroutine(collision.gameObject.GetComponent<GenericBlockScript>().RemoveBlock(false));
        }
    }

    /// <summary>
    /// State diagram for splicer
    /// </summary>
    public enum SplicerState
    {
        active,
        deactivated
    }
}
