/*
 * A platform that flips the player's gravity when the player stands on it and pushes the vertical
 * axis past 0.8 toward inputDirection. Each frame a linecast between the first two playerChecks on
 * the Player layer decides whether the player is on it. A flip toggles pl_Movement.upsideDown,
 * plays a sound and spawns a one-second effect 0.75 units above or below the platform. A 0.5 s
 * delay prevents repeated toggles, and Enable and Disable gate the flip while swapping the glow
 * and broken sprites. In two named scenes the platform registers with GravityPlatformManager
 * during Awake.
 */
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;


public class GravityPlatform : MonoBehaviour
{
    [SerializeField] SpriteRenderer brokenSprite;
    [SerializeField] SpriteRenderer glow;
    [SerializeField] private GameObject changeGravityFX;
    InputManager inputMng;
    Player rewiredPlayer;

    int verticalInt;

    pl_Movement plMove;

    public Transform[] playerChecks;
    bool playerBool;

    public enum Directions
    {
        up,
        down
    }

    public Directions inputDirection;

    float inputDelay;

    [Header("Audio Files")]
    public AudioFiles changeGravityAudio;
    [SerializeField] Sprite vortexSprite;

    bool activated = true;

    private void Awake()
    {
        AddToPlatformManager();
    }

    void AddToPlatformManager()
    {
        string currentScene = SceneManager.GetActiveScene().name;
        // Only these two scenes register with the manager; in Vortex4 the broken sprite is also
        // replaced.
        if (currentScene == "Dungeon4" || currentScene == "Vortex4")
        {
            GravityPlatformManager.instance.platforms.Add(this);
            Debug.Log("Added to list");

            if (currentScene == "Vortex4")
            {
                brokenSprite.sprite = vortexSprite;
                // A negative y scale means the platform is mounted upside down, so the replaced
                // sprite is flipped to match.
                if (transform.localScale.y < 0)
                {
                    brokenSprite.flipY = true;
                }
            }
        }
    }

    void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;
        plMove = pl_Movement.instance;


    }

    // Update is called once per frame
    void Update()
    {
        inputDelay -= Time.deltaTime;

        playerBool = false;
        // Needs at least two entries in playerChecks.
        playerBool |= Physics2D.Linecast(playerChecks[0].position, playerChecks[1].position, 1 << (LayerMask.NameToLayer("Player")));


        float directionalVertical = rewiredPlayer.GetAxis(verticalInt);

        switch (inputDirection)
        {
            case Directions.down:
                if (directionalVertical < -0.8f && playerBool && inputDelay < 0 && activated)
                {
                    inputDelay = 0.5f;
                    // Toggles rather than sets, so each activation reverses the current gravity.
                    plMove.upsideDown = !plMove.upsideDown;

                    SoundEffectManager.instance.PlaySound(changeGravityAudio, SettingsManager.instance.soundEffectVolume);

                    GameObject go = Instantiate(changeGravityFX, new Vector3(pl_Movement.instance.transform.position.x, transform.position.y - 0.75f), Quaternion.identity, null);
                    // The down-facing effect is mirrored vertically and placed below the platform.
                    go.transform.localScale = new Vector3(1, -1);
                    Destroy(go.gameObject, 1f);
                }
                break;
            case Directions.up:
                if (directionalVertical > 0.8f && playerBool && inputDelay < 0 && activated)
                {
                    inputDelay = 0.5f;
                    plMove.upsideDown = !plMove.upsideDown;

                    SoundEffectManager.instance.PlaySound(changeGravityAudio, SettingsManager.instance.soundEffectVolume);

                    GameObject go = Instantiate(changeGravityFX, new Vector3(pl_Movement.instance.transform.position.x, transform.position.y + 0.75f), Quaternion.identity, null);
                    Destroy(go.gameObject, 1.0f);
                }
                break;
        }
    }

    public void Enable()
    {
        glow.enabled = true;
        activated = true;
        brokenSprite.enabled = false;
    }

    public void Disable()
    {
        glow.enabled = false;
        activated = false;
        brokenSprite.enabled = true;
    }


}
