/*
 * Runs one quest slot: a mission type, progress toward a goal, gold and xp rewards, and a kingdom
 * or legend kind. createNewQuest draws a random database entry for the slot, scales its goal and
 * rewards, stores them through setValues and saves the game. setValues and updateTexts redraw the
 * card and enable the claim button once progress meets the goal. Crafting events arrive through
 * createWeapon, createGem and createMineral, which add one progress point when the item fits the
 * mission. load and getJSONNode move the six fields to and from JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.Xml.Serialization;

public class Quest : MonoBehaviour  {

    public TextMesh rewardXpLabel;
    public TextMesh rewardGoldLabel;
    public TextMesh title;
    public TextMesh currentValueLabel;
    public Button buttonReclame;
    public TextMesh reclameTxt;
    public SpriteRenderer checkSprite;

    public SpriteRenderer typeSpriteRenderer;
    public TextMesh typeTitleText;

    public Sprite[] questBg;
    public Sprite[] questIcon;

    public SpriteRenderer questRewardLegend;


    private short rewardXp;
    private short rewardGold;
    private short currentValue;
    private short goalValue;

    /// <summary>
    /// Holds the quest key from the database. It is the index into the localized quest_names[]
    /// array and the case selector in the create methods. A value of -1 marks a slot waiting for
    /// the next Tuesday quest.
    /// </summary>
    private short missionType;
    /// <summary>
    /// Cast to int to index questBg and questIcon, and saved as qType.
    /// </summary>
    private Constants.QUESTS_TYPE questType;	

    void Awake () {

    }
    
    void Update () {
    }
	
    public void createNewQuest(short pIndex)
    {
        List<Int16> keyQuestList = QuestsDataBase.Instance.getQuestByType(pIndex);
        // The slot index doubles as the quest category. With fewer than two keys for it, nothing
        // is created and nothing is saved.
        if(keyQuestList != null && keyQuestList.Count > 1)
        {
            keyQuestList.Shuffle();
            Int16 key = keyQuestList[0];
            string[] questProperties;
            // Range(0, 30) returns 0 to 29, so a slot other than the Tuesday one becomes a legend
            // quest one time in 30, with goal and rewards multiplied by 10.
            if (pIndex != QuestPanel.tuesdayQuestId && UnityEngine.Random.Range(0, 30) == 0)
            {
                short multiplicator = 10;
                QuestsDataBase.Instance.questsData.TryGetValue(key.ToString(), out questProperties);
                // Database fields 1, 2 and 3 become goal, gold and xp, matching the parameter
                // order of setValues. Each product is cast to short, so a value above 32767 wraps.
                setValues(key,0,(short)(System.Int32.Parse(questProperties[1])*multiplicator), (short)(System.Int32.Parse(questProperties[2])*multiplicator), (short)(System.Int32.Parse(questProperties[3])*multiplicator), Constants.QUESTS_TYPE.LEGEND);
            }
            else
            {
                // The integer Range excludes its upper bound. At level 25 the bounds are 3 and 6,
                // so the multiplier is 3, 4 or 5; the Tuesday slot always uses 10.
                int minMultiplicator = 1 + Blacksmith.Instance.getLevel() / 10;
                int maxMultiplicator = 4 + Blacksmith.Instance.getLevel() / 10;
                

                short multiplicator = (short)(pIndex == QuestPanel.tuesdayQuestId ? 10 : UnityEngine.Random.Range(minMultiplicator, maxMultiplicator));
                QuestsDataBase.Instance.questsData.TryGetValue(key.ToString(), out questProperties);
                setValues(key,0,(short)(System.Int32.Parse(questProperties[1])*multiplicator), (short)(System.Int32.Parse(questProperties[2])*multiplicator), (short)(System.Int32.Parse(questProperties[3])*multiplicator), Constants.QUESTS_TYPE.KINGDOM);
            }
            Game.Instance.saveGame();
        }
    }

    public void createNewQuest(float pDelay, short pIndex)
    {
        // Below the quest unlock level no coroutine starts, so the slot is left as it is.
        if(Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_QUEST)
        {
            StartCoroutine(waitAndCreateNewQuest(pDelay, pIndex));
        }
    }

    public void createWaitTuesdayQuest(float pDelay)
    {
        if(Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_QUEST)
        {
            StartCoroutine(waitAndWaitTuesdayQuest(pDelay));
        }
    }

    IEnumerator waitAndWaitTuesdayQuest(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        // Type -1 with zero goal and rewards puts the slot into the waiting state. That state
        // hides the rewards and claim button and never counts as valid.
        setValues(-1, 0,0,0,0, Constants.QUESTS_TYPE.KINGDOM);
        Game.Instance.saveGame(true);
    }

    IEnumerator waitAndCreateNewQuest(float pDelay, short pIndex)
    {
        yield return new WaitForSeconds(pDelay);
        // The card spins once before its contents change.
        iTween.PunchRotation(gameObject, iTween.Hash("y", 360f, "time", 1f, "easeType", "spring"));
        createNewQuest(pIndex);
    }

    public void displayValid()
    {
        // The claim button grows in from zero width each time the panel opens.
        iTween.ScaleFrom(buttonReclame.gameObject, iTween.Hash("x", 0f, "time", 0.5f, "easeType", "easeOutBack"));
    }

    public void setValues(short pType, short pCurrentValue, short pGoalValue, short pGold, short pXp, Constants.QUESTS_TYPE pTypeQuest)
    {
        missionType = pType;
        currentValue = pCurrentValue;
        goalValue = pGoalValue;
        questType = pTypeQuest;

        // Sprites change only when more than one background or icon is assigned.
        if (questBg != null && questBg.Length > 1)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = questBg[(int)pTypeQuest];
        }

        if(questIcon!=null && questIcon.Length > 1)
        {
            typeSpriteRenderer.sprite = questIcon[(int)pTypeQuest];
        }
        switch (pTypeQuest)
        {
            case Constants.QUESTS_TYPE.KINGDOM:
                rewardXp = pXp;
                rewardGold = pGold;
			
                if(questRewardLegend != null)
                {
                    questRewardLegend.gameObject.SetActive(false);
                }
                // The waiting state shows a wait message and hides the reward labels; the type
                // title is left as it was.
                if (pType != -1)
                {
                    string mission = LanguageManager.Instance.getStringArray("quest_names[]",missionType);
                    // Each @ in the localized name is replaced by the goal, so a goal of 30 shows
                    // as 30 in the title.
                    title.text = mission.Replace("@", goalValue.ToString ());
                    rewardXpLabel.text = "+"+rewardXp.ToString();
                    rewardGoldLabel.text = "+"+rewardGold.ToString();
                    rewardXpLabel.gameObject.SetActive(true);
                    rewardGoldLabel.gameObject.SetActive(true);
                    typeTitleText.text = LanguageManager.Instance.getString("kingdom_contract");
                }
                else
                {
                    title.text = LanguageManager.Instance.getString("wait_for_tuesday");
                    rewardXpLabel.gameObject.SetActive(false);
                    rewardGoldLabel.gameObject.SetActive(false);
                }
                break;

            case Constants.QUESTS_TYPE.LEGEND:
                string legendMission = LanguageManager.Instance.getStringArray("quest_names[]", missionType);
                title.text = legendMission.Replace("@", goalValue.ToString());
                // Legend quests leave rewardXp and rewardGold untouched and show the legend reward
                // sprite instead of numbers; QuestPanel pays no gold or xp for them.
                rewardXpLabel.gameObject.SetActive(false);
                rewardGoldLabel.gameObject.SetActive(false);
                typeTitleText.text = LanguageManager.Instance.getString("Lengendary_contract");

                if (questRewardLegend != null)
                {
                    questRewardLegend.gameObject.SetActive(true);
                }
                break;
        }
        updateTexts ();
    }

    private void updateTexts ()
    {
        // Progress is shown as current/goal, for example 2/30.
        currentValueLabel.text = currentValue.ToString () + "/" + goalValue.ToString ();
        // The claim button is hidden for a waiting slot and shown otherwise. It is white and
        // clickable when the quest is valid, and gray with its collider off when it is not.
        buttonReclame.gameObject.SetActive(missionType != -1);
        if (isValid ()) {
            buttonReclame.GetComponent<SpriteRenderer> ().color = Color.white;
            buttonReclame.GetComponent<BoxCollider2D> ().enabled = true;

            reclameTxt.gameObject.SetActive (true);
            checkSprite.gameObject.SetActive(true);
            currentValueLabel.gameObject.SetActive(false);
        }
        else {
            buttonReclame.GetComponent<SpriteRenderer> ().color = Color.gray;
            buttonReclame.GetComponent<BoxCollider2D> ().enabled = false;
            reclameTxt.gameObject.SetActive (false);
            checkSprite.gameObject.SetActive(false);
            currentValueLabel.gameObject.SetActive(true);
        }
    }

    private void updateCurrentValue(bool pMustUpdate)
    {
        // Adds one point only when the item matched, and never goes past the goal.
        if(pMustUpdate && currentValue < goalValue)
        {
            currentValue++;
            updateTexts();
        }
    }

    public Int16 getXp()
    {
        return rewardXp;
    }

    public Int16 getGold()
    {
        return rewardGold;
    }

    public bool isValid()
    {
        // A waiting slot has goal 0 and progress 0, so the -1 check keeps it from counting as
        // complete.
        return (currentValue >= goalValue && missionType != -1);
    }

    public void createWeapon(Weapon pWeapon)
    {
        // Types 0 to 9 need a weapon of that same type, 10 any weapon with a gem, 11 any with
        // magic, and 12 a legendary one. Types 21 to 24 need a nature of at least 3 to 6. Other
        // types ignore weapons.
        switch (missionType)
        {
            case 0:
                updateCurrentValue(pWeapon.getType() == 0);
                break;

            case 3:
                updateCurrentValue(pWeapon.getType() == 3);
                break;

            case 6:
                updateCurrentValue(pWeapon.getType() == 6);
                break;

            case 5:
                updateCurrentValue(pWeapon.getType() == 5);
                break;

            case 8:
                updateCurrentValue(pWeapon.getType() == 8);
                break;

            case 1:
                updateCurrentValue(pWeapon.getType() == 1);
                break;

            case 4:
                updateCurrentValue(pWeapon.getType() == 4);
                break;

            case 7:
                updateCurrentValue(pWeapon.getType() == 7);
                break;

            case 2:
                updateCurrentValue(pWeapon.getType() == 2);
                break;

            case 9:
                updateCurrentValue(pWeapon.getType() == 9);
                break;

            case 10:
                updateCurrentValue(pWeapon.getGem() > 0);
                break;

            case 11:
                updateCurrentValue(pWeapon.getMagic() > 0);
                break;

            case 12:
                updateCurrentValue(pWeapon.isLegendary());
                break;

            case 21:
                updateCurrentValue(pWeapon.getNature() >= 3);
                break;

            case 22:
                updateCurrentValue(pWeapon.getNature() >= 4);
                break;

            case 23:
                updateCurrentValue(pWeapon.getNature() >= 5);
                break;

            case 24:
                updateCurrentValue(pWeapon.getNature() >= 6);
                break;
        }
    }

    public void createGem(Gem pGem)
    {
        // Types 17 to 20 need a gem whose nature is exactly 3 to 6.
        switch(missionType)
        {
            case 17:
                updateCurrentValue(pGem.getNature() == 3);
                break;

            case 18:
                updateCurrentValue(pGem.getNature() == 4);
                break;

            case 19:
                updateCurrentValue(pGem.getNature() == 5);
                break;

            case 20:
                updateCurrentValue(pGem.getNature() == 6);
                break;
        }
    }

    public void createMineral(Mineral pMineral)
    {
        // Types 13 to 16 need a mineral whose nature is exactly 3 to 6.
        switch(missionType)
        {
            case 13:
                updateCurrentValue(pMineral.getNature() == 3);
                break;

            case 14:
                updateCurrentValue(pMineral.getNature() == 4);
                break;

            case 15:
                updateCurrentValue(pMineral.getNature() == 5);
                break;

            case 16:
                updateCurrentValue(pMineral.getNature() == 6);
                break;
        }
    }

    public void load(JSONNode pNode)
    {
        // A null node leaves the slot unchanged. Otherwise all six fields go through setValues, so
        // the card is redrawn as well.
        if (pNode != null)
        {
            setValues((short)pNode["type"].AsInt, (short)pNode["currentValue"].AsInt, (short)pNode["goalValue"].AsInt, (short)pNode["gold"].AsInt, (short)pNode["xp"].AsInt, (Constants.QUESTS_TYPE)pNode["qType"].AsInt);
        }
    }

    public JSONNode getJSONNode()
    {
        // Writes the same keys that load reads, starting from an empty object.
        JSONNode jsonQuest = JSON.Parse("{}");
        jsonQuest["type"].AsInt = missionType;
        jsonQuest["currentValue"].AsInt = currentValue;
        jsonQuest["goalValue"].AsInt = goalValue;
        jsonQuest["xp"].AsInt = rewardXp;
        jsonQuest["gold"].AsInt = rewardGold;
        jsonQuest["qType"].AsInt = (int)questType;
        return jsonQuest;
    }

    public Constants.QUESTS_TYPE getQuestType()
    {
        return questType;
    }
}
