/*
 * Turns a play time in seconds into zero-padded text, either hours:minutes or
 * hours:minutes:seconds, through a singleton that survives scene loads. Awake keeps the first
 * instance and destroys the game object of any later duplicate.
 */
using UnityEngine;

public class FormatTime : MonoBehaviour
{
    public static FormatTime instance;

    private void Awake()
    {
        //makes sure this game object remains across all scenes
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    //format game play time value
    public string FormatGameTime(float gameplayTime)
    {
        // Hours stay fractional until floored below, and minutes come from the seconds left within
        // the hour: 3725 seconds gives 1.03 hours and 2.08 minutes, so the result is 01:02.
        float gPHourF = gameplayTime / 3600;
        float gPMinF = (gameplayTime % 3600) / 60;

        if (gPMinF >= 60)
        {
            gPHourF += 1;
            gPMinF = 0;
        }

        gPHourF = Mathf.Floor(gPHourF);
        gPMinF = Mathf.Floor(gPMinF);

        string gPH;
        if (gPHourF < 10)
        {
            // F0 prints the floored value with no decimals, and a zero is put in front for 0 to 9;
            // 10 hours or more print in full, so 360000 seconds shows as 100:00.
            gPH = "0" + gPHourF.ToString("F0");

            if (gPH == "010")
            {
                gPH = "10";
            }
        }
        else
        {
            gPH = gPHourF.ToString("F0");
        }
        string gpM;
        if (gPMinF < 10)
        {
            gpM = "0" + gPMinF.ToString("F0");

            if (gpM == "010")
            {
                gpM = "10";
            }
        }
        else
        {
            gpM = gPMinF.ToString("F0");
        }
        string gameTime = gPH + ":" + gpM;

        return gameTime;
    }

    //format game play time value
    public string FormatGameTimeWithSeconds(float gameplayTime)
    {
        float gPHourF = gameplayTime / 3600;
        float gPMinF = (gameplayTime % 3600) / 60;
        // Seconds are what remains within the minute: 3725 gives 5, so this version returns
        // 01:02:05.
        float gPSecF = ((gameplayTime % 3600) % 60);

        if (gPSecF >= 60)
        {
            gPMinF += 1;
            gPSecF = 0;
        }
        if (gPMinF >= 60)
        {
            gPHourF += 1;
            gPMinF = 0;
        }

        gPHourF = Mathf.Floor(gPHourF);
        gPMinF = Mathf.Floor(gPMinF);
        gPSecF = Mathf.Floor(gPSecF);

        string gPH;
        if (gPHourF < 10)
        {
            gPH = "0" + gPHourF.ToString("F0");
            if (gPH == "010")
            {
                gPH = "10";
            }
        }
        else
        {
            gPH = gPHourF.ToString("F0");
        }
        string gpM;
        if (gPMinF < 10)
        {
            gpM = "0" + gPMinF.ToString("F0");
            if (gpM == "010")
            {
                gpM = "10";
            }
        }
        else
        {
            gpM = gPMinF.ToString("F0");
        }
        string gpS;
        if (gPSecF < 10)
        {
            gpS = "0" + gPSecF.ToString("F0");
            if (gpS == "010")
            {
                gpS = "10";
            }
        }
        else
        {
            gpS = gPSecF.ToString("F0");
        }

        // Fractional seconds are dropped by the floor, so 59.9 seconds shows as 00:00:59.
        string gameTime = gPH + ":" + gpM + ":" + gpS;

        return gameTime;
    }
}
