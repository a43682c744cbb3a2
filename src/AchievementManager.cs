using UnityEngine;

/// <summary>
/// Keeps each achievement's value through PlayerInfo (index = ACHIEVEMENTS value) and reports an
/// achievement to Social once, when its value first reaches its threshold.
/// </summary>
public class AchievementManager
{
    public enum ACHIEVEMENTS
    {
        GOOD_START,
        OFFICIAL_KINGDOM_SUPPLIER,
        EQUIPMENT_EXCEPTIONAL,
        NETHERMAN,
        ENCHANTED,
        ENTER_THE_LEGEND,
        JEWELER,
        OH_MY_GOD,
        LAST_ACTION_HERO,
        ETERNAL_GRATITUDE,
        MISSION_ACCOMPLISHED,
        HELPFULL,
        MILLIONAIRE,
        WINTER_IS_COMING,
        UNSTOPPABLE_BLACKSMITH,
        READY_FOR_COMMAND,
        DELUXE_COLLECTION,
    }

    // Seuils, dans l'ordre de ACHIEVEMENTS
    private static readonly int[] THRESHOLDS = {
        10,                                     // GOOD_START : armes forgées
        1000,                                   // OFFICIAL_KINGDOM_SUPPLIER : armes forgées
        1000,                                   // EQUIPMENT_EXCEPTIONAL : prix d'une arme
        Constants.MINERAL_NATURE_MAX,           // NETHERMAN : nature d'une arme
        1,                                      // ENCHANTED : magie d'une arme
        1,                                      // ENTER_THE_LEGEND : armes légendaires
        100,                                    // JEWELER : gemmes créées
        1,                                      // OH_MY_GOD
        1,                                      // LAST_ACTION_HERO
        Constants.SATISFACTION_MAX,             // ETERNAL_GRATITUDE : satisfaction d'un héros
        Constants.ADVENTURER_QUEST_NUMBER,      // MISSION_ACCOMPLISHED : quête d'aventurier
        50,                                     // HELPFULL : quêtes réussies
        1000000,                                // MILLIONAIRE : score
        Constants.SEASON_ID_WINTER,             // WINTER_IS_COMING : saison
        Constants.FINAL_BOSS_SESSION_ID,        // UNSTOPPABLE_BLACKSMITH : jour
        Constants.MINERAL_NATURE_MAX * 10,      // READY_FOR_COMMAND : catalogue complet
        10000,                                  // DELUXE_COLLECTION : valeur des meilleures armes
    };

    private static readonly AchievementManager instance = new AchievementManager();

    public static AchievementManager Instance
    {
        get
        {
            return instance;
        }
    }

    private Achievements[] achievements;

    private AchievementManager()
    {
        achievements = new Achievements[Constants.ACHIEVEMENTS_NUMBER];
        for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
        {
            achievements[i] = new Achievements(i, "YOUR_ACHIEVEMENT_ID_" + (ACHIEVEMENTS)i, THRESHOLDS[i]);
        }
    }

    /// <summary>
    /// Keeps the highest value given.
    /// </summary>
    public void checkAndReplaceAchievement(ACHIEVEMENTS pAchievement, int pValue)
    {
        if (pValue > PlayerInfo.Instance.getAchievementValue((int)pAchievement))
        {
            setAndCheckAchievement(pAchievement, pValue);
        }
    }

    public void increaseAndCheckAchievement(ACHIEVEMENTS pAchievement, int pValue)
    {
        setAndCheckAchievement(pAchievement, PlayerInfo.Instance.getAchievementValue((int)pAchievement) + pValue);
    }

    private void setAndCheckAchievement(ACHIEVEMENTS pAchievement, int pValue)
    {
        Achievements lAchievement = achievements[(int)pAchievement];
        lAchievement.currentValue = PlayerInfo.Instance.getAchievementValue(lAchievement.getId());
        bool lWasAchieved = lAchievement.isAchieved();

        lAchievement.currentValue = pValue;
        PlayerInfo.Instance.setAchievementValue(lAchievement.getId(), pValue);

        if (!lWasAchieved && lAchievement.isAchieved())
        {
            Social.ReportProgress(lAchievement.googlePlayId, 100.0, (bool success) =>
            {

            });
        }
    }
}
