/*
 * Shows and hides a bug-report tool. Closing it hides the tool and the cursor, restores game time
 * unless the pause menu is open, and starts a 0.2 s input delay that Update counts down.
 */
using UnityEngine;

public class BugReportManager : MonoBehaviour
{
    #region Instance
    public static BugReportManager instance;
    #endregion

    public GameObject bugReportNode;
    public bool reportBugActive;
    float inputDelay;

    public GameObject tool;
    public GameObject uiManager;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(inputDelay >= 0)
        {
            inputDelay -= Time.deltaTime;
        }
    }

    public void CloseDebugManager()
    {
        inputDelay = 0.2f;
        tool.SetActive(false);
        Cursor.visible = false;
        // Time stays frozen when the pause menu is open, so closing the tool does not unpause the
        // game.
        if(!PauseManager.instance.pauseActive)
        {
            Time.timeScale = 1;
        }
        
        reportBugActive = false;
    }

    private void EnterBugReport()
    {
        tool.SetActive(true);
        uiManager.SendMessage("TakeScreenshotButton");
        Cursor.visible = true;
    }
}
