/*
 * A floating orb pickup. It bobs on a curve around its starting height and hides itself in Start
 * if its id is already saved. When touched from layer 11 it raises the collected and spendable orb
 * counts, mirrors them into SaveManager and records its id. It may then show an upgrade message or
 * grant an achievement.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class OrbScript : MonoBehaviour
{
    private BoxCollider2D boxCol;
    public GameObject sparkAnimObject;
    public AnimationCurve wobbleCurve;
    private float timer;
    private float startPosY;
    public Glow glow;
    [Space]
    public int orbId;
    [Header("Audio Files")]
    public AudioFiles pickedUpAudio;
    void Start()
    {
        glow = GetComponentInChildren<Glow>();
        boxCol = GetComponent<BoxCollider2D>();
        boxCol.isTrigger = true;

        if (SaveManager.instance.collectedOrbs.Contains(orbId))
        {
            gameObject.SetActive(false);
        }

        startPosY = transform.position.y;

     
        // While overlapping a SecretWallSetup, the orb is drawn behind the wall with its glow
        // hidden, so the secret stays concealed.
        CheckIfInsideSecretWall();
    }

    private void CheckIfInsideSecretWall()
    {
        // This is a short circle sweep of radius 0.1 that travels one unit to the right. Any hit
        // carrying SecretWallSetup counts.
        RaycastHit2D[] hit = Physics2D.CircleCastAll(transform.position, 0.1f, Vector2.right, 1f);
        foreach(var v in hit)
        {
            if (v.transform.GetComponent<SecretWallSetup>() != null)
            {
                glow.GetComponent<SpriteRenderer>().enabled = false;
                GetComponent<SpriteRenderer>().sortingOrder = -7;
            }
        }

    }
    void Update()
    {
        // The timer grows by 0.5 per second and wraps at 1, so the curve is sampled over [0,1) in
        // a two-second loop.
        timer += 0.5f * Time.deltaTime;
        if (timer >= 1f)
        {
            timer = 0f;
        }

        // The height is rewritten every frame from startPosY, so code that moves the orb must call
        // SetNewVerticalPosition or the orb snaps back.
        transform.position = new Vector2(transform.position.x, startPosY + wobbleCurve.Evaluate(timer));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            if(glow != null)
            {
                glow.ToggleGlow(false);
            }

            SoundEffectManager.instance.PlaySound(pickedUpAudio, SettingsManager.instance.soundEffectVolume);
            Instantiate(sparkAnimObject, transform.position, Quaternion.identity);
            GetComponent<SpriteRenderer>().enabled = false;
            boxCol.enabled = false;
            InfoPopup.instance.ShowMessage("InfoPopup_Orb", 2f, 2);
            InventoryManager.instance.totalOrbCount++;
            SaveManager.instance.totalOrbCount = InventoryManager.instance.totalOrbCount;
            InventoryManager.instance.availableOrbsToSpend++;
            SaveManager.instance.availableOrbsToSpend = InventoryManager.instance.availableOrbsToSpend;
            SaveManager.instance.collectedOrbs.Add(orbId);
            SaveManager.instance.collectedItems.Add(orbId);
     
            bool isFull = PauseManager.instance.CanUnlockOrbUpgrade();
            // The upgrade notice needs both a full orb set and saved event 1006.
            if(isFull && SaveManager.instance.savedEventVariables.Contains(1006))
            {
                InfoPopup.instance.ShowMessage("GameExtra_NewUpgrade", 2f, 2);
            }

            // The achievement needs a total of at least 99 orbs and a medallion value of 1.
            if(SaveManager.instance.totalOrbCount >= 99 && SaveManager.instance.medallion == 1)
            {
                PlatformScript.instance.RewardAchievement("FullAttackAbility");
            }

            PauseManager.instance.CollectibleAchievementCheck();
        }
    }


    public void SetNewVerticalPosition()
    {
        startPosY = transform.position.y;
   
    }

}
