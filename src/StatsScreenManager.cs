/*
 * Fills the end-of-game statistics texts from SaveManager when the scene starts and triggers the
 * achievement event. Once canChangeScene is set, Update polls the accept button and fires the
 * press and music fade events.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsScreenManager : MonoBehaviour
{
    [SerializeField]
    private GameObject promptImage;
    [SerializeField]
    private EventBase pressButtonEvent;
    [SerializeField]
    private EventBase goToMenuEvent;
    [SerializeField]
    private EventBase giveAchivementEvent;
    [SerializeField]
    private EventBase fadeOutMusicEvent;
    private bool canChangeScene;

    [SerializeField]
    private Text deathCount;
    [SerializeField]
    private Text time;
    [SerializeField]
    private Text secrets;
    [SerializeField]
    private Text orbs;
    [SerializeField]
    private Text tears;
    [SerializeField]
    private Text petals;

    private InputManager inputMng;
    private Rewired.Player rewiredPlayer;
    private int acceptInt;
    private SaveManager saveMng;

    [SerializeField]
    private CompletionistData completionistData;

    void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        acceptInt = inputMng.aButton;
        saveMng = SaveManager.instance;
        SetAllStats();
        giveAchivementEvent.Trigger();
    }

    void SetAllStats()
    {
        deathCount.text = saveMng.deathCount.ToString();
        time.text = FormatTime.instance.FormatGameTime(SaveManager.instance.gameFinishedTimer);
        secrets.text = CalculateSecretPercentage.CalculatePercentage(completionistData);
        // The orb and petal totals are fixed at 99 and 12 in the labels.
        orbs.text = saveMng.collectedOrbs.Count + "/" + 99;
        petals.text = saveMng.gardenerPetals + "/" + 12;
        // The tear total is the checkpoint count minus 3, so 20 checkpoint entries show n/17.
        tears.text = saveMng.collectedTears.Count + "/" + (CheckpointWarpManager.instance.checkPointDatas.Length - 3);
    }

    private void ShowButtonPromptAndLetPlayerGoToNextScene()
    {
        // The only place where canChangeScene becomes true; until then, accept presses are
        // ignored.
        canChangeScene = true;
    }

    private void GoToMainMenu()
    {
        goToMenuEvent.Trigger();
    }

    void Update()
    {
        if (canChangeScene)
        {
            // GetButton is true on every frame the button is held, so both events fire on each of
            // those frames.
            bool pressedA = rewiredPlayer.GetButton(acceptInt);
            if (pressedA)
            {
                pressButtonEvent.Trigger();
                fadeOutMusicEvent.Trigger();
            }
        }
    }
}
