/*
 * Appends a completed/total feats count to a Text label. Update polls
 * FeatsScript.instance.inActiveFeats, and each change recounts the unlocked top, mid and bottom
 * achievements across all pages.
 */
using UnityEngine;
using UnityEngine.UI;
public class FeatsCompleted : MonoBehaviour
{
    private Text text;
    /// <summary>
    /// Starts false, so the first refresh comes when inActiveFeats first becomes true; switching
    /// back to false triggers another.
    /// </summary>
    private bool featsActive = false;

    private void Start()
    {
        text = GetComponent<Text>();
    }
    private void Update()
    {
        if (featsActive != FeatsScript.instance.inActiveFeats)
        {
            featsActive = FeatsScript.instance.inActiveFeats;
            UpdateCompletedText();
        }
        

    }
    private void UpdateCompletedText()
    {
        int numCompleted = GetCompletedFeatsCount();
        SetCompletedFeatsCount(numCompleted);
    }

    private int GetCompletedFeatsCount()
    {
        FeatsScript feats = FeatsScript.instance;
        int completedCount = 0;
        foreach (FeatsPages page in feats.pages)
        {
            if (feats.CheckUnlockState(page.topAchievement))
                completedCount++;
            if (feats.CheckUnlockState(page.midAchievement))
                completedCount++;
            if (feats.CheckUnlockState(page.botAchievement))
                completedCount++;
        }
        return completedCount;
    }
    private void SetCompletedFeatsCount(int featsCount)
    {
        FeatsScript feats = FeatsScript.instance;
        // One less than the number of AchievementType names; with 13 names the total is 12.
        int totalFeats = System.Enum.GetNames(typeof(FeatsPages.AchievementType)).Length - 1;
        string originalText = text.text;
        string lastNum = totalFeats.ToString();
        // Appends only when the label's last character differs from the total's last digit. With a
        // total of 12, "Feats" becomes "Feats 5/12", which ends in '2', so later calls leave the
        // text unchanged.
        if (!originalText[originalText.Length -1].Equals( lastNum[lastNum.Length-1])) { 
        text.text += " " + featsCount + "/" + totalFeats;
        }
    }
}
