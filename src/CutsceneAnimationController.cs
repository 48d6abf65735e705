/*
 * Gives a cutscene's animation a set of public hooks that forward to the game's singleton
 * managers. Events, music, sound effects and glows are picked by index into serialized arrays,
 * while screen flashes and a slowdown effect start with fixed or passed settings. The object can
 * switch itself off at Start and can keep a character sprite hidden every frame while two flags
 * are set. The slowdown object is created once and reused on later calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneAnimationController : MonoBehaviour
{
    [SerializeField] private EventBase[] eventsToTriggerInAnimation;
    [Header("Used so the animator can still be in the world without disabling it. Keep true, unless in situations where it covers the screen")]
    [SerializeField] private bool disableAtStart = true;

    [SerializeField] private SpriteRenderer zoeSprite;

    [Header("Only use this in animator! Keep Off!")]
    public bool zoeSpriteHidden = false;

    [SerializeField] private bool keepZoeSpriteHidden = false;

    [SerializeField] private MusicFiles[] musicFiles;

    [SerializeField] private AudioFiles[] audioFiles;

    [Header("Slowdown")]
    [SerializeField] private BossDeathSlowDown bossDeathSlowDown;
    [SerializeField] private float slowDownIncreaseRate = 0.02f;
    private BossDeathSlowDown slowDownObject;

    [SerializeField] private Glow[] glows;

    void Start()
    {
        if (disableAtStart)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Disabling the sprite again each frame undoes anything else that enables it while both
        // flags are on.
        if (keepZoeSpriteHidden && zoeSpriteHidden && zoeSprite != null && zoeSprite.enabled)
        {
            zoeSprite.enabled = false;
        }
    }

    public void TriggerEvent(int index)
    {
        // Only null entries are guarded; an index outside the array throws.
        if (eventsToTriggerInAnimation[index] != null)
        {
            eventsToTriggerInAnimation[index].Trigger();
        }
        else
        {
            Debug.Log("Event to trigger in animation couldnt be found");
        }

    }

    public void ScreenFlash()
    {
        // The arguments are fully-faded stay time, fade timer and white fade amount, in the order
        // of the overload below; the long flash holds longer and uses a larger white fade amount.
        StartCoroutine(FadeManager.instance.ScreenFlash(0.001f, 0.00001f, 0.25f));
    }

    public void ScreenFlashLong()
    {
        StartCoroutine(FadeManager.instance.ScreenFlash(0.01f, 0.00001f, 0.5f));
    }

    public void ScreenFlash(float fullyFadedStayTime, float screenFlashFadeTimer, float whiteFadeAmount)
    {
        StartCoroutine(FadeManager.instance.ScreenFlash(fullyFadedStayTime, screenFlashFadeTimer, whiteFadeAmount));
    }

    public void PlayMusic(int index)
    {
        MusicManager.instance.PlaySong(musicFiles[index]);
    }

    public void StopMusic()
    {
        StartCoroutine(MusicManager.instance.FadeDownSong(0.01f, 0.005f));
    }

    public void PlaySound(int index)
    {
        SoundEffectManager.instance.PlaySound(audioFiles[index], SettingsManager.instance.soundEffectVolume);
    }

    public void SlowDown()
    {
        // An existing instance is restarted instead of instantiating another.
        if (slowDownObject != null)
        {
            slowDownObject.RestartSlowDown();
        }
        else
        {
            slowDownObject = Instantiate(bossDeathSlowDown);

            slowDownObject.destroy = false;

            // Copies this component's slowDownIncreaseRate into the new instance's
            // speedUpStepIncrease.
            slowDownObject.speedUpStepIncrease = slowDownIncreaseRate;
        }
    }

    public void StopSlowDown()
    {
        // Does nothing if SlowDown was never called.
        if (slowDownObject != null)
        {
            slowDownObject.InteruptSlowdown();
        }
    }

    public void FadeOutGlow(int index)
    {
        if (glows[index] != null)
        {
            glows[index].RemoveOrFadeOutGlow();
        }
    }

    public void FadeInGlow(int index)
    {
        if(glows[index] != null)
        {
            glows[index].EnableOrFadeInGlow();
        }
    }
}
