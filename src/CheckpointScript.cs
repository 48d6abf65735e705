using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Save point. Pressing up while standing at it opens the rest popup: CheckpointPopup in the
/// scenes that have one (the save with an area-specific change of Dungeon2 and Dungeon3),
/// otherwise CheckpointWarpManager's save-or-warp popup. A checkpoint saved as warpable shows
/// its warp sprite.
/// </summary>
public class CheckpointScript : MonoBehaviour
{
    public int checkpointId;
    /// <summary>
    /// Fired when the game is saved here; EventDungeonTwoManager fires it again on load for the
    /// saved checkpoint.
    /// </summary>
    public EventBase eventOnActivation;
    public Sprite warpSprite;

    Sprite normalSprite;
    bool insideTrigger;
    InputManager inputMng;

    void Awake()
    {
        normalSprite = GetComponent<SpriteRenderer>().sprite;
    }

    void Start()
    {
        inputMng = InputManager.instance;

        if (SaveManager.instance.warpableCheckpoints.Contains(checkpointId))
        {
            ChangeToWarp(true);
        }
    }

    void Update()
    {
        // TryToInteract is true only in the navigating state, so an open popup is not opened again.
        if (insideTrigger && inputMng.TryToInteract())
        {
            if (CheckpointPopup.instance != null)
            {
                CheckpointPopup.instance.EnterPopup(this);
            }
            else
            {
                CheckpointWarpManager.instance.CheckStatusOnWarp(checkpointId, this);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer 11 is the player's layer.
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

    /// <summary>
    /// Records the live camera, player and parallax positions and this scene as the place to load
    /// into, as EventValleyFirstSave does, marks this checkpoint as the lit one, fires its event and
    /// saves.
    /// </summary>
    public void SaveCheckPoint()
    {
        CameraScript cam = CameraScript.instance;

        // Each parallax layer is saved only when present.
        if (cam.parallaxObject != null)
        {
            SaveManager.instance.parallaxX = cam.parallaxObject.transform.position.x;
            SaveManager.instance.parallaxY = cam.parallaxObject.transform.position.y;
        }

        if (cam.secondParallaxObject != null)
        {
            SaveManager.instance.secondParallaxX = cam.secondParallaxObject.transform.position.x;
            SaveManager.instance.secondParallaxY = cam.secondParallaxObject.transform.position.y;
        }

        if (cam.thirdParallaxObject != null)
        {
            SaveManager.instance.thirdParallaxX = cam.thirdParallaxObject.transform.position.x;
            SaveManager.instance.thirdParallaxY = cam.thirdParallaxObject.transform.position.y;
        }

        if (cam.fourthParallaxObject != null)
        {
            SaveManager.instance.fourthParallaxX = cam.fourthParallaxObject.transform.position.x;
            SaveManager.instance.fourthParallaxY = cam.fourthParallaxObject.transform.position.y;
        }

        if (cam.fiveParallaxObject != null)
        {
            SaveManager.instance.fifthParallaxX = cam.fiveParallaxObject.transform.position.x;
            SaveManager.instance.fifthParallaxY = cam.fiveParallaxObject.transform.position.y;
        }

        SaveManager.instance.cameraStartX = cam.transform.position.x;
        SaveManager.instance.cameraStartY = cam.transform.position.y;

        SaveManager.instance.playerStartX = pl_Movement.instance.transform.position.x;
        SaveManager.instance.playerStartY = pl_Movement.instance.transform.position.y;
        // The facing comes from the sign of the player's x scale, as CameraScript saves it.
        SaveManager.instance.playerDirection = (int)pl_Movement.instance.transform.localScale.x;

        SaveManager.instance.cp_area = SceneManager.GetActiveScene().name;
        SaveManager.instance.litCheckpointId = checkpointId;

        // The event runs before saving, so the save records what it changes.
        if (eventOnActivation != null)
        {
            eventOnActivation.Trigger();
        }

        SaveManager.instance.Save();
    }

    /// <summary>
    /// Shows the warp sprite, or the normal one again with false.
    /// </summary>
    public void ChangeToWarp(bool warp)
    {
        if (warp)
        {
            GetComponent<SpriteRenderer>().sprite = warpSprite;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = normalSprite;
        }
    }
}
