/*
 * Plain data for one page of the feats screen, which Unity can edit and save because the class is
 * marked serializable. Each page holds three slots (top, mid and bot). Every slot has a name key
 * and a description key for the translation lookup, a sprite for each of the unlocked and locked
 * states, the achievement that decides its state, and a flag that hides its text while it is
 * locked.
 */
using UnityEngine;

[System.Serializable]
public class FeatsPages {
    public string pageName;

    [Header("Top")]
    public string topFeatNameId;
    public string topFeatDescriptionId;
    public Sprite topFeatUnlockedSprite;
    public Sprite topFeatLockedSprite;
    public AchievementType topAchievement;
    public bool topHidden;

    [Header("Mid")]
    public string midFeatNameId;
    public string midFeatDescriptionId;
    public Sprite midFeatUnlockedSprite;
    public Sprite midFeatLockedSprite;
    public AchievementType midAchievement;
    public bool midHidden;

    [Header("Bot")]
    public string botFeatNameId;
    public string botFeatDescriptionId;
    public Sprite botFeatUnlockedSprite;
    public Sprite botFeatLockedSprite;
    public AchievementType botAchievement;
    public bool botHidden;

    /// <summary>
    /// Unity stores enum fields by their number, not their name, so inserting or reordering values
    /// here changes which achievement pages already set up in the inspector point to.
    /// </summary>
    public enum AchievementType {
        none,
        killedChainKnight,
        killedSerpent,
        killedStoneFace,
        killedTentacle,
        hundredPercentageAllAreas,
        allOrbsUpgrade,
        finishedPacifist,
        finishedGame,
        knightEvent,
        tenOrbsPetalsTears,
        dieInValleyWater,
        reuniteFatherWithSon,
        bridgeSneak,
        finishChapterThree,
        bossAttackAbility,
        notBeingHitBoss,
        dropBlockOnEnemy,
        catacombsAllLit,
        transformAllWarps,
        noMagicUpgrade,
        fullAttackAbility,
        defeatAllGuardians,
        finishChapterOne,
        finishChapterTwo,
        ghostFallThreeTimes
    }
}
