/*
 * Shows the game-over panel and leaves the level, using a selection index where 0 reloads a level
 * and 1 loads the "MainMenu" scene. SetGameOver blacks out the screen, shows the panel and, one
 * frame later, calls NextLevel with whatever index is currently set. Update separately lets the
 * player move the arrow and confirm, but only while gameOverActive is true. Start must run before
 * Update can do anything, because it caches the Rewired player and the action ids from
 * InputManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.SceneManagement;

public class GameOverManager : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake; other scripts reach the manager through it.
    /// </summary>
    public static GameOverManager instance;

    [Header("Children")]
    public GameObject gameOverNode;
    public GameObject arrowObject;
    public Text[] texts;


    Player rewiredPlayer;
    int verticalInt;
    int acceptInt;

    [Space]
    public bool gameOverActive;
    int index;

    public string sceneName;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        gameOverNode.SetActive(false);

        rewiredPlayer = InputManager.instance.rewiredPlayer;
        verticalInt = InputManager.instance.verticalInt;
        acceptInt = InputManager.instance.aButton;

        // Remembered so NextLevel can reload this scene when no checkpoint area is saved.
        Scene live = SceneManager.GetActiveScene();
        sceneName = live.name;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameOverActive)
        {
            //check player input
            bool dwn = rewiredPlayer.GetButtonDown(acceptInt);
            float vertical = rewiredPlayer.GetAxis(verticalInt);

            // Up sets 0 and down sets 1; an axis of exactly 0 keeps the previous choice. texts
            // needs at least two entries for either index to be valid.
            if (vertical > 0)
            {
                index = 0;
            }
            if (vertical < 0)
            {
                index = 1;
            }

            //arrow position
            arrowObject.transform.position = new Vector2(arrowObject.transform.position.x, texts[index].transform.position.y);

            //end level
            if (dwn)
            {
                // Cleared before loading so later frames skip this block and NextLevel runs once
                // per press.
                gameOverActive = false;
                NextLevel();
            }
        }
    }

    public void SetGameOver()
    {
        FadeManager.instance.SetBlackScreen();
        gameOverNode.SetActive(true);

        // Started by name, so the method name must stay QuickRestart.
        StartCoroutine("QuickRestart");
    }
    IEnumerator QuickRestart()
    {
        yield return null;
        NextLevel();
    }
    void NextLevel()
    {
        if(index == 0)
        {
            // With assist respawn off, the checkpoint area is preferred, falling back to the
            // current scene when cp_area is empty. With it on, the game always goes to assistArea.
            if (SystemSaveSettings.instance.assistModeRespawn == 0)
            {
                if(SaveManager.instance.cp_area != string.Empty)
                {
                    SceneManager.LoadScene(SaveManager.instance.cp_area);
                }
                else
                {
                    SceneManager.LoadScene(sceneName);
                }
            }
            else
            {
                SceneManager.LoadScene(SaveManager.instance.assistArea);
            }
        }

        if(index == 1)
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
}
