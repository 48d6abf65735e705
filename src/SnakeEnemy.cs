/*
 * Moves a snake enemy in a straight line from startPos to endPos. Update does nothing until
 * Instantiate sets both points, picks the direction and mirrors the sprite. StartMoving then
 * starts the run, and passing endPos snaps the snake there and plays the In trigger. Taking damage
 * or dying stops it and disables its collider, and death destroys it after one second.
 */
using UnityEngine;

public class SnakeEnemy : EnemyBaseManager {
    private bool instantiated;
    [HideInInspector]
    public bool moving;
    private int moveDirection;
    private Vector3 endPos;
    private const string animTriggerRun = "Run";
    private const string animTriggerOut = "Out";
    private const string animTriggerIn = "In";
    private const string animTriggerIdle = "Idle";

    private void Awake() {
        anim = GetComponent<Animator>();
        boxCol = GetComponent<BoxCollider2D>();
        sprRen = GetComponent<SpriteRenderer>();
    }

    public void Instantiate(Vector3 startPos, Vector3 endPos) {
        this.startPos = startPos;
        this.endPos = endPos;
        transform.position = startPos;
        // For example, a start x of 5 and an end x of 2 give -1, so an x scale of -1 mirrors the
        // sprite. Equal x values count as 1.
        moveDirection = GetMoveDirection();
        transform.localScale = new Vector3(moveDirection, 1, 1);
        instantiated = true;
    }

    private int GetMoveDirection() {
        if (endPos.x < startPos.x) {
            return -1;
        } else {
            return 1;
        }
    }

    // Update is called once per frame
    void Update() {
        if(!instantiated) { return; }
        if (moving) {
            MoveSnake();
        }
        switch (enemyState) {
            case EnemyStates.normal:
                break;
            case EnemyStates.takeDamage:
                moving = false;
                boxCol.enabled = false;
                break;
            case EnemyStates.stunned:
                break;
            case EnemyStates.dead:
                moving = false;
                boxCol.enabled = false;
                DieDelay();
                // Resetting to normal keeps DieDelay from running again on later frames.
                enemyState = EnemyStates.normal;
                break;
            case EnemyStates.outsideCamera:
                break;
        }
    }

    private void MoveSnake() {
        transform.position += Vector3.right * moveDirection * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        // Only x is compared, so an overshoot of one frame's step is undone by the snap in
        // EnterHole.
        if (moveDirection < 0) {
            if (transform.position.x < endPos.x) {
                EnterHole();
            }
        } else if (moveDirection > 0) {
            if (transform.position.x > endPos.x) {
                EnterHole();
            }
        }
    }
    private void EnterHole() {
        transform.position = endPos;
        moving = false;
        anim.SetTrigger(animTriggerIn);
    }
    public void StartMoving() {
        moving = true;
        anim.SetTrigger(animTriggerRun);
    }
    public void Disappear() {
        Destroy(gameObject);
    }

    private void DieDelay() {
        Destroy(gameObject, 1);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        // A layer-11 collider entering deals 1 damage through pl_Health.instance every time, with
        // no cooldown here.
        if (collision.gameObject.layer == 11) {
            pl_Health.instance.TakeDamage(1);
            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            anim.SetTrigger("Attack");
        }
    }
}
