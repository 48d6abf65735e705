/*
 * Drives a demon's attack animations from a public state that other code sets. Update fires the
 * Attack or Sink trigger once on entering hitting or sinking, using a private copy of the last
 * handled state. Damage comes from a layer-11 collider entering the trigger or from AttackCheck's
 * line test toward hitEndPos. ReturnToWaiting hands control back to DemonEnemy.
 */
using UnityEngine;

public class DemonAttacks : MonoBehaviour {
    public enum AttackState {
        waiting,
        hitting,
        sinking
    }
    public AttackState myState;
    private AttackState currentState;

    public Transform hitEndPos;

    DemonEnemy demonEnemy;
    Animator anim;

    private void Awake() {
        demonEnemy = GetComponent<DemonEnemy>();
        anim = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        switch(myState) {
            case AttackState.waiting:
                currentState = AttackState.waiting;
                break;
            case AttackState.hitting:
                Hitting();
                break;
            case AttackState.sinking:
                Sinking();
                break;
            default:break;
        }
    }

    void Hitting() {
        if(currentState != myState) {
            anim.SetTrigger("Attack");
            currentState = myState;
        }
    }

    void Sinking() {
        if(currentState != myState) {
            anim.SetTrigger("Sink");
            currentState = myState;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.layer == 11) {
            pl_Health.instance.TakeDamage(1);
        }
    }

    public void AttackCheck() {
        // Tests only layer 11 (mask 1 << 11) along the segment; any hit costs one health point.
        RaycastHit2D hit = Physics2D.Linecast(transform.position, hitEndPos.transform.position, 1 << 11);
        if(hit) {
            pl_Health.instance.TakeDamage(1);
            return;
        }
    }

    public void ReturnToWaiting() {
        myState = AttackState.waiting;
        demonEnemy.ReturnToWalking();
    }
}
