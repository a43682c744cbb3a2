/*
 * Manages the quest slots; the one at index 2 holds a weekly quest renewed each Tuesday. Awake
 * loads saved quests once quests are unlocked, turns the panel to its back side and checks the
 * week. checkTuesday replaces the weekly quest when the week number changes and refreshes the
 * countdown. Crafting events fan out to every slot, and reclameQuest pays a finished quest and
 * schedules its replacement. init and close flip the panel in and out, while showQuest tracks
 * whether it is open.
 */
using System;
using System.Globalization;
using UnityEngine;
using SimpleJSON;
using System.Xml.Serialization;

public class QuestPanel : MonoBehaviour  {

    /// <summary>
    /// Index of the weekly slot in currentQuests; it is also passed as the quest category when that
    /// slot is refilled.
    /// </summary>
    public static short tuesdayQuestId = 2;
    private const short numberOfCurrentQuests = 3;
    public Quest[] currentQuests;
    public TuesdayTimeLeft nextTuesdayQuest;
    private Game game;
    private int tuesdayWeekNumber = 1;
    void Awake()
    {
        game = Camera.main.GetComponent<Game>();
        if(Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_QUEST)
        {
            Blacksmith.Instance.loadQuests();
            // A 0.01 s turn to y 180 puts the panel on its back side at once, until init turns it
            // back to 0.
            iTween.RotateTo(gameObject, iTween.Hash("y", 180, "time", 0.01f));
            checkTuesday();
        }
    }


    public void createNewQuests()
    {
        for (short i = 0; i < numberOfCurrentQuests; i++)
        {
            currentQuests[i].createNewQuest(i);
        }
    }

    public void checkTuesday()
    {
        CultureInfo cul = CultureInfo.CurrentCulture;
        // Weeks start on Monday, and a Monday is counted with the week before, so the number
        // changes on Tuesday. For example, Monday of week 10 gives 9 and Tuesday gives 10.
        int weekNumber = cul.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        if (DateTime.Today.DayOfWeek == DayOfWeek.Monday)
        {
            weekNumber = weekNumber - 1;
        }

        // Monday of week 1 wraps to 52, and week 53 folds into 1.
        if (weekNumber == 0)
        {
            weekNumber = 52;
        }
        else if(weekNumber == 53)
        {
            weekNumber = 1;
        }

        if (weekNumber != tuesdayWeekNumber)
        {
            setTuesdayWeek(weekNumber);
            // A delay of 0 refills the weekly slot at once, but only if the quest unlock level is
            // reached.
            currentQuests[tuesdayQuestId].createNewQuest(0, tuesdayQuestId);
            Game.Instance.village.btQuest.displayExclamationMark(true);
        }

        // On a Tuesday the next Tuesday is a week away. The countdown runs in seconds from now to
        // the following Tuesday at midnight.
        DateTime myDate = GetNextWeekday(DateTime.Today, DayOfWeek.Tuesday);
        TimeSpan timeLeftSpan = myDate - DateTime.Now;
		
        nextTuesdayQuest.setTimeLeft((int)timeLeftSpan.TotalSeconds);
    }

    public static DateTime GetNextWeekday(DateTime start, DayOfWeek day)
    {
        // From Friday to Tuesday: (2 - 5 + 7) % 7 = 4 days; a zero result becomes 7.
        int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;
        if (daysToAdd == 0)
        {
			daysToAdd = 7;
        }
		
        return start.AddDays(daysToAdd);
    }

    public void setTuesdayWeek(int pWeekNumber)
    {
        tuesdayWeekNumber = pWeekNumber;
    }

    public int getTuesdayWeek()
    {
        return tuesdayWeekNumber;
    }

    public short getNumberOfQuests()
    {
        return numberOfCurrentQuests;
    }

    public bool validQuests(XpGauge pXpGauge)
    {
        bool questFound = false;

        // The mark is cleared before the week is checked, so a new Tuesday quest keeps the mark
        // it sets; the valid quests set it again.
        game.village.btQuest.displayExclamationMark(false);
        checkTuesday();
        for (short i = 0; i < numberOfCurrentQuests; i++)
        {
            if (currentQuests[i].isValid())
            {
                game.village.btQuest.displayExclamationMark(true);
                questFound = true;
            }
        }
        return questFound;
    }

    public void reclameQuest(Quest pQuest, XpGauge pXpGauge, short pIndex)
    {
        if (pQuest.isValid())
        {
            // Kingdom quests add xp and gold with a popup; legend quests close the panel and show
            // a new legendary recipe instead.
            if(pQuest.getQuestType() == Constants.QUESTS_TYPE.KINGDOM)
            {
                pXpGauge.addValue(pQuest.getXp());
                game.displayPopupRewardGold(pQuest.getGold(), LanguageManager.Instance.getString("quest_completed"));
                game.addGold(pQuest.getGold(), Vector3.zero);
            }
            else if(pQuest.getQuestType() == Constants.QUESTS_TYPE.LEGEND)
            {
                close();
                game.displayNewLegendaryRecipe();
            }

            // The quest stays valid until its replacement arrives a second later, so its button is
            // hidden right away.
            pQuest.buttonReclame.GetComponent<SpriteRenderer> ().color = Color.gray;
            pQuest.buttonReclame.gameObject.SetActive(false);

            // Other slots get a new quest after one second; the weekly slot goes into the waiting
            // state until the next week.
            if (pIndex != tuesdayQuestId)
            {
                pQuest.createNewQuest(1, pIndex);
            }
            else
            {
                pQuest.createWaitTuesdayQuest(1);
            }

            Blacksmith.Instance.incrementeNbQuestsAchieved();
        }
    }

    public JSONNode getJSONQuest(short pIndex)
    {
        return currentQuests[pIndex].getJSONNode();
    }

    public void loadQuest(short pIndex, JSONNode pNode)
    {
        currentQuests[pIndex].load(pNode);
    }

    public bool isDisplayed = false;

    public void init()
    {
        showQuest(false);
        checkTuesday ();
        // The panel is marked hidden first. The onStart callback calls showQuest(true) when the
        // turn to the front begins after 0.2 s.
        iTween.RotateTo(gameObject, iTween.Hash("y", 0, "time", 0.3f, "delay", 0.2f, "easeType", "easeOutBack", "onStart", "showQuest", "onStartParams", true));
        iTween.MoveTo(gameObject, iTween.Hash("x", Camera.main.transform.position.x, "y", Camera.main.transform.position.y, "time", 0.5f));
        for (short i = 0; i < numberOfCurrentQuests; i++)
        {
            currentQuests[i].displayValid();
        }
    }

    private void showQuest(bool pValue)
    {
        isDisplayed = pValue;
        if(pValue)
        {
            GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        else
        {
            GetComponent<SpriteRenderer>().sortingOrder = 5;
        }

    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && isDisplayed)
        {
            close();
        }
    }

    public void close() 
    {
        game.closePopup();
        // showQuest(false) runs as the turn begins, and the panel drops to y -10 after 0.3 s.
        iTween.RotateTo(gameObject, iTween.Hash("y", 180, "time", 0.3f, "easeType", "easeOutBack", "onStart", "showQuest", "onStartParams", false));
        iTween.MoveTo(gameObject, iTween.Hash("y", -10.0f, "time", 0.5f, "delay", 0.3f));
    }

    public void createWeapon(Weapon pWeapon)
    {
        // Every slot gets the item, and each one checks it against its own mission.
        for(int i = 0; i < numberOfCurrentQuests; i++)
        {
            currentQuests[i].createWeapon(pWeapon);
        }
    }

    public void createGem(Gem pGem)
    {
        for(int i = 0; i < numberOfCurrentQuests; i++)
        {
            currentQuests[i].createGem(pGem);
        }
    }

    public void createMineral(Mineral pMineral)
    {
        for(int i = 0; i < numberOfCurrentQuests; i++)
        {
            currentQuests[i].createMineral(pMineral);
        }
    }
}
