/*
 * Shows a row of magic icons that follows the player. ChangeMagic, when the magicIndicatorIndex
 * setting is 0, resets the timer, shows the row and highlights the chosen icon. Update hides the
 * row once the timer passes showRate or while the camera lerp is running, and hides the no-HUD
 * health when noHudIndex is 1. LateUpdate moves the row to the player's position at z -1.
 */
using UnityEngine;

public class MagicIndicator : MonoBehaviour
{
    public static MagicIndicator instance;
    public GameObject parentNode;
    public SpriteRenderer[] magicIndicators;
    public Sprite[] magicSprites;
    public Sprite[] magicSpritesNone;
    private pl_Movement plMove;
    public float timer;
    public float showRate = 1.5f;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        parentNode.SetActive(false);
        plMove = pl_Movement.instance;
        // Detached and given unit scale so the row keeps its size and orientation regardless of
        // the former parent.
        gameObject.transform.parent = null;
        gameObject.transform.localScale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > showRate)
        {
            parentNode.SetActive(false);
            // After the timeout the no-HUD health stays visible during takeDamage; the camera-lerp
            // branch below hides it in any state.
            if (SystemSaveSettings.instance.noHudIndex == 1 && pl_States.instance.state != pl_States.ZoeStates.takeDamage)
            {
                pl_Health.instance.HideNoHudHealth();
            }
        }
        if (CameraScript.instance.curLerp < CameraScript.instance.lerpTime)
        {
            parentNode.SetActive(false);
            if (SystemSaveSettings.instance.noHudIndex == 1)
            {
                pl_Health.instance.HideNoHudHealth();
            }
        }
    }

    void LateUpdate()
    {
        // vel is created fresh each frame, so SmoothDamp always starts from zero velocity; with
        // 0.01 smoothing time the row nearly snaps to the player.
        Vector3 vel = new Vector3(0f, 0f, -1f);

        Vector3 targetPos = new Vector3(plMove.gameObject.transform.position.x, plMove.gameObject.transform.position.y, -1f);
        gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position, targetPos, ref vel, 0.01f);
    }

    public void ChangeMagic(int magicIndex)
    {
        if (SystemSaveSettings.instance.magicIndicatorIndex == 0)
        {
            timer = 0;
            parentNode.SetActive(true);
            // Uses the same index in all three arrays; with magicIndex 1 of three icons, icons 0
            // and 2 get their dimmed sprites. An index outside the range dims every icon.
            for (int i = 0; i < magicIndicators.Length; i++)
            {
                if (i != magicIndex)
                {
                    magicIndicators[i].sprite = magicSpritesNone[i];
                }
                else
                {
                    magicIndicators[i].sprite = magicSprites[i];
                }
            }

            if (SystemSaveSettings.instance.noHudIndex == 1)
            {
                pl_Health.instance.ShowNoHudHealth(pl_Health.instance.healthValue, 0);
            }
        }
    }
}
