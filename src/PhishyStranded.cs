/*
 * Moves a stranded enemy in hops. Each frame it adds gravity to fallSpeed and falls. Whenever the
 * linecast between the first two groundPoints hits groundMask, it jumps by setting fallSpeed to
 * -jumpForce and picks a horizontal speed.
 */
using UnityEngine;

public class PhishyStranded : MonoBehaviour {

    public float gravityForce;
    public float jumpForce;
    private float fallSpeed;
    public float moveSpeed;
    private float currentSpeed;
    private int waterDirection;
    private PhishyEnemy enemyScript;
    public Transform[] groundPoints;
    public LayerMask groundMask;
    // Start is called before the first frame update
    void Start() {
        enemyScript = GetComponent<PhishyEnemy>();
    }

    // Update is called once per frame
    void Update() {
        ApplyGravity();
        FindNearestWater();
        FindGround();
        MoveHorizontally();
    }

    private void ApplyGravity() {
        fallSpeed += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * gravityForce;
        transform.position += Vector3.down * fallSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    private void FindNearestWater() {
        waterDirection = 0;
    }
    private void FindGround() {
        RaycastHit2D groundHit = Physics2D.Linecast(groundPoints[0].position, groundPoints[1].position, groundMask.value);
        if (groundHit) {
            // The landing sound plays only while the enemy is not in the outsideCamera state.
            Jump();
            if (enemyScript.enemyState != EnemyBaseManager.EnemyStates.outsideCamera)
                SoundEffectManager.instance.PlaySound(enemyScript.landAudio, SettingsManager.instance.soundEffectVolume);
        }
    }
    private void Jump() {
        fallSpeed = -jumpForce;
        // waterDirection scales a speed drawn from moveSpeed - 1 to moveSpeed + 1, for example 2
        // to 4 when moveSpeed is 3.
        currentSpeed = waterDirection * Random.Range(moveSpeed - 1, moveSpeed + 1);
    }
    private void MoveHorizontally() {
        transform.position += Vector3.right * currentSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }
}
