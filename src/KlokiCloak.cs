/*
 * Sways an object side to side in local space while pushing its parent downward, with the push
 * strongest near the centre of the sway. Speed ramps up from zero after Start, and each swing
 * picks a random target on the other side. Disabling resets the object, its parent and the speed.
 * Start runs only once, so swayWidth is not scaled by speedMultiplier again when the object is
 * enabled again. Enabling sets a flag on EventBridgeManager when one exists.
 */
using UnityEngine;

public class KlokiCloak : MonoBehaviour
{
    public float speed;
    public float swayWidth;
    public float duration = 5f;

    [SerializeField]
    private float speedMultiplier = 1f;
    [SerializeField]
    private float acceleration = 1f;

    private float startSpeed;

    private float timer;

    private Vector3 swingPosition;

    private void Start()
    {
        swingPosition = transform.localPosition;
        startSpeed = speed * speedMultiplier;
        swayWidth *= speedMultiplier;

        speed = 0;
    }

    private void OnEnable()
    {
        if (EventBridgeManager.instance != null)
        {
            EventBridgeManager.instance.noticedByKloki = true;
            Debug.Log("Noticed by kloki in KlokiCloak");
        }
    }

    private void Update()
    {
        HandleStartUpSpeed();
        DownForce();

        Swing();
    }

    private void HandleStartUpSpeed()
    {
        if (speed < startSpeed)
        {
            speed += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * acceleration;
        }
    }

    private void Swing()
    {
        if (Vector2.Distance(transform.localPosition, swingPosition) < 0.1f)
        {
            SetNewSwingPosition();
            timer = 0;
        }

        timer += Time.deltaTime / duration;
        transform.localPosition = new Vector3(Mathf.SmoothStep(transform.localPosition.x, swingPosition.x, timer), 0f, 0f);
    }

    private void SetNewSwingPosition()
    {
        swingPosition = new Vector3(Random.Range(swayWidth - 1, swayWidth), 0, 0);
        if (transform.localPosition.x > 0)
        {
            swingPosition *= -1f;
        }
    }

    private void DownForce()
    {
        float myforce = speed;
        // Works out speed × (1 − distance / swayWidth). With speed 2, swayWidth 4 and the object 1
        // unit out, that is 2 − 1/(4/2) = 1.5. At speed 0 the divisor is infinite, so the force
        // stays 0, and negative results are clamped to 0.
        float myspeed = swayWidth / myforce;
        myforce -= (Vector2.Distance(transform.localPosition, Vector2.zero) / myspeed);

        if (myforce < 0)
        {
            myforce = 0;
        }
        transform.parent.position += Vector3.down * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * myforce;
    }

    private void OnDisable()
    {
        transform.localPosition = Vector3.zero;
        transform.parent.localPosition = Vector3.zero;
        swingPosition = Vector3.zero;

        speed = 0f;
    }
}
