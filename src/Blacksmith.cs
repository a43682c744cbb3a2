/*
 * Holds the player's lasting progress as one shared object: experience and level, skill levels,
 * boosters, the best weapon per type, legendary weapons and recipe masks, per-NPC meeting and
 * satisfaction counts, quest and bet counters, and gold. The constructor parses the stored JSON
 * from PlayerInfo into these fields, or calls initSave for defaults when the parse gives null.
 * saveData writes the fields back under the same keys, so a new field needs a matching read and
 * write. Gameplay calls such as createWeapon, sellWeapon and addSatisfaction update counters and
 * pass the new values to AchievementManager and BetManager. Quest state lives in the QuestPanel of
 * the main camera's Game component and is loaded and saved through it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class Blacksmith
{
    // Ordre des compétences de l'académie (même tableau que Constants.SKILL_ID)
    public enum SKILL
    {
        BOUST = 0,
        STRENGTH,
        INTELLIGENCE,
        CRITICAL_STRIKE,
        NB_SKILL = Constants.SKILLS_NUMBER,
    }

    /// <summary>
    /// Built by the static initializer, which runs no later than the first access to Instance. The
    /// constructor reads the legendary weapon and hero databases, PlayerInfo and the main camera's
    /// Game component, so all of them must be ready by then.
    /// </summary>
    private static readonly Blacksmith instance = new Blacksmith();

    /// <summary>
    /// Total experience; addXp keeps it no higher than the last xpLevel threshold.
    /// </summary>
    private int xp;
    /// <summary>
    /// Experience thresholds taken from the xpData table keys in enumeration order. getLevelForXp,
    /// addXp and the min/max helpers read them as ascending, use the last entry as the experience
    /// cap and use their count as the top level.
    /// </summary>
    private List<int> xpLevel;

    private int mNbWeaponForged = 0;
    private int mMaxSessionReached = 0;
    /// <summary>
    /// Unspent skill gems; levelUp adds one for each level gained.
    /// </summary>
    private short skillGem = 0;

    private bool hasDoneTuto = false;
    private int mNbDaysFromBeginning = 1;
    private int mNbBetWon = 0;
    private int mNbCollectSell = 0;

    private bool boosterGem = false;
    private bool boosterMagic = false;
    private bool boosterMineral_1 = false;
    private bool boosterSellsUp = false;
    private bool boosterXpUp = false;
    private bool boosterWaitingUp = false;

    // Skills
    private short level = 1;
    /// <summary>
    /// Skill levels indexed by skill id, Constants.SKILLS_NUMBER long; hasAllSkills treats 3 as the
    /// top level of each.
    /// </summary>
    private short[] skills;

    // Best weapons
    private SimpleJSON.JSONNode[] bestWeaponsByType;
    /// <summary>
    /// For type indexes 0 to 9, bestWeaponsByType holds the JSON of the highest priced weapon
    /// forged, or an empty string when there is none, and maxNatureByType holds the highest nature
    /// forged.
    /// </summary>
    private short[] maxNatureByType;

    // Légendary 
    private bool[] legendaryWeapon;
    /// <summary>
    /// legendaryWeapon marks each legendary weapon already forged, and legendaryRecipeUnlock holds
    /// one bit mask of unlocked recipe parts per legendary weapon. Both are sized to the legendary
    /// weapon database.
    /// </summary>
    private short[] legendaryRecipeUnlock;

    // NPC
    private short nbNpc;
    /// <summary>
    /// Per-NPC arrays indexed by NPC id and sized to nbNpc: times met, clamped total satisfaction,
    /// change since the day started, and the total as it stood at day start.
    /// </summary>
    private short[] npcMeet;
    private short[] npcSatisfied;
    private short[] npcSatisfiedForCurrentDay;
    private short[] npcSatisfiedAtStart;
    private int mNbGoldEarnt = 0;
    private int mNbHeroBad = 0;
    private int mNbHeroHappy = 0;
    
    // Adventurer quest 
    private int adventurerQuestLevel = 1;
    private int nbGemCraft = 0;
    private int nbMineralCraft = 0;
    private int nbQuestsAchieved=0;
    private int nbQuestsAdventurerAchieved =0;


    // Contract
    public bool hasSeenShop=false;
    public bool hasSeenContract =false;
    private bool hasReceiveEarlyAdopter = false;
    private bool hasBoughtKorekChest = false;
    public bool hasSeenKorek = false;

    private int gold;


    /// <summary>
    /// Allocates every array before reading the save, so that both the load branch and initSave can
    /// fill them by index.
    /// </summary>
    private Blacksmith()
    {

        // An empty string marks a type with no best weapon; saveData, createWeapon and
        // getBestWeapon test for that text.
        bestWeaponsByType = new JSONNode[10];
        maxNatureByType = new short[10];
        for (int i = 0; i < 10; i++)
        {
            bestWeaponsByType[i] = string.Empty;
            maxNatureByType[i] = 0;
        }

        int size = LegendaryWeaponDataBase.Instance.legendaryWeaponsCarac.Count;
        // Sized to the hero count plus three. All four NPC arrays share this length, and the save
        // and day-reset loops use it too.
        this.nbNpc = (short)(HerosDataBase.Instance.getNbHeros() + 3);
        this.legendaryWeapon = new bool[size];
        this.legendaryRecipeUnlock = new short[size];
        this.npcMeet = new short[nbNpc];
        this.npcSatisfied = new short[nbNpc];
        this.npcSatisfiedForCurrentDay = new short[nbNpc];
        this.npcSatisfiedAtStart = new short[nbNpc];

        skills = new short[Constants.SKILLS_NUMBER];

        // A null parse result selects the defaults branch. Otherwise each key is read in turn, and
        // SimpleJSON gives 0 or false for an absent key, so a save that lacks a key loads that
        // field as zero.
        JSONNode smithData = SimpleJSON.JSON.Parse(PlayerInfo.Instance.getBlacksmithData());
        QuestPanel questPanel = Camera.main.GetComponent<Game>().questPanel;

        if(smithData != null){

            this.xp = smithData["xp"].AsInt;

            this.nbGoldEarnt = smithData["nbGoldEarnt"].AsInt;
            this.nbSaussages = smithData["nbSaussages"].AsInt;
            this.nbHeroHappy = smithData["nbHeroHappy"].AsInt;
            this.nbWeaponForged = smithData["nbWeaponForged"].AsInt;
            this.nbMineralCraft = smithData["nbMineralCraft"].AsInt;
            // Goes through the setter, which only raises the value, so from the starting 0 any
            // stored value is kept.
            this.maxSessionReached = smithData["maxSessionReached"].AsInt;
            this.nbGemCraft = smithData["nbGemCraft"].AsInt;
            this.setSkillGemNumber((short)(smithData["skillGem"].AsInt));
            this.HasDoneTuto = smithData["tuto"].AsBool;
            this.mNbDaysFromBeginning = smithData["nbDayBegin"].AsInt;
            this.adventurerQuestLevel = smithData["advQuestLvl"].AsInt;
            this.nbQuestsAchieved = smithData["nbQuest"].AsInt;
            this.nbQuestsAdventurerAchieved = smithData["nbAdvQuest"].AsInt;
            this.mNbCollectSell = smithData["mNbCollect"].AsInt;
            this.mNbBetWon = smithData["mNbBetWon"].AsInt;
            this.gold = smithData["gold"].AsInt;

            this.boosterGem= smithData["bGem"].AsBool;
			this.boosterMagic= smithData["bMagic"].AsBool; 
			this.boosterMineral_1 = smithData["bMineral_1"].AsBool;
			this.boosterSellsUp = smithData["bSellsUp"].AsBool;
			this.boosterXpUp = smithData["bXpUp"].AsBool;
			this.boosterWaitingUp = smithData["bWaitingUp"].AsBool;


            hasSeenContract = smithData["bContract"].AsBool;
            hasSeenShop = smithData["bShop"].AsBool;
            hasSeenKorek = smithData["korek"].AsBool;
            hasReceiveEarlyAdopter = smithData["eAdopter"].AsBool;
            hasBoughtKorekChest = smithData["korekChest"].AsBool;
            // The bet is restored only on this load branch; the defaults branch leaves BetManager
            // as it is.
            BetManager.Instance.initBet((short)smithData["betType"].AsInt, smithData["betValue"].AsInt , (short)smithData["betValid"].AsInt);

			for (int i=0; i<10; i++) {               
                // When the stored best weapon is missing, the slot keeps the empty string set
                // above.
                var smithDataBestWeapon = smithData["bestWeapons"][i];
                if(smithDataBestWeapon != null) 
                {
                    this.bestWeaponsByType[i] =smithDataBestWeapon;
                }
                this.maxNatureByType[i] = (short)smithData["maxNatWeapons"][i].AsInt;
			}
			// Reads as many legendary and NPC entries as the current databases define. Stored
			// entries beyond that count are ignored, and missing ones read as 0.
			for(short i=0; i<size;i++){
				this.legendaryWeapon[i] = smithData["legendary"][i].AsBool;
				this.legendaryRecipeUnlock[i] = (short)smithData["legendaryRecip"][i].AsInt;
			}
			for(short i=0;i<nbNpc ;i++){
				this.npcMeet[i] = (short)smithData["npcMeet"][i].AsInt;
				this.npcSatisfied[i]  = (short)smithData["npcSatisfied"][i].AsInt;
				this.npcSatisfiedForCurrentDay[i]  = (short)smithData["npcSatisfiedForCurrentDay"][i].AsInt;
				this.npcSatisfiedAtStart[i]  = (short)smithData["npcSatisfiedAtStart"][i].AsInt;
			}
            for (int i = 0; i < Constants.SKILLS_NUMBER; i++)
            {
                var smithDataSkill = smithData["skill"][i];
                // Entries that are absent or print as empty keep their zero level.
                if (smithDataSkill != null && smithDataSkill.ToString() != string.Empty)
                {
                    this.skills[i] = (short)smithDataSkill.AsInt;
                }
            }
            // Hands each quest slot to the QuestPanel by index. loadQuests repeats this later and
            // also restores tuesdayWeek, which the constructor does not read.
            for (short i = 0; i < questPanel.getNumberOfQuests(); i++)
            {
                questPanel.loadQuest(i, smithData["quest"][i]);
            }

        }else{
            // Default parameter
            this.initSave();
        }


        // The thresholds load after the save in both branches, and the level is derived from xp
        // here rather than stored. For example, with thresholds 0, 100 and 300, an xp of 150 gives
        // level 2.
        this.xpLevel = new List<int>();
        Dictionary<string, string[]> xpData = TextUtilsTQ.getDataFromTable("xpData");
        foreach(KeyValuePair<string,string[]> kvp in xpData){
            this.xpLevel.Add(int.Parse(kvp.Key));
        }

        this.level = this.getLevelForXp(this.xp);


    }

    public int nbGoldEarnt
    {
        get;
        set;
    }

    public int nbWeaponForged
    {
        get;
        set;
    }
    public int nbSaussages
    {
        get;
        set;
    }

    public int nbHeroHappy
    {
        get;
        set;
    }

    /// <summary>
    /// Keeps the highest session reached: setting 5 and then 3 leaves 5.
    /// </summary>
    public int maxSessionReached
    {
        get { return mMaxSessionReached; }
        set { if (value > mMaxSessionReached) mMaxSessionReached = value; }
    }

    /// <summary>
    /// Resets every saved counter, flag and array to its starting value, but leaves the xp
    /// thresholds, the bet and the booster flags alone. NPC satisfaction starts at
    /// Constants.SATISFACTION_DEFAULT for both the total and the day-start value.
    /// </summary>
    public void initSave()
    {

        int size = LegendaryWeaponDataBase.Instance.legendaryWeaponsCarac.Count;
        this.xp = 0; 

        this.nbGoldEarnt = 0;
        this.nbSaussages = 0;
        this.nbHeroHappy = 0;
        this.nbWeaponForged = 0;
        this.skillGem = 0;
        this.nbMineralCraft = 0;
        // Set on the backing field, since the max-only setter cannot lower a value above 1.
        this.mMaxSessionReached = 1;
        this.nbGemCraft = 0;
        this.mNbDaysFromBeginning = 1;
        this.hasDoneTuto = false;
        this.adventurerQuestLevel = 1;
        this.level = 1;
        this.nbQuestsAchieved = 0;
        this.nbQuestsAdventurerAchieved = 0;
        hasSeenContract = false;
        hasSeenKorek = false;
        hasReceiveEarlyAdopter = false;
        hasBoughtKorekChest = false;
        hasSeenShop = false;
        this.gold = 0;
        this.mNbCollectSell = 0;
        this.mNbBetWon = 0;
              

       
        for (int i = 0; i < Constants.SKILLS_NUMBER; i++)
        {
            this.skills[i] = 0;
        }
        for (int i = 0; i < 10; i++)
        {
            this.bestWeaponsByType[i] = string.Empty;
            this.maxNatureByType[i] = 0;
        }
        for(short i=0;i<size;i++)
        {
            this.legendaryWeapon[i] = false;
            this.legendaryRecipeUnlock[i] = 0;
        }
        for(short i=0;i<nbNpc ;i++)
        {
            this.npcMeet[i] = 0;
            this.npcSatisfied[i] = Constants.SATISFACTION_DEFAULT;
            this.npcSatisfiedForCurrentDay[i] = 0;
            this.npcSatisfiedAtStart[i] = Constants.SATISFACTION_DEFAULT;
        }
    }

    /// <summary>
    /// Every caller shares this one object; the private constructor means no other can be made.
    /// </summary>
    public static Blacksmith Instance
    {
        get{ return instance; }
    }

    private void loadData()
    {
    }

    /// <summary>
    /// Re-reads the stored blacksmith JSON only to refill the QuestPanel slots and the week
    /// counter. Every other field keeps its value in memory.
    /// </summary>
    public void loadQuests()
    {
        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(PlayerInfo.Instance.getBlacksmithData());
        QuestPanel questPanel = Camera.main.GetComponent<Game>().questPanel;
        if(data != null)
        {
            for (short i = 0; i < questPanel.getNumberOfQuests(); i++)
            {
                questPanel.loadQuest(i, data["quest"][i]);
            }
        }
        // This runs whether or not the data parsed; data that did not parse gives week 0, as a
        // missing key does.
        questPanel.setTuesdayWeek(data != null ? data["tuesdayWeek"].AsInt : 0);
    }

    /// <summary>
    /// Builds a new JSON object holding every key the constructor reads, plus tuesdayWeek, and
    /// passes its text to PlayerInfo. The key names here and in the constructor must stay
    /// identical, or a value saved under one name is lost on load.
    /// </summary>
    public void saveData()
    {
        SimpleJSON.JSONNode dataToSave = SimpleJSON.JSON.Parse("{}");
        dataToSave["xp"].AsInt = this.xp;

        dataToSave["nbGoldEarnt"].AsInt = this.nbGoldEarnt;
        dataToSave["nbSaussages"].AsInt = this.nbSaussages;
        dataToSave["nbHeroHappy"].AsInt = this.nbHeroHappy;
        dataToSave["nbWeaponForged"].AsInt = this.nbWeaponForged;
        dataToSave["skillGem"].AsInt = this.skillGem;
        dataToSave["nbMineralCraft"].AsInt = this.nbMineralCraft;
        dataToSave["nbGemCraft"].AsInt = this.nbGemCraft;
        dataToSave["tuto"].AsBool = this.hasDoneTuto;
        dataToSave["maxSessionReached"].AsInt = this.maxSessionReached;
        dataToSave["nbDayBegin"].AsInt = this.mNbDaysFromBeginning;
        dataToSave["mNbCollect"].AsInt = this.mNbCollectSell;
        dataToSave["mNbBetWon"].AsInt = this.mNbBetWon;

		dataToSave["bGem"].AsBool = this.boosterGem; 
		dataToSave["bMagic"].AsBool = this.boosterMagic; 
		dataToSave["bMineral_1"].AsBool = this.boosterMineral_1; 
		dataToSave["bSellsUp"].AsBool = this.boosterSellsUp; 
		dataToSave["bXpUp"].AsBool = this.boosterXpUp; 
		dataToSave["bWaitingUp"].AsBool = this.boosterWaitingUp; 

        dataToSave["advQuestLvl"].AsInt = this.adventurerQuestLevel;
        dataToSave["nbQuest"].AsInt = this.nbQuestsAchieved;
        dataToSave["nbAdvQuest"].AsInt = this.nbQuestsAdventurerAchieved;
        dataToSave["gold"].AsInt = this.gold;

        // The bet fields come from BetManager, so the current bet is saved with the blacksmith and
        // restored through initBet on load.
        dataToSave["betType"].AsInt = BetManager.Instance.BetType; 
        dataToSave["betValid"].AsInt = BetManager.Instance.BetState; 
        dataToSave["betValue"].AsInt = BetManager.Instance.BetValue; 
        dataToSave["bContract"].AsBool = hasSeenContract;
        dataToSave["korek"].AsBool = hasSeenKorek;
        dataToSave["bShop"].AsBool = hasSeenShop;
        dataToSave["eAdopter"].AsBool = hasReceiveEarlyAdopter;
        dataToSave["korekChest"].AsBool = hasBoughtKorekChest;

        // Writes every slot from 0 to 9, empty ones as an empty string, so array positions stay
        // aligned with weapon types on reload.
        for (int i=0; i<10; i++) {
            if(this.bestWeaponsByType[i] != null && bestWeaponsByType[i].ToString() != string.Empty)
            {
                dataToSave["bestWeapons"][i] = this.bestWeaponsByType[i];
            }else {
                dataToSave["bestWeapons"][i] = string.Empty;
            }
            dataToSave["maxNatWeapons"][i].AsInt = this.maxNatureByType[i];
        }

        for (int i = 0; i < Constants.SKILLS_NUMBER; i++)
        {
            dataToSave["skill"][i].AsInt = this.skills[i];
        }
		// Uses the same database count that sized the legendary arrays in the constructor.
		int size = LegendaryWeaponDataBase.Instance.legendaryWeaponsCarac.Count;
		for(short i=0; i<size;i++){
			dataToSave["legendary"][i].AsBool = this.legendaryWeapon[i];
			dataToSave["legendaryRecip"][i].AsInt = this.legendaryRecipeUnlock[i];
		}
		for(short i=0;i<nbNpc ;i++){
			dataToSave["npcMeet"][i].AsInt = this.npcMeet[i];
			dataToSave["npcSatisfied"][i].AsInt = this.npcSatisfied[i];
			dataToSave["npcSatisfiedForCurrentDay"][i].AsInt = this.npcSatisfiedForCurrentDay[i];
			dataToSave["npcSatisfiedAtStart"][i].AsInt = this.npcSatisfiedAtStart[i];
		}
        SimpleJSON.JSONNode dataQuestToSave;
        QuestPanel questPanel = Camera.main.GetComponent<Game>().questPanel;
        // A quest is written only when its JSON prints as non-empty.
        for (short i = 0; i < questPanel.getNumberOfQuests(); i++)
        {
            dataQuestToSave = questPanel.getJSONQuest(i);
            if(dataQuestToSave!=null && dataQuestToSave.ToString() != string.Empty)
            {
                dataToSave["quest"][i] = dataQuestToSave;
            }
        }
        dataToSave["tuesdayWeek"].AsInt = questPanel.getTuesdayWeek();
        
        PlayerInfo.Instance.setBlacksmithData(dataToSave.ToString());
    }


    
    /// <summary>
    /// Records a forged weapon. It counts it, tells the QuestPanel, updates the best weapon and the
    /// highest nature for its type, unlocks a legendary weapon on its first forging, refreshes
    /// achievements, and voids a gem-only or magic-only bet that the weapon breaks.
    /// </summary>
    public void createWeapon(Weapon pWeapon)
    {
        this.nbWeaponForged++;

        var questPanel = Game.Instance.questPanel;
        questPanel.createWeapon(pWeapon);

        SimpleJSON.JSONNode weapon = pWeapon.getJSONNode();
        int price = pWeapon.getPrice();
        // Stores the price inside the weapon's JSON, so later forgings of the same type can
        // compare against it.
        weapon["price"].AsInt = price;

        short weaponType = pWeapon.getType();
        var savedWeapon = bestWeaponsByType[weaponType];
        // An empty slot can print as empty text or as a quoted empty string. Both count as no best
        // weapon, and the new weapon is stored directly.
        if(savedWeapon != null && savedWeapon.ToString() != string.Empty && savedWeapon.ToString() != "\"\"")
        {
            // Replaces the stored weapon when the new price is equal or higher, so ties keep the
            // newer weapon, or when the stored id differs from this type index. For example, with
            // a stored price of 120, a new price of 120 replaces it and 119 does not.
            if((savedWeapon["price"] != null && (price >= savedWeapon["price"].AsInt)) || (savedWeapon["id"] != null && (savedWeapon["id"].AsInt != weaponType)))
            {
                bestWeaponsByType[weaponType] = weapon;
            }
        }
        else
        {
            bestWeaponsByType[weaponType] = weapon;
        }

        // Tracks the highest nature apart from price, so a cheap weapon with a higher nature still
        // raises it.
        maxNatureByType[weaponType] = (short)Mathf.Max(maxNatureByType[weaponType], pWeapon.getNature());

        // The legendary unlock, the full recipe and the ENTER_THE_LEGEND increment happen only on
        // the first forging of each legendary id.
        if(pWeapon.isLegendary())
        {
            bool already = this.legendaryWeapon[pWeapon.getLegendaryId()];
            if(!already)
            {
                this.legendaryWeapon[pWeapon.getLegendaryId()] = true;
                this.unlockAllRecip(pWeapon.getLegendaryId());
                AchievementManager.Instance.increaseAndCheckAchievement(AchievementManager.ACHIEVEMENTS.ENTER_THE_LEGEND, 1);
            }
        }
        // These achievement checks receive the running totals or the weapon's own values, not
        // increments.
        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.GOOD_START, nbWeaponForged);
        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.OFFICIAL_KINGDOM_SUPPLIER, nbWeaponForged);
        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.EQUIPMENT_EXCEPTIONAL, price);
        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.NETHERMAN, pWeapon.getNature());
        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.ENCHANTED, pWeapon.getMagic());

        // At most one bet type is checked per weapon. A weapon with gem 0 voids a gem-only bet,
        // and magic 0 voids a magic-only bet; other bet types are untouched.
        if(BetManager.Instance.isOfType(Constants.BET_TYPE_ID.ONLY_WEAPON_GEM))
        {
            if(pWeapon.getGem() == 0) BetManager.Instance.setBetValid(false);
        }
        else if(BetManager.Instance.isOfType(Constants.BET_TYPE_ID.ONLY_WEAPON_MAGIC))
        {
            if(pWeapon.getMagic() == 0) BetManager.Instance.setBetValid(false);
        }
        
    }

    /// <summary>
    /// Counts a crafted gem, passes it to the QuestPanel and checks JEWELER against the running
    /// total.
    /// </summary>
    public void createGem(Gem pGem)
    {
        this.nbGemCraft++;

        QuestPanel questPanel = Camera.main.GetComponent<Game>().questPanel;
        questPanel.createGem(pGem);

        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.JEWELER, nbGemCraft);
    }
    /// <summary>
    /// Counts a crafted mineral and passes it to the QuestPanel; no achievement is checked here.
    /// </summary>
    public void createMineral(Mineral pMineral)
    {
        this.nbMineralCraft++;

        QuestPanel questPanel = Camera.main.GetComponent<Game>().questPanel;
        questPanel.createMineral(pMineral);
    }

    /// <summary>
    /// Adds the sale price to the lifetime earnings counter only; the gold field is not changed
    /// here.
    /// </summary>
    public void sellWeapon(Weapon pWeapon, int pPrice, Npc pNpc)
    {
        this.nbGoldEarnt += pPrice;

        // OH_MY_GOD needs a sale without discount to the NPC whose id is Constants.BOSS_GOD.
        if(!pWeapon.isDiscount() && pNpc.getId() == Constants.BOSS_GOD)
        {
            AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.OH_MY_GOD, 1);
        }

        // LAST_ACTION_HERO is checked when the buyer's getNbTurn returns 1.
        if(pNpc.getNbTurn() == 1)
        {
            AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.LAST_ACTION_HERO, 1);
        }
    }


    /// <summary>
    /// Starts a new day for one NPC: the daily change goes back to 0, and the current total becomes
    /// the day-start value.
    /// </summary>
    public void initSatisfactionForTheDay(short pId)
    {
        this.npcSatisfiedForCurrentDay[pId] = 0;
        this.npcSatisfiedAtStart[pId] = this.npcSatisfied[pId];
    }
    /// <summary>
    /// The daily change keeps the raw sum, while the total is clamped to the range 0 to
    /// Constants.SATISFACTION_MAX. For example, a total of 2 plus -5 gives a daily change of -5 but
    /// a total of 0.
    /// </summary>
    public void addSatisfaction(short pId, short pSatisfaction)
    {
        this.npcSatisfiedForCurrentDay[pId] += pSatisfaction;
        this.npcSatisfied[pId] += pSatisfaction;
        if(npcSatisfied[pId] < 0)  this.npcSatisfied[pId] = 0;
        else if( npcSatisfied[pId] > Constants.SATISFACTION_MAX) this.npcSatisfied[pId] = Constants.SATISFACTION_MAX;

        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.ETERNAL_GRATITUDE, npcSatisfied[pId]);
    }
    /// <summary>
    /// Runs the per-NPC day start for every id from 0 to nbNpc - 1.
    /// </summary>
    public void reinitStatisfForNewDay()
    {
        for(short i=0; i< this.nbNpc ; i++){
            this.initSatisfactionForTheDay(i);
        }
    }
    /// <summary>
    /// Uses the NPC's id as the index, so ids must be below nbNpc.
    /// </summary>
    public void meetNpc(Npc pNpc)
    {
        npcMeet[pNpc.getId()]++;
    }


    public short getMaxWeaponNature(int pIndex)
    {
        return this.maxNatureByType[pIndex];
    }
    public SimpleJSON.JSONNode getBestJSONWeapon(int pIndex)
    {
        return bestWeaponsByType[pIndex];
    }
    /// <summary>
    /// Rebuilds a Weapon from the stored JSON, or returns null for an empty slot.
    /// </summary>
    public Weapon getBestWeapon(int pIndex)
    {
        if(bestWeaponsByType[pIndex] != null && bestWeaponsByType[pIndex].ToString() != string.Empty) 
        {
            return Weapon.createWeapon(bestWeaponsByType[pIndex]);
        }
        return null;
    }

    /// <summary>
    /// Lists the item ids of the boosters that are switched on, always in the same fixed order.
    /// </summary>
    public List<short> getActiveListOfBoosters()
    {
        List<short> booster = new List<short>();
        if(boosterGem) booster.Add((short)Constants.ITEM_ID.BOOSTER_GEM);
        if(boosterMagic) booster.Add((short)Constants.ITEM_ID.BOOSTER_MAGIC);
        if(boosterMineral_1) booster.Add((short)Constants.ITEM_ID.BOOSTER_MINERAL_LOADER_1);
        if(boosterSellsUp) booster.Add((short)Constants.ITEM_ID.BOOSTER_SELLS_UP);
        if(boosterXpUp) booster.Add((short)Constants.ITEM_ID.BOOSTER_XP_UP);
        if(boosterWaitingUp) booster.Add((short)Constants.ITEM_ID.BOOSTER_WAITING_TIME_UP);

        return booster;
    }
    /// <summary>
    /// Switches on the booster whose item id matches; an id that matches none is ignored. A booster
    /// stays on until reinitBoosters runs.
    /// </summary>
    public void useBooster(short pBoosterId)
    {
        switch(pBoosterId)
        {
            case (short)Constants.ITEM_ID.BOOSTER_GEM : boosterGem = true; break;
            case (short)Constants.ITEM_ID.BOOSTER_MAGIC :boosterMagic = true; break;
            case (short)Constants.ITEM_ID.BOOSTER_MINERAL_LOADER_1 : boosterMineral_1 = true; break;
            case (short)Constants.ITEM_ID.BOOSTER_SELLS_UP : boosterSellsUp = true; break;
            case (short)Constants.ITEM_ID.BOOSTER_XP_UP : boosterXpUp = true; break;
            case (short)Constants.ITEM_ID.BOOSTER_WAITING_TIME_UP : boosterWaitingUp = true; break;
        }
    }
    /// <summary>
    /// Turns every booster off and passes 1f to the Game component's reinitBooster.
    /// </summary>
    public void reinitBoosters()
    {
        boosterGem =false;
        boosterMagic =false;
        boosterMineral_1 =false;
        boosterSellsUp =false;
        boosterXpUp =false;
        boosterWaitingUp =false;
        Camera.main.GetComponent<Game>().reinitBooster(1f);
    }


    /// <summary>
    /// Returns the index of the first threshold above pXp, or the number of thresholds when none is
    /// above it. With thresholds 0, 100 and 300, an xp of 0 gives 1, 150 gives 2, and 300 or more
    /// gives 3.
    /// </summary>
    public short getLevelForXp(int pXp)
    {
        short i = 0;
        foreach(int pMin in this.xpLevel)
        {
            if(pMin > pXp) 
            {
                return i;
            }
            i++;
        }
        return (short)this.xpLevel.Count;
      
    }

    /// <summary>
    /// Adds experience but never goes past the last threshold: with a last threshold of 300, 250
    /// plus 80 stops at 300. The level does not change here, only through levelUp.
    /// </summary>
    public void addXp(int pXpToAdd)
    {
        int lastMax = this.xpLevel[this.xpLevel.Count-1] ;
        if(this.xp + pXpToAdd < lastMax)
        {
            this.xp += pXpToAdd;
        }
        else
        {
            this.xp = lastMax;
        }
    }

    /// <summary>
    /// Gives the lower edge of a level's experience band. That is xpLevel[pLevel-1], or 0 below
    /// level 1, or the last threshold from the top level up. With thresholds 0, 100 and 300, level
    /// 2 gives 100 and level 3 or more gives 300.
    /// </summary>
    public int getXpMinForLevel(short pLevel)
    {
        if(pLevel < 1) return 0;
        else if (pLevel >= this.xpLevel.Count)
        {
            return this.getXpMaxForLevel((short)(pLevel-1));
        }
        else
        {
            return this.xpLevel[pLevel-1];
        }
    }
    public int getXp()
    {
        return this.xp;
    }
    /// <summary>
    /// Gives the upper edge of a level's band, xpLevel[pLevel], clamped to the last threshold. With
    /// the same thresholds, level 1 gives 100 and level 2 or more gives 300.
    /// </summary>
    public int getXpMaxForLevel(short pLevel)
    {
        short size = (short) this.xpLevel.Count;
        if(pLevel < size)
        {
            return this.xpLevel[pLevel] ;
        }
        else
        { 
            return this.xpLevel[size-1] ;
        }
    }
    
    /// <summary>
    /// Waiting turns are 100 plus 50 per nature point, raised by half with the waiting-time
    /// booster. Nature 2 gives 200, or 300 with the booster.
    /// </summary>
    public short getNumberOfWaitingHeroTurn(short pNatureWeapon)
    {
        short value =(short) (pNatureWeapon * 50 + 100);
        if(this.isWaitingTimeUp())
        {
            value += (short) (value/2);
        }
        return value;
    }
    /// <summary>
    /// Starts at 60 turns and loses 10 for each ICE_ANVIL level, so level 3 gives 30.
    /// </summary>
    public short getNumberOfBurnTurn()
    {
        return (short)(60 - this.getSkillLevel((short)Constants.SKILL_ID.ICE_ANVIL) * 10);
    }
    /// <summary>
    /// Two lives, plus one for each FIDELITY_CARD level.
    /// </summary>
    public short getNumberOfLife()
    {
        return (short)(2 + this.getSkillLevel((short)Constants.SKILL_ID.FIDELITY_CARD));
    }
    /// <summary>
    /// Two inventory slots for each RACK level, so none at level 0.
    /// </summary>
    public short getNumberOfWeaponSlotInInventory()
    {
        return (short)(this.getSkillLevel((short)Constants.SKILL_ID.RACK) * 2);
    }
    public short getLevel()
    {
        return this.level;
    }

    /// <summary>
    /// Doubles the gain while the XP booster is on.
    /// </summary>
    public int getXpWithModificator(int pXp)
    {
        if(this.boosterXpUp)
        {
            return pXp*2;
        }
        else
        {
            return pXp;
        }
    }

    public int getNumberOfMagicSlots()
    {
        return this.getSkillLevel((short)Constants.SKILL_ID.MAGICIAN);
    }

    /// <summary>
    /// Gives a bonus of 5% of the amount per HAGGLE level, as a float; 100 gold at level 2 gives
    /// 10.
    /// </summary>
    private float getGoldSkillModificator(int pGold)
    {
        return pGold * this.getSkillLevel((short)Constants.SKILL_ID.HAGGLE) * 0.05f;
    }
    /// <summary>
    /// Adds the haggle bonus and, with the sells-up booster, half the amount again, then truncates.
    /// 100 gold at HAGGLE 2 gives 110, or 160 with the booster.
    /// </summary>
    public int getGoldWithModificator(int pGold)
    {
        if(this.boosterSellsUp)  return (int) (pGold*0.5f + pGold + this.getGoldSkillModificator(pGold));
        else  return (int) (pGold + this.getGoldSkillModificator(pGold));
    }
    /// <summary>
    /// Computes the same value as getGoldWithModificator.
    /// </summary>
    public int getSellPricedWithModificator(int pGold)
    {
        if(this.boosterSellsUp)  return (int) (pGold*0.5f + pGold + this.getGoldSkillModificator(pGold));
        else return (int) (pGold + this.getGoldSkillModificator(pGold));
    }
    /// <summary>
    /// Halves the price with the sells-up booster and truncates toward zero, so 75 becomes 37.
    /// Without the booster the price is unchanged.
    /// </summary>
    public int getBuyPricedWithModificator(int pGold)
    {
        if(this.boosterSellsUp)  return (int) (pGold - pGold*0.5f);
        else  return pGold;
    }
    public short getSkillLevel(short pSkillId)
    {
        return this.skills[pSkillId];
    }
    public void addSkillLevel(short pSkillId, short pLevelToAdd)
    {
        this.skills[pSkillId] += pLevelToAdd;
    }
    /// <summary>
    /// Returns true only when every skill is at exactly level 3.
    /// </summary>
    public bool hasAllSkills()
    {
        for(int i=0; i<Constants.SKILLS_NUMBER; i++)
        {
            if(skills[i] != 3)
            {
                return false;
            }
        }
        return true;
    }
    public void setSkillLevel(short pSkillId, short pValue)
    {
        this.skills[pSkillId] = pValue;
    }


    public bool isBoosterGem()
    {
        return this.boosterGem;
    }
    public bool isBoosterWaitingUp()
    {
        return this.boosterWaitingUp;
    }
    public bool isBoosterMagic()
    {
        return this.boosterMagic;
    }
    public bool isBoosterMineral()
    {
        return this.boosterMineral_1;
    }
    
    public bool isWaitingTimeUp()
    {
        return this.boosterWaitingUp;
    }

    /// <summary>
    /// Gives the nature of a mineral from the gun. It is 2 whenever the first mineral booster is
    /// on; otherwise a roll from 0 to 99 is matched against MINERAL_GUN thresholds, with 1 as the
    /// default.
    /// </summary>
    public short getMineralNatureForGun()
    {
        if(this.boosterMineral_1) return 2;

        short res = 1;
        int prob = Random.Range(0, 100);

        // At level 3 or more, rolls 0 to 5 give 2, 6 to 9 give 3 and 10 to 11 give 4, which is 6%,
        // 4% and 2%. At level 2 the chances are 4% for 2 and 2% for 3, and at level 1 they are 2%
        // for 2.
        if(getSkillLevel((short)Constants.SKILL_ID.MINERAL_GUN) > 2)
        {
            if(prob < 6) res = 2;
            else if(prob < 10) res = 3;
            else if(prob < 12) res = 4;
        }else if(getSkillLevel((short)Constants.SKILL_ID.MINERAL_GUN) > 1)
        {
            if(prob < 4) res = 2;
            else if(prob < 6) res = 3;
        }else if(getSkillLevel((short)Constants.SKILL_ID.MINERAL_GUN) > 0)
        {
            if(prob < 2) res = 2;
        }

        return res;
    }

    /// <summary>
    /// Raises the level by one and grants one skill gem, unless the level already equals the number
    /// of thresholds, the top level getLevelForXp can return.
    /// </summary>
    public void levelUp()
    {
        if(this.level < this.xpLevel.Count)
        {
            this.level ++;
            this.skillGem++;
        }
    }

    public short getSkillGemNumber()
    {
        return this.skillGem;
    }

    public void setSkillGemNumber(short pSkillGem)
    {
        this.skillGem = pSkillGem;
    }

    public bool HasDoneTuto
    {
        get {return this.hasDoneTuto;}
        set {this.hasDoneTuto = value; }
    }


    public void incrementNbBetWon()
    {
        this.mNbBetWon++;
    }
    public int getNbBetWon()
    {
        return this.mNbBetWon;
    }

    public void incrementCollectSell()
    {
        this.mNbCollectSell++;
    }
    public int getCollectSell()
    {
        return this.mNbCollectSell;
    }

    public void addOneDayFromBeginning()
    {
        this.mNbDaysFromBeginning++;
    }
    public int getDayFromBeginning()
    {
        return this.mNbDaysFromBeginning;
    }

    /// <summary>
    /// Picks the rank text by the level divided by 5, truncated, so level 12 selects entry 2.
    /// </summary>
    public string getRank()
    {
        return LanguageManager.Instance.getStringArray("blacksmith_rank[]",(int)(this.level/5f));
    }

    public bool hasUnlockThisLegendaryWeapon(short pIndex)
    {
        return this.legendaryWeapon[pIndex];
    }
    public int getLegendaryRecipe(short pIndex)
    {
        return this.legendaryRecipeUnlock[pIndex];
    }
    public bool[] getLegendaryRecipeBoolArray(short pIndex)
    {
        // The recipe is a 7-bit mask with one bit per part. After the reverse, the array starts at
        // bit 0 (part 0), as unlockRecipePart sets it. A mask of 127 means every part is unlocked.
        bool[] tabRes = TextUtilsTQ.getBoolArrayFromInt(this.legendaryRecipeUnlock[pIndex], Constants.LEGENDARY_RECIPE_SIZE);
        System.Array.Reverse(tabRes);
        return tabRes;
    }
    /// <summary>
    /// Adds bit pPartIndex to the weapon's recipe mask: part 3 adds 8, so a mask of 5 becomes 13.
    /// </summary>
    public void unlockRecipePart(short pIndex, short pPartIndex)
    {
        this.legendaryRecipeUnlock[pIndex] += (short)Mathf.Pow(2, pPartIndex);
    }
    /// <summary>
    /// Sets the mask to the full-recipe constant, the value the partial and available recipe lists
    /// compare against.
    /// </summary>
    public void unlockAllRecip(short pLegendaryWeaponIndex)
    {
        this.legendaryRecipeUnlock[pLegendaryWeaponIndex] = Constants.LEGENDARY_MAX_BINARY_SIZE;
    }

    public List<short> getListOfLegendaryWeaponUnlocked()
    {
        List<short> tabRes = new List<short>();
        int rSize = LegendaryWeaponDataBase.Instance.legendaryWeaponsCarac.Count;
        for(int i=0; i< rSize ; i++)
        {
            if(this.legendaryWeapon[i]) tabRes.Add((short)i);
        }
        return tabRes;
    }

    /// <summary>
    /// Lists weapons with some but not all recipe parts, meaning a mask above zero and below the
    /// full value.
    /// </summary>
    public List<short> getListOfLegendaryWeaponUnlockedPartialy()
    {
        List<short> tabRes = new List<short>();
        int rSize = LegendaryWeaponDataBase.Instance.legendaryWeaponsCarac.Count;
        for(short i=0; i< rSize ; i++)
        {
            if(this.legendaryRecipeUnlock[i] > 0 && this.legendaryRecipeUnlock[i] < Constants.LEGENDARY_MAX_BINARY_SIZE) tabRes.Add(i);
        }
        return tabRes;
    }

    /// <summary>
    /// Lists weapons whose recipe is not complete yet, including those with no part unlocked,
    /// scanning Constants.LEGENDARY_WEAPON_NUMBER entries.
    /// </summary>
    public List<short> getListOfLegendaryWeaponAvailableForRecipe()
    {
        List<short> tabRes = new List<short>();
        for(short i=0; i<Constants.LEGENDARY_WEAPON_NUMBER; i++)
        {
            if(this.legendaryRecipeUnlock[i] < Constants.LEGENDARY_MAX_BINARY_SIZE) tabRes.Add(i);
        }

        return tabRes;
    }

    public bool hasMeetThisNpc(short pIndex)
    {
        return this.npcMeet[pIndex] > 0;
    }

    /// <summary>
    /// Gives total satisfaction as a percentage of meetings, truncated: 3 satisfied over 4 meetings
    /// gives 75. An NPC never met gives 0, which also keeps the division from running with a zero
    /// divisor.
    /// </summary>
    public int getStatisfactionPercent(short pIndex)
    {
        if(this.hasMeetThisNpc(pIndex))
        {
            float res = (float) this.npcSatisfied[pIndex] / (float) this.npcMeet[pIndex];
            return (int) (res*100);
        }
        else return 0;
    }
    public int getNbNpcMeet(short pIndex)
    {
        return this.npcMeet[pIndex];
    }
    public int getNbNpcSatisfied(short pIndex)
    {
        return this.npcSatisfied[pIndex];
    }
    public int getNbNpcSatisfiedAtStartOfTheDay(short pIndex)
    {
        return this.npcSatisfiedAtStart[pIndex];
    }
    public int getStatisVariationForThisDay(short pIndex)
    {
        return this.npcSatisfiedForCurrentDay[pIndex];
    }


    public int getAdventurerQuestLevel()
    {
        return this.adventurerQuestLevel;
    }
    public void setAdventurerQuestLevel(int pValue)
    {
        this.adventurerQuestLevel = pValue;
    }
    /// <summary>
    /// Raises the adventurer quest level up to the number of adventurer quests in the database, and
    /// keeps nbQuestsAdventurerAchieved at the highest level seen. At the top level the level stays
    /// put, but MISSION_ACCOMPLISHED is still checked.
    /// </summary>
    public void incrementeAdventurerQuestLevel()
    {
        if(this.adventurerQuestLevel < AdventurerQuestsPatternDataBase.Instance.getNbAdventurerQuest())
        {
            this.adventurerQuestLevel ++;
        }
        if(this.adventurerQuestLevel > this.nbQuestsAdventurerAchieved)
        {
            this.nbQuestsAdventurerAchieved = this.adventurerQuestLevel;
        }

        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.MISSION_ACCOMPLISHED, this.adventurerQuestLevel);
    }

    /// <summary>
    /// Counts a finished quest and adds one to the HELPFULL achievement progress.
    /// </summary>
    public void incrementeNbQuestsAchieved()
    {
        this.nbQuestsAchieved ++;
        AchievementManager.Instance.increaseAndCheckAchievement(AchievementManager.ACHIEVEMENTS.HELPFULL, 1);
    }

    public void incrementeNbSaussages()
    {
        this.nbSaussages ++;
    }

    public int getNbMineralCraft()
    {
        return this.nbMineralCraft;
    }
    public int getNbGemCraft()
    {
        return this.nbGemCraft;
    }
    public int getNbQuestsAchieved()
    {
        return this.nbQuestsAchieved;
    }
    public int getNbQuestsAdventurerAchieved()
    {
        return this.nbQuestsAdventurerAchieved;
    }



    public int getGold()
    {
        return this.gold;
    }
    public void setGold(int pGold)
    {
        this.gold = pGold;
    }

    public bool HasReceiveEarlyAdopter
    {
        get { return this.hasReceiveEarlyAdopter;}
        set {this.hasReceiveEarlyAdopter = value; }
    }

    public bool HasBoughtKorekChest
    {
        get { return this.hasBoughtKorekChest;}
        set {this.hasBoughtKorekChest = value; }
    }
}
