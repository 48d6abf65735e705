/*
 * Moves a companion flame that trails a point beside and above the player, while its visible child
 * drifts toward small random offsets. Update moves the root toward the follow point and picks a
 * new offset every 0.3 to 1.2 s. LateUpdate moves the child toward that offset at 0.4 units per
 * second.
 */
using UnityEngine;

public class SpiritFlameScript : MonoBehaviour
{
    public GameObject spiritFlameObject;
    private Vector2 endPos;
    private Vector2 originPos;
    private float upDownTimer;
    private float upDownRate;
    private float distance;
    private pl_Movement plMovement;
    public float movementSpeed;

    // Start is called before the first frame update
    void Start()
    {
        plMovement = pl_Movement.instance;
        PickSpiritPosition();
    }

    // Update is called once per frame
    void Update()
    {
        upDownTimer += Time.deltaTime;
        if (upDownTimer >= upDownRate)
        {
            PickSpiritPosition();
        }

        // The follow point is 2 units along the player's localX.x side and 1.5 units above the
        // player.
        originPos = new Vector2(plMovement.gameObject.transform.position.x + (2f * plMovement.localX.x), plMovement.gameObject.transform.position.y + 1.5f);
        transform.position = Vector2.MoveTowards(transform.position, originPos, movementSpeed * Time.deltaTime);

        distance = Vector2.Distance(transform.position, originPos);

        // Sets the speed for the next frame: 7 when more than 3.1 units away so it catches up,
        // otherwise 3.
        if (distance > 3.1f)
        {
            movementSpeed = 7f;
        }
        else
        {
            movementSpeed = 3f;
        }
    }

    private void LateUpdate()
    {
        spiritFlameObject.transform.position = Vector2.MoveTowards(spiritFlameObject.transform.position, endPos, 0.4f * Time.deltaTime);
    }

    private void PickSpiritPosition()
    {
        upDownRate = Random.Range(3f/10f, 12f/10f);
        float randomX = Random.Range(-0.5f, 0.5f);
        float randomY = Random.Range(-0.5f, 0.5f);

        // The offset is measured from the root's current position, up to 0.5 on each axis.
        endPos = new Vector2(transform.position.x + randomX, transform.position.y + randomY);
        upDownTimer = 0;
    }
}
