/*
 * Runs one in-game day of customers: it decides who comes, holds them in three on-screen slots
 * plus a waiting queue, advances turns and nightfall, drives the tutorial step machine, and saves
 * or restores this state as JSON. startNewSession picks the day's NPCs, either through
 * createNpcForSession or from a forced id list, then resets the board and the season visuals.
 * updateNpcsPosition refills empty slots from the queue. Once no NPC is shown, it pauses the game
 * and schedules the recap. updateTurn spends turns, which can bring night through setDayAndNight
 * and send impatient NPCs away through leaveNpc. getSessionData and loadSession write and read the
 * slots, queue and counters so a day can resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class Session : MonoBehaviour
{
    /// <summary>
    /// Cap on the day's queue size, guard included; createNormalSession clamps its customer count
    /// against it.
    /// </summary>
    private const short NPC_MAX = 8;

    /// <summary>
    /// Number of sessions per season; the season, day-of-season and year arithmetic below all
    /// divide by it. For example, at 10, days 1 to 10 are season 1 and day 41 wraps back to season
    /// 1.
    /// </summary>
    public static short NB_SESSION_PER_SEASON = 10;

    private int id;

    /// <summary>
    /// Ids of NPCs not yet on screen. updateNpcsPosition takes them from the front whenever a slot
    /// frees up.
    /// </summary>
    private List<short> listOfWaitingNpcId;
    /// <summary>
    /// Departed NPC id mapped to its outcome: 1 for happy and 0 for not, or the weapon stat value
    /// for an adventurer. Dictionary keys mean each id is recorded at most once.
    /// </summary>
    private Dictionary<short, short> listOfFinishNpc;

    /// <summary>
    /// Three display slots, with index 0 at the front; bosses, the god and the tutorial hero are
    /// always placed in slot 0. Null means the slot is empty.
    /// </summary>
    private Npc[] NpcsDisplayed;
    private short dayId;

    public Npc[] npcPrefabs;

    public PopupTuto popupTutoPrefab;
    public PopupTuto currentPopupTuto;

    private int goldEarnt;
    private int weaponCraft;

    private int nbGuardFinishId;

    /// <summary>
    /// Percent chance, compared against a 0 to 99 roll, that a session from id 5 on becomes a boss
    /// or adventurer encounter. It grows by 25 after each normal session and resets to 0 when an
    /// encounter or the god session happens.
    /// </summary>
    private int encounterRisk = 0;

    private int nbTurn;

    private int nbDay;

    private bool weatherEffect;

    private short seasonId;

    /// <summary>
    /// Tutorial step machine: currentTutoState is the step the player is on, and nextTutoState is
    /// the step whose entry actions have not run yet. When they are equal, checkAndDisplayTuto runs
    /// the entry once and moves nextTutoState ahead.
    /// </summary>
    private short currentTutoState = 0;
    private short nextTutoState;

    /// <summary>
    /// Id of the boss shown this session, or -1 when there is none.
    /// </summary>
    private short bossId = -1;

    private Game game;

    private JSONNode lastWeaponSell = null;

    private short lastWeaponCaracAdventurer;
    private bool adventurerQuestDone = false;

    private void Start()
    {
        // Looked up again in init, so the initSession variants also work when called before Start
        // has run.
        game = Camera.main.GetComponent<Game>();
    }

    /// <summary>
    /// Allocates fresh slots, queue and results, which discards any NPC references held from a
    /// previous day. It must run before loadSession or createNpcForSession touch these collections.
    /// </summary>
    private void init()
    {
        NpcsDisplayed = new Npc[3];
        listOfWaitingNpcId = new List<short>();
        listOfFinishNpc = new Dictionary<short, short>();
        game = Camera.main.GetComponent<Game>();
    }

    /// <summary>
    /// Sets up a blank first session. The season comes from the Blacksmith's day count, not from
    /// the id.
    /// </summary>
    public void initSession()
    {
        init();
        id = 1;

        nbTurn = 0;
        nbDay = 0;
        weatherEffect = false;
        encounterRisk = 0;

        seasonId = getSeasonIdFromBlacksmith();
    }

    private short getSeasonIdFromBlacksmith()
    {
        // Day number to season 1 to 4 over 10 sessions per season. Day 1 gives (0/10)%4+1 = 1, day
        // 15 gives 14/10 = 1 and then 2, day 40 gives 39/10 = 3 and then 4, and day 41 gives 4%4+1
        // = 1 again.
        return (short)(((Blacksmith.Instance.getDayFromBeginning() - 1) / NB_SESSION_PER_SEASON % 4) + 1);
    }

    /// <summary>
    /// Restores only the counters, weather and risk from saved JSON, then reapplies night if nbTurn
    /// is already past the threshold. The NPC lists stay empty.
    /// </summary>
    public void initSession(string pSessionData)
    {
        init();

        JSONNode DataParser = JSON.Parse(pSessionData);

        id = DataParser["id"].AsInt;
        nbTurn = DataParser["nbTurn"].AsInt;
        nbDay = DataParser["nbDay"].AsInt;
        weatherEffect = DataParser["weather"].AsBool;

        seasonId = getSeasonIdFromBlacksmith();

        encounterRisk = DataParser["risk"].AsInt;
        setDayAndNight();
    }

    public void initSessionDebug(int pId)
    {
        init();

        id = pId;
        nbTurn = 0;
        nbDay = 0;
        encounterRisk = 0;
        // Gives a 50% chance of weather for debug sessions, against 25% in startNewSession.
        weatherEffect = UnityEngine.Random.Range(0, 2) == 0;
        seasonId = getSeasonIdFromBlacksmith();
        setDayAndNight();
    }

    /// <summary>
    /// Rebuilds the full state from the session JSON held by PlayerInfo. It appends to the existing
    /// lists and slot array without allocating them, so init, through an initSession call, must
    /// have run first.
    /// </summary>
    public void loadSession(string pSessionData)
    {
        JSONNode DataParser = JSON.Parse(PlayerInfo.Instance.getSessionData());

        id = DataParser["id"].AsInt;
        nbGuardFinishId = DataParser["nbGuardFinishId"].AsInt;
        nbTurn = DataParser["nbTurn"].AsInt;
        nbDay = DataParser["nbDay"].AsInt;
        goldEarnt = DataParser["goldEarnt"].AsInt;
        weaponCraft = DataParser["weaponCraft"].AsInt;
        weatherEffect = DataParser["weather"].AsBool;
        encounterRisk = DataParser["risk"].AsInt;

        int size = DataParser["listOfWaitingNpcId"].Count;

        for (int i = 0; i < size; i++)
        {
            listOfWaitingNpcId.Add((short)DataParser["listOfWaitingNpcId"][i].AsInt);
        }

        size = DataParser["listOfFinishNpc"].Count;
        for (int i = 0; i < size; i++)
        {
            listOfFinishNpc.Add((short)DataParser["listOfFinishNpc"][i]["id"].AsInt, (short)DataParser["listOfFinishNpc"][i]["isHappy"].AsInt);
        }

        size = DataParser["NpcsDisplayed"].Count;
        Npc tmpNpc;
        for (int i = 0; i < size; i++)
        {
            tmpNpc = null;
            short key = (short)DataParser["NpcsDisplayed"][i]["id"].AsInt;
            // Ids decide how each saved NPC is rebuilt: the adventurer gets only its wanted stat,
            // ids above 1 are heroes with their wanted weapon, remaining turns and bubble
            // quantity, and ids 0 and 1 are created plain. pIncrementStat is false, so reloading
            // never counts a second meeting.
            if (key == Constants.ADVENTURER_ID)
            {
                tmpNpc = createNpc(key, null, (short)DataParser["NpcsDisplayed"][i]["wStatAdv"].AsInt, false);
            }
            else if (key > 1)
            {
                tmpNpc = createNpc(key, new NpcWantedWeapon((short)DataParser["NpcsDisplayed"][i]["wId"].AsInt, (short)DataParser["NpcsDisplayed"][i]["wNat"].AsInt, (short)DataParser["NpcsDisplayed"][i]["wMagic"].AsInt, (short)DataParser["NpcsDisplayed"][i]["wGem"].AsInt), 0, false);
                tmpNpc.setNbTurn((short)DataParser["NpcsDisplayed"][i]["nbTurn"].AsInt);
                tmpNpc.getBubbleWeapon().setQte(DataParser["NpcsDisplayed"][i]["sQte"].AsInt);
            }
            else
            {
                tmpNpc = createNpc(key, false);
            }
            if (Constants.isABoss(key))
            {
                bossId = key;
            }
            // The saved "pos" puts each NPC back in the slot it occupied, so gaps between slots
            // survive a reload.
            NpcsDisplayed[DataParser["NpcsDisplayed"][i]["pos"].AsInt] = tmpNpc;
        }
        setDayAndNight();
        // Uses the season recomputed from the Blacksmith day rather than the seasonId field, which
        // this method does not set.
        game.getGameView().bgTop.setSeason(getSeasonIdFromBlacksmith(), weatherEffect);
    }

    public void displayBossMesssage()
    {
        iTween.ShakePosition(game.board.gameObject, iTween.Hash("x", 0.5f, "time", 1f));
        game.displayTextMessage(LanguageManager.Instance.getString("customer_exception"), 50);
    }

    public void startNewSession(short pSessionId)
    {
        startNewSession(pSessionId, null);
    }

    /// <summary>
    /// The Blacksmith day is advanced before the season is computed, so the season matches the new
    /// day. init runs only after that, wiping the previous day's NPC collections just before new
    /// ones are created.
    /// </summary>
    public void startNewSession(short pSessionId, short[] pNpcsIdForced)
    {
        Board lBoard = game.board;

        id = pSessionId;

        nbGuardFinishId = 0;

        nbTurn = 0;
        nbDay = 0;

        Blacksmith.Instance.reinitBoosters();

        Blacksmith.Instance.maxSessionReached = id;

        Blacksmith.Instance.addOneDayFromBeginning();
       
        Blacksmith.Instance.reinitStatisfForNewDay();

        Blacksmith.Instance.HasBoughtKorekChest = false;

        // Weather happens on a 1 in 4 roll.
        weatherEffect = UnityEngine.Random.Range(0, 4) == 0;
        seasonId = getSeasonIdFromBlacksmith();

        init();

        bossId = -1;

        if (pNpcsIdForced == null)
        {
            createNpcForSession(pSessionId);
        }
        else
        {
            // Forced ids fill slots 0, 1, 2 in array order, so the array may hold at most three
            // ids. Nothing is queued, so the day ends once these leave.
            for (int lNpcsIdForcedLenght = pNpcsIdForced.Length, lPos = 0; lPos < lNpcsIdForcedLenght; lPos++)
            {
                NpcsDisplayed[lPos] = createNpc(pNpcsIdForced[lPos], true);
                Blacksmith.Instance.meetNpc(NpcsDisplayed[lPos]);
            }
        }
        lBoard.reinitMagicSlot();
        lBoard.deburnAllSlots();
        lBoard.defreezeAllSlots();
        lBoard.destroyAllSausagesAndDrops();
        game.getInventory().initShop(getSeasonId());
        game.getGameView().bgTop.setDay(true, getSeasonId());
        game.village.setNpcAndBGColor(Color.white, Color.white);
        game.getGameView().bgTop.mustShowSunAndMoon(getSeasonId());
        setDayAndNight();
        // The crown is shown only for session ids past the final boss session.
        game.getGameView().displayCrownGod(pSessionId > Constants.FINAL_BOSS_SESSION_ID);
        game.getGameView().bgTop.setSeason(seasonId, weatherEffect);

        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.WINTER_IS_COMING, seasonId);
        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.UNSTOPPABLE_BLACKSMITH, pSessionId);
    }

    /// <summary>
    /// Chooses the day's opening in priority order: the tutorial hero while the tutorial is
    /// unfinished, the god on every FINAL_BOSS_SESSION_ID-th session, a random encounter from
    /// session 5 on when the roll beats encounterRisk, and otherwise a normal queue. For example,
    /// risk goes 0, 25, 50, 75, 100 over consecutive normal sessions, and at 100 the roll of 0 to
    /// 99 always triggers an encounter.
    /// </summary>
    private void createNpcForSession(short pSessionId)
    {
        int rand = UnityEngine.Random.Range(0, 100);
        if (!hasDoneTuto() && NpcsDisplayed[0] == null)
        {
            checkAndDisplayTuto();
            NpcsDisplayed[0] = createNpc(Constants.TUTO_HERO_ID, false);
        }
        else if (id % Constants.FINAL_BOSS_SESSION_ID == 0)
        {
            NpcsDisplayed[0] = createNpc(Constants.BOSS_GOD, true);
            bossId = Constants.BOSS_GOD;
            Blacksmith.Instance.meetNpc(NpcsDisplayed[0]);
            encounterRisk = 0;
        }
        else if (id >= 5 && rand < encounterRisk)
        {
            encounterRisk = 0;
            // 40% adventurer, 60% boss. The adventurer's wanted stat is 0, 1 or 2.
            if (UnityEngine.Random.Range(0, 100) < 40)
            {
                NpcsDisplayed[0] = createNpc(Constants.ADVENTURER_ID, null, (short)UnityEngine.Random.Range(0, 3), true);
                Blacksmith.Instance.meetNpc(NpcsDisplayed[0]);
            }
            else
            {
                List<short> bossIds = new List<short>();
                // A boss is eligible when hero column 2 is at most the session id. The god is
                // excluded because it has its own session slot.
                foreach (KeyValuePair<string, string[]> hero in HerosDataBase.Instance.herosCarac)
                {
                    if (int.Parse(hero.Value[2]) <= id)
                    {
                        int heroId = int.Parse(hero.Key);
                        if (Constants.isABoss(heroId) && heroId != Constants.BOSS_GOD)
                        {
                            bossIds.Add((short)heroId);
                        }
                    }
                }

                if (bossIds.Count > 0)
                {
                    ListExtension.Shuffle(bossIds);
                    bossId = bossIds[0];
                    NpcsDisplayed[0] = createNpc(bossId, true);
                    Blacksmith.Instance.meetNpc(NpcsDisplayed[0]);
                }
                else
                {
                    // With no eligible boss, it falls back to a normal day and still raises the
                    // risk.
                    createNormalSession(pSessionId);
                    if (id >= 5)
                    {
                        encounterRisk += 25;
                    }
                }
            }
        }
        else
        {
            createNormalSession(pSessionId);
            if (id >= 5)
            {
                encounterRisk += 25;
            }
        }
    }

    /// <summary>
    /// Builds a normal day: a random number of customers fitted to a weapon budget of 2 × session
    /// id, plus one guard with id 0 or 1. It shuffles the queue and moves up to three entries into
    /// the slots.
    /// </summary>
    private void createNormalSession(int pSessionId)
    {
        Npc npc;
        int minGuard = 1;
        // Unity's int Random.Range excludes its upper bound. At session 10 this is Range(2,
        // min(10, 7)), giving 2 to 6, so with the guard the total is 3 to 7 and the NPC_MAX cap
        // does not trigger.
        int maxWaitingNpc = UnityEngine.Random.Range(2, Mathf.Min(pSessionId, NPC_MAX - minGuard));
        var nbNpcWithGuard = minGuard + maxWaitingNpc;
        if (nbNpcWithGuard > NPC_MAX)
        {
            nbNpcWithGuard = NPC_MAX;
        }
        maxWaitingNpc = nbNpcWithGuard - 1;
        int weaponsLeft = 2 * id;

        List<short> npcIds = new List<short>();

        // A hero qualifies when column 2 is at most the session id and column 13 is "0" (any
        // season) or equals the current season. Bosses are left out.
        foreach (KeyValuePair<string, string[]> hero in HerosDataBase.Instance.herosCarac)
        {
            if (int.Parse(hero.Value[2]) <= id && (hero.Value[13] == "0" || int.Parse(hero.Value[13]) == getSeasonId()))
            {
                var heroId = int.Parse(hero.Key);
                if (!Constants.isABoss(heroId))
                    npcIds.Add((short)int.Parse(hero.Key));
            }
        }
        if (maxWaitingNpc > npcIds.Count)
        {
            maxWaitingNpc = npcIds.Count;
        }

        ListExtension.Shuffle(npcIds);
        short nCount = (short)npcIds.Count;

        int nbNpc = 0;
        // Greedy fill over the shuffled heroes, where column 7 is each hero's weapon cost. At id 4
        // the budget is 8: costs 3, 4 and 2 in that order take the 3 (5 left) and the 4 (1 left),
        // then skip the 2. The loop stops on an empty budget or once maxWaitingNpc heroes are
        // picked.
        for (int i = 0; i < nCount && nbNpc < maxWaitingNpc && weaponsLeft > 0; i++)
        {
            int weapons = int.Parse(HerosDataBase.Instance.getHerosDataValueFromIndex(npcIds[i], 7));
            if (weapons <= weaponsLeft)
            {
                weaponsLeft -= weapons;
                listOfWaitingNpcId.Add(npcIds[i]);
                nbNpc++;
            }
        }

        // The guard is added before the shuffle, so it can land in a slot or stay queued.
        listOfWaitingNpcId.Add((short)UnityEngine.Random.Range(0, 2));
        ListExtension.Shuffle(listOfWaitingNpcId);
        // Walks from slot 2 down so that removing entries by position does not shift the indexes
        // still to be visited. Whatever remains in the list becomes the waiting queue.
        for (int i = 2; i >= 0 && i < listOfWaitingNpcId.Count; i--)
        {
            npc = createNpc(listOfWaitingNpcId[i], true);
            Blacksmith.Instance.meetNpc(npc);
            NpcsDisplayed[i] = npc;
            listOfWaitingNpcId.Remove(listOfWaitingNpcId[i]);
        }
    }
    /// <summary>
    /// Serializes the state read back by loadSession. SimpleJSON builds the nested arrays and
    /// objects as the indexers are assigned. Finished NPCs become {id, isHappy} pairs, and each
    /// occupied slot records its own "pos". Empty slots are skipped.
    /// </summary>
    public string getSessionData()
    {
        JSONNode DataParser = JSON.Parse("{}");

        DataParser["id"].AsInt = id;
        DataParser["goldEarnt"].AsInt = goldEarnt;
        DataParser["weaponCraft"].AsInt = weaponCraft;
        DataParser["nbGuardFinishId"].AsInt = nbGuardFinishId;
        DataParser["nbDay"].AsInt = nbDay;
        DataParser["nbTurn"].AsInt = nbTurn;
        DataParser["nbDay"].AsInt = nbDay;
        DataParser["weather"].AsBool = weatherEffect;
        DataParser["risk"].AsInt = encounterRisk;

        int size = listOfWaitingNpcId.Count;
        for (int i = 0; i < size; i++)
        {
            DataParser["listOfWaitingNpcId"][i].AsInt = listOfWaitingNpcId[i];
        }
        size = listOfFinishNpc.Count;
        int j = 0;
        foreach (KeyValuePair<short, short> finish in listOfFinishNpc)
        {
            DataParser["listOfFinishNpc"][j]["id"].AsInt = finish.Key;
            DataParser["listOfFinishNpc"][j]["isHappy"].AsInt = finish.Value;
            j++;
        }

        size = NpcsDisplayed.Length;
        Npc npc;
        NpcWantedWeapon npcwanted;

        for (int i = 0; i < size; i++)
        {
            npc = NpcsDisplayed[i];
            if (npc != null)
            {
                DataParser["NpcsDisplayed"][i]["id"].AsInt = npc.getId();
                DataParser["NpcsDisplayed"][i]["pos"].AsInt = i;
                DataParser["NpcsDisplayed"][i]["nbTurn"].AsInt = npc.getNbTurn();
                // Weapon and adventurer fields are written only when present; loadSession reads
                // them according to the id instead.
                if (npc.getBubbleWeapon() != null)
                {
                    DataParser["NpcsDisplayed"][i]["sQte"].AsInt = npc.getBubbleWeapon().getQte();
                }
                npcwanted = npc.getFirstNpcWantedWeapon();
                if(npcwanted != null)
                {
                    DataParser["NpcsDisplayed"][i]["wId"].AsInt = npcwanted.id;
                    DataParser["NpcsDisplayed"][i]["wNat"].AsInt = npcwanted.nature;
                    DataParser["NpcsDisplayed"][i]["wGem"].AsInt = npcwanted.gem;
                    DataParser["NpcsDisplayed"][i]["wMagic"].AsInt = npcwanted.magic;
                }
                if (npc.isAdventurer)
                {
                    DataParser["NpcsDisplayed"][i]["wStatAdv"].AsInt = npc.GetComponent<Adventurer>().getWantedWeaponStat();
                }
            }
        }

        return DataParser.ToString();
    }

    /// <summary>
    /// Stores the JSON in PlayerInfo, the same place loadSession reads from.
    /// </summary>
    public void saveSession()
    {
        PlayerInfo.Instance.setSession(getSessionData());
    }

    public void setDayAndNight()
    {
        // Night falls after 200 turns, 300 in summer, and 100 in winter.
        int nbTurnBeforeNight = 200;

        if (getSeasonId() == Constants.SEASON_ID_SUMMER)
        {
            nbTurnBeforeNight = 300;
        }
        else if (getSeasonId() == Constants.SEASON_ID_WINTER)
        {
            nbTurnBeforeNight = 100;
        }

        // Night triggers only while it is still day, so this block runs at most once per day.
        // setDay(false) makes later calls skip it. The camera background is refreshed on every
        // call.
        if (nbTurn > nbTurnBeforeNight && game.getGameView() != null && game.getGameView().bgTop.getIsDay())
        {
            // Seasons 1 to 4 index these colour arrays at 0 to 3.
            var nighAmbientColor = game.getGameView().bgTop.colorHeroNight[getSeasonId() - 1];
            game.getGameView().bgTop.setDay(false, getSeasonId());
            for (int i = 0; i < 3; i++)
            {
                Npc tmpNpc = NpcsDisplayed[i];
                if (tmpNpc != null)
                {
                    if (tmpNpc.isHero && !tmpNpc.isBoss)
                    {
                        //Night effect : simple recycled sprites as sad face
                        tmpNpc.playAnim("bad");
                    }
                    //Gestion de la couleur
                    tmpNpc.colorAllSprites(nighAmbientColor);
                }
            }

            //Gestion des attentes
            game.bubbleManager.nightFall();

            //Gestion du background
            game.village.setNpcAndBGColor(game.getGameView().bgTop.colorBGNight[getSeasonId() - 1], nighAmbientColor);

        }
        updateColorBackgroundDirect();
    }

    /// <summary>
    /// Spends turns, checks for night, then lets each slot's NPC count down its patience. When
    /// decrementTurn reports true, the player loses a life and the NPC leaves unhappy.
    /// </summary>
    public void updateTurn(int pTurnToAdd)
    {
        nbTurn += pTurnToAdd;
        setDayAndNight();

        //Gestion de la patience
        Npc npc;

        for (int i = 0; i < 3; i++)
        {
            npc = NpcsDisplayed[i];
            if (npc != null && npc.decrementTurn())
            {
                //Perte d'une vie
                game.decrementLife();
                leaveNpc(npc, i, false);
                npc.addSatisfaction(Constants.SATISFACTION_BAD);
            }
        }

        if (!hasDoneTuto())
        {
            // Invoke looks the method up by name, so renaming checkAndDisplayTuto silently breaks
            // this delayed tutorial check.
            Invoke("checkAndDisplayTuto", 0.3f);
        }
        game.board.reinitAllSlotsCollider();
    }

    public bool isAdventurerSession()
    {
        Npc npc;

        for (int i = 0; i < 3; i++)
        {
            npc = NpcsDisplayed[i];
            if (npc != null && npc.isAdventurer)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the slot holding that exact NPC instance, or -1 if it is queued, gone or null.
    /// </summary>
    public int getNpcPositionInQueue(Npc pNpc)
    {
        for (int i = 0; i < 3; i++)
        {
            if (pNpc == NpcsDisplayed[i])
            {
                return i;
            }
        }
        return -1;
    }

    public void updateColorBackgroundDirect()
    {
        // seasonId stays 0 until an init path computes it, and that case is skipped so the index
        // seasonId-1 cannot be -1.
        if (seasonId > 0 && game.getGameView() != null)
        {
            if (game.getGameView().bgTop.getIsDay())
            {
                Camera.main.backgroundColor = game.getGameView().bgTop.colorSeasons[seasonId - 1];
            }
            else
            {
                Camera.main.backgroundColor = game.getGameView().bgTop.colorSeasonsNight[seasonId - 1];
            }
        }
    }

    public bool hasDoneTuto()
    {
        return Blacksmith.Instance.HasDoneTuto;
    }

    public int getCurrentTutoState()
    {
        return currentTutoState;
    }

    /// <summary>
    /// Setting both fields equal makes the next checkAndDisplayTuto run the entry actions of this
    /// step.
    /// </summary>
    public void setCurrentTutoState(short pValue)
    {
        currentTutoState = pValue;
        nextTutoState = pValue;
    }

    /// <summary>
    /// Moving to the next step makes currentTutoState equal nextTutoState again, so the check below
    /// runs that step's entry branch.
    /// </summary>
    public bool updateAndCheckTuto()
    {
        currentTutoState++;
        return checkAndDisplayTuto();
    }

    private IEnumerator displayMineralFusionTuto()
    {
        yield return new WaitForSeconds(1);
        var popup = game.displayPopupTutoEvent(LanguageManager.Instance.getString("merge_3_minerals"), string.Empty);
        popup.displayMineralFusionAnim();
    }

    private IEnumerator displayMoltNiv2Tuto()
    {
        yield return new WaitForSeconds(1);
        var popup = game.displayPopupTutoEvent(LanguageManager.Instance.getString("create_mold_iron"), string.Empty);
        popup.displayCreateMoltNiv2Anim();
    }

    /// <summary>
    /// Drives the tutorial. The first branch runs a step's entry actions once (enabling board
    /// slots, spawning NPCs or showing popups) and then advances nextTutoState. The else branch
    /// inspects the board for the step's goal, calling updateAndCheckTuto on success and game.undo
    /// on some board states the step does not accept. It returns true only when an entry ran.
    /// </summary>
    public bool checkAndDisplayTuto()
    {
        if (currentTutoState == nextTutoState && game != null && game.board != null)
        {
            TutorialManager.activeSlotsBoardForState(currentTutoState, ref game.board);
            if (NpcsDisplayed[0] != null && currentPopupTuto != null)
            {
                NpcsDisplayed[0].playAnim("good");
                currentPopupTuto.init(currentTutoState);
            }
            if (currentTutoState == 1)
            {
                game.board.mineralGun.init();
            }
            else if (currentTutoState == 3)
            {
                // Molds are set up with levels 0, 1, 0 for the mold-placing step.
                var lvl = new int[] { 0, 1, 0 };
                game.board.slotMolds.init(lvl);

                var popup = game.displayPopupTutoEvent(LanguageManager.Instance.getString("tuto_place_mold"), string.Empty);
                popup.displayCreateMoltAnim();
            }
            else if (currentTutoState == 10)
            {
                NpcsDisplayed[2] = createNpc(0, true);
                updateNpcsPosition();
                var popup = game.displayPopupTutoEvent(LanguageManager.Instance.getString("sell_a_weapon"), string.Empty);
                popup.displaySellWeaponAnim();
            }
            else if (currentTutoState == 11)
            {
                NpcsDisplayed[2] = createNpc(1, true);
            }
            else if (currentTutoState == 13 || currentTutoState == 16)
            {
                leaveNpcDisplayed();
                Destroy(currentPopupTuto.gameObject);
                game.displayRecap(0f);
            }
            else if (currentTutoState == 17)
            {
                StartCoroutine(displayMineralFusionTuto());
            }
            else if(currentTutoState == 18)
            {
                StartCoroutine(displayMoltNiv2Tuto());
            }
            else if (currentTutoState == 21)
            {
                // Final step: marks the tutorial done, clears the tutorial NPCs and popup, and
                // starts real session 1 with NPCs 0, 2 and 1 forced into slots 0 to 2.
                Blacksmith.Instance.HasDoneTuto = true;
                leaveNpcDisplayed();
                Destroy(currentPopupTuto.gameObject);
                var arrayNpcsId = new short[] { 0, 2, 1 };
                startNewSession(1, arrayNpcsId);
                updateNpcsPosition();
            }
            nextTutoState++;
            return true;
        }
        else
        {
            if (currentTutoState == 1)
            {
                if (game.board.nbMineralOnBoard() == 2)
                {
                    return updateAndCheckTuto();
                }
            }
            else if (currentTutoState == 3)
            {
                if (game.board.nbMoltOnBoard() == 1)
                {
                    return updateAndCheckTuto();
                }
                else
                {
                    game.undo();
                }
            }
            else if (currentTutoState == 4)
            {
                if (game.board.nbMineralOnBoard() == 2)
                {
                    return updateAndCheckTuto();
                }
                else if (game.board.nbMineralOnBoard() != 1)
                {
                    game.undo();
                }
            }
            else if (currentTutoState == 5)
            {
                if (game.board.nbMoltOnBoard() == 2)
                {
                    return updateAndCheckTuto();
                }
                else if (game.board.nbMineralOnBoard() == 3)
                {
                    game.undo();
                }
            }
            else if (currentTutoState == 6)
            {
                if (game.board.nbMineralOnBoard() == 2)
                {
                    return updateAndCheckTuto();
                }
                else if (game.board.nbMoltOnBoard() >= 3)
                {
                    game.undo();
                }
            }
            else if (currentTutoState == 7)
            {
                if (game.board.nbWeaponOnBoard() >= 1)
                {
                    return updateAndCheckTuto();
                }
                else if (game.board.oneMoltOnBoard(-1) || game.board.nbMineralOnBoard() >= 3)
                {
                    game.undo();
                }
            }
            else if (currentTutoState == 13)
            {
                // Spawns NPC 2 into slot 2 while step 13's entry has already run and the step is
                // still current.
                NpcsDisplayed[2] = createNpc(2, true);
                updateNpcsPosition();
            }
            else if (currentTutoState == 17)
            {
                if (game.board.oneMineralOnBoard(2))
                {
                    return updateAndCheckTuto();
                }
            }
            else if (currentTutoState == 18)
            {
                if (game.board.oneMoltOnBoard(2))
                {
                    return updateAndCheckTuto();
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Refills slots, then places every NPC still present. An empty slot first takes the next
    /// slot's NPC, but only after the tutorial, and never a boss or one that has left. Failing
    /// that, it takes the head of the waiting queue. Because a shifted NPC leaves slot i+1 empty,
    /// the next iteration fills that gap in turn.
    /// </summary>
    public void updateNpcsPosition()
    {
        bool hasDisplayNpc = false;
        float npcPosy = 0.2f;

        Npc npc = null;
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed[i] == null)
            {
                if (i + 1 < 3 && NpcsDisplayed[i + 1] != null && !NpcsDisplayed[i + 1].hasLeftFromSession() && !NpcsDisplayed[i + 1].isBoss)
                {
                    if (hasDoneTuto())
                    {
                        NpcsDisplayed[i] = NpcsDisplayed[i + 1];
                        NpcsDisplayed[i + 1] = null;

                        npc = NpcsDisplayed[i];
                        game.bubbleManager.aNewMoveInList(npc);
                    }
                }
                else if (listOfWaitingNpcId.Count > 0)
                {
                    npc = createNpc(listOfWaitingNpcId[0], true);
                    NpcsDisplayed[i] = npc;
                    listOfWaitingNpcId.Remove(listOfWaitingNpcId[0]);
                    game.bubbleManager.aNewHeroArrive(npc);
                }
            }

            npc = NpcsDisplayed[i];

            bool mustShow = false;

            if (npc != null && !npc.hasLeftFromSession())
            {
                npc.gameObject.SetActive(true);
                if(npc.getId() == Constants.BOSS_GOD)
                {
                    npc.moveGodTo(0f, 0f);
                    mustShow = false;
                }
                else if ((npc.isBoss && Blacksmith.Instance.HasDoneTuto) || npc.isAdventurer)
                {
                    npc.moveTo(0f, i * 0.2f + npcPosy, false);
                    mustShow = false;
                }
                else
                {
                    // Regular NPCs stand at x = 2.4 − 2i and y = 0.2i + 0.2: slot 0 at (2.4, 0.2),
                    // slot 1 at (0.4, 0.4), slot 2 at (−1.6, 0.6). Layering is adjusted only when
                    // moveTo returns true.
                    mustShow = npc.moveTo(2.4f - i * 2, i * 0.2f + npcPosy, false);
                    if (mustShow)
                    {
                        npc.decalLayer(i);
                    }
                }
                hasDisplayNpc = true;
            }
        }

        // When no NPC is shown the day is over: the game pauses and the recap opens after 0.7 s.
        // Invoke by string name means displayRecap must keep that name.
        if (!hasDisplayNpc && !game.gameIsOver())
        {
            game.pauseGame();
            Invoke("displayRecap", 0.7f);
            game.duringTransition = true;
        }
        else
        {
            game.resumeGame();
        }
    }

    private void displayRecap()
    {
        game.displayRecap(0.7f);
    }

    public short getBossId()
    {
        return bossId;
    }

    /// <summary>
    /// An empty slot yields the origin rather than null.
    /// </summary>
    public Vector3 getNpcPosition(int pIndex)
    {
        if (NpcsDisplayed[pIndex] != null)
        {
            return NpcsDisplayed[pIndex].transform.position;
        }
        else
        {
            return new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Only heroes are sent away; guards, and any other non-hero NPCs, stay.
    /// </summary>
    public void leaveAllNpc(bool pIsHappy)
    {
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed[i] != null && NpcsDisplayed[i].isHero)
            {
                leaveNpc(NpcsDisplayed[i], i, pIsHappy);
            }
        }
    }

    /// <summary>
    /// Counts the plain NPCs first, then draws a rank among them and walks the slots again. For
    /// example, with a boss in slot 0 and plain NPCs in slots 1 and 2, count is 2. If pick is 1,
    /// slot 1 tests 1 == 0 (false, pick becomes 0) and slot 2 tests 0 == 0, returning 2.
    /// </summary>
    public int getRandomNpcPosition()
    {
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed[i] != null && !NpcsDisplayed[i].isBoss && !NpcsDisplayed[i].isAdventurer)
            {
                count++;
            }
        }
        if (count == 0)
        {
            return -1;
        }

        // Draws one of the plain NPCs and returns its slot, skipping empty, boss and adventurer
        // slots.
        int pick = UnityEngine.Random.Range(0, count);
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed[i] != null && !NpcsDisplayed[i].isBoss && !NpcsDisplayed[i].isAdventurer && pick-- == 0)
            {
                return i;
            }
        }
        return -1;
    }

    public void udpateAllNpcDisplayedTurn(float pPercent)
    {
        Npc npc;

        for (int i = 0; i < 3; i++)
        {
            npc = NpcsDisplayed[i];
            if (npc != null && npc.isHero)
            {
                // Adds a fraction of the patience granted for the wanted weapon's nature,
                // truncated to short. With pPercent 0.5 and 30 turns, each hero gains 15.
                npc.addTurn((short)(pPercent * Blacksmith.Instance.getNumberOfWaitingHeroTurn(npc.getFirstNpcWantedWeapon().nature)));
            }
        }
    }

    public void displayAllBubble(bool pDisplay)
    {
        Npc npc;

        for (int i = 0; i < 3; i++)
        {
            npc = NpcsDisplayed[i];
            if (npc != null && npc.isHero)
            {
                npc.displayBubbleWeapon(pDisplay);
            }
        }
    }

    public void leaveNpc(Npc pNpc, bool pIsHappy)
    {
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed[i] == pNpc && pNpc != null)
            {
                Debug.Log("trouvé ");
                leaveNpc(pNpc, i, pIsHappy);
                return;
            }
        }
        Debug.Log("pas trouvé ");
    }

    /// <summary>
    /// An NPC found in a slot is cleared and destroyed at once. Otherwise it is destroyed after 4
    /// s, about the time a leave walk is given.
    /// </summary>
    public void destroyDisplayedNpc(Npc pNpc)
    {
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed[i] == pNpc && pNpc != null)
            {
                NpcsDisplayed[i] = null;
                
                Destroy(pNpc.gameObject);
                return;
            }
        }
        Destroy(pNpc.gameObject, 4f);
    }

    /// <summary>
    /// Records the departure and walks the NPC off screen, but does not clear its slot;
    /// hasLeftFromSession keeps updateNpcsPosition from reusing it. Non-heroes raise the guard
    /// count.
    /// </summary>
    public void leaveNpc(Npc pNpc, int pIndex, bool pIsHappy)
    {
        Debug.Log("leaveNpc ");
        if (!pNpc.isHero)
        {
            nbGuardFinishId++;
        }

        if (pNpc.isAdventurer)
        {
            listOfFinishNpc.Add(pNpc.getId(), pNpc.GetComponent<Adventurer>().getWeaponStatValue());
        }
        else
        {
            // Dictionary.Add throws on an id already recorded. The catch keeps the first result
            // and lets the leave continue.
            try
            {
                listOfFinishNpc.Add(pNpc.getId(), (short)((pIsHappy) ? 1 : 0));
            }
            catch (Exception) { }
        }

        if(pNpc.getId() == Constants.BOSS_GOD)
        {
            pNpc.leaveGod(6f, 1.5f);
        }
        else
        {
            Debug.Log("pNpc.moveTo ");
            pNpc.moveTo(6f, 1.5f, true);
        }

        StartCoroutine(finishLeaveNpc(pNpc));
    }

    private IEnumerator finishLeaveNpc(Npc pNpc)
    {
        yield return new WaitForSeconds(4f);
    }

    public Dictionary<short, short> getListOfFinishNpc()
    {
        return listOfFinishNpc;
    }

    /// <summary>
    /// Ends the day with everyone unhappy: displayed NPCs leave with bad satisfaction, and queued
    /// ids are scored too. Ids 0 and 1 count as guards, and every other queued id is recorded as
    /// unhappy without being spawned.
    /// </summary>
    public void leaveAllNpc()
    {
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed != null && NpcsDisplayed[i] != null)
            {
                Blacksmith.Instance.addSatisfaction(NpcsDisplayed[i].getId(), Constants.SATISFACTION_BAD);
                leaveNpc(NpcsDisplayed[i], i, false);
            }
        }
        if (listOfWaitingNpcId != null)
        {
            for (int i = listOfWaitingNpcId.Count, j = 0; j < i; j++)
            {
                if ((listOfWaitingNpcId[j] == 0 || listOfWaitingNpcId[j] == 1))
                {
                    nbGuardFinishId++;
                    Blacksmith.Instance.addSatisfaction(listOfWaitingNpcId[j], Constants.SATISFACTION_BAD);
                }
                else
                {
                    listOfFinishNpc.Add(listOfWaitingNpcId[j], 0);
                    Blacksmith.Instance.addSatisfaction(listOfWaitingNpcId[j], Constants.SATISFACTION_BAD);
                }
            }
        }
    }

    /// <summary>
    /// Walks all shown NPCs to x = 10 without recording results or clearing slots; the tutorial
    /// uses it to clear the stage.
    /// </summary>
    public void leaveNpcDisplayed()
    {
        for (int i = 0; i < 3; i++)
        {
            if (NpcsDisplayed[i] != null)
            {
                NpcsDisplayed[i].moveTo(10f, true);
            }
        }
    }

    public int getId()
    {
        return id;
    }

    public int getGodlEarnt()
    {
        return goldEarnt;
    }

    public int getWeaponsCraft()
    {
        return weaponCraft;
    }

    /// <summary>
    /// Spawns the prefab at index pId, so npcPrefabs must be ordered by NPC id. New NPCs start
    /// off-stage at local (−5.5, −1.9, −2) under the top background. Heroes get their column-7
    /// weapon count, adventurers their wanted stat, and the rest get 1.
    /// </summary>
    public Npc createNpc(short pId, NpcWantedWeapon pWantedWeapon, short pWantedStatAdventurer, bool pIncrementStat)
    {
        Npc lCreatedNpc = Instantiate(npcPrefabs[pId]) as Npc;
        lCreatedNpc.transform.parent = game.getGameView().bgTop.transform;
        lCreatedNpc.transform.localPosition = new Vector3(-5.5f, -1.9f, -2f);

        if (lCreatedNpc.isHero)
        {
            if (pWantedWeapon != null)
            {
                lCreatedNpc.init(pId, (short)(int.Parse(HerosDataBase.Instance.getHerosDataValueFromIndex(pId, 7))), pWantedWeapon, 0);
            }
            else
            {
                lCreatedNpc.init(pId, (short)(int.Parse(HerosDataBase.Instance.getHerosDataValueFromIndex(pId, 7))));
            }
        }
        else if (lCreatedNpc.isAdventurer)
        {
            lCreatedNpc.init(pId, 0, null, pWantedStatAdventurer);
        }
        else
        {
            lCreatedNpc.init(pId, 1);
        }

        // Tinting is skipped during the recap. Otherwise a new NPC matches the current day or
        // night colour, so an arrival after nightfall does not appear in full daylight.
        if (!game.isDuringRecap())
        {
            if (game.getGameView().bgTop.getIsDay())
            {
                lCreatedNpc.colorAllSprites(Color.white);
            }
            else
            {
                lCreatedNpc.colorAllSprites(game.getGameView().bgTop.colorHeroNight[getSeasonId() - 1]);
            }
        }

        if (pIncrementStat)
        {
            Blacksmith.Instance.meetNpc(lCreatedNpc);
        }

        return lCreatedNpc;
    }

    public int getNbSaussagesForHobbit()
    {
        // Grows by 2 every 5 sessions from 4, capped at NB_SAUSAGES_MAX. Session 12 gives 4 + 2 ×
        // 2 = 8.
        return Mathf.Min(Constants.NB_SAUSAGES_MAX, 4 + 2 * (id / 5));
    }

    /// <summary>
    /// Counts queued ids plus occupied slots.
    /// </summary>
    public short getNbNpcOnVillage()
    {
        Npc npc;
        short cpt = (short)listOfWaitingNpcId.Count;

        for (int i = 0; i < 3; i++)
        {
            npc = NpcsDisplayed[i];
            if (npc != null)
            {
                cpt++;
            }
        }
        return cpt;
    }

    public Npc createNpc(short pId, bool pIncrementStat)
    {
        return createNpc(pId, null, 0, pIncrementStat);
    }

    public int getNbGuardFinishId()
    {
        return nbGuardFinishId;
    }

    public int getNbDay()
    {
        return nbDay;
    }

    public int getNbTurn()
    {
        return nbTurn;
    }

    public JSONNode getLastWeaponSell()
    {
        return lastWeaponSell;
    }

    public void setLastWeaponSell(JSONNode pValue)
    {
        lastWeaponSell = pValue;
    }

    public short getLastWeaponCaracAdventurer()
    {
        return lastWeaponCaracAdventurer;
    }

    public void setLastWeaponCaracAdventurer(short pCarac)
    {
        lastWeaponCaracAdventurer = pCarac;
    }

    public bool isWeatherEffect()
    {
        return weatherEffect;
    }

    public short getSeasonId()
    {

        return seasonId;
    }

    /// <summary>
    /// Turns a session id into year and day-of-season text; the season name comes from the current
    /// seasonId, not from pId. Id 23 gives day 3 and year 22/40 + 1 = 1. A multiple of 10 maps to
    /// day 10 instead of 0.
    /// </summary>
    public string getSessionName(int pId)
    {
        int day = pId % NB_SESSION_PER_SEASON;
        if (day == 0)
        {
            day = NB_SESSION_PER_SEASON;
        }
        // 40 sessions make a year. Id 40 gives year 1, id 41 year 2.
        int year = ((pId - 1) / (NB_SESSION_PER_SEASON * 4)) + 1;

        return LanguageManager.Instance.getString("year") + " " + year + ", " + LanguageManager.Instance.getStringArray("season_names[]", seasonId - 1) + ", " + LanguageManager.Instance.getString("day") + " " + day;
    }

    /// <summary>
    /// Builds year, season and day counts with singular or plural labels. Id 45 gives 5 days and
    /// 45/40 = 1 year, and the season count is seasonId − 1.
    /// </summary>
    public string getSessionLenght(int pId)
    {
        int nbDay = pId % NB_SESSION_PER_SEASON;
        int nbYear = pId / (NB_SESSION_PER_SEASON * 4);
        int nbSeason = seasonId - 1;

        string s = nbYear + " ";
        if (nbYear > 1)
        {
            s += LanguageManager.Instance.getString("years_stats");
        }
        else
        {
            s += LanguageManager.Instance.getString("year_stats");
        }

        s += " " + nbSeason + " ";
        if (nbSeason > 1)
        {
            s += LanguageManager.Instance.getString("seasons_stats");
        }
        else
        {
            s += LanguageManager.Instance.getString("season_stats");
        }

        s += " " + nbDay + " ";
        if (nbDay > 1)
        {
            s += LanguageManager.Instance.getString("days_stats");
        }
        else
        {
            s += LanguageManager.Instance.getString("day_stats");
        }

        return s;
    }

    /// <summary>
    /// The magic type is simply the season id.
    /// </summary>
    public short getMagicType()
    {
        return seasonId;
    }

    /// <summary>
    /// Lists displayed ids first in slot order, then the queue in order.
    /// </summary>
    public List<short> getListOfWaitingAndCurrentNpc()
    {
        List<short> lListOfNpcIdInvited = new List<short>();
        if (NpcsDisplayed != null)
        {
            for (int i = 0; i < 3; i++)
            {
                if (NpcsDisplayed[i] != null)
                {
                    lListOfNpcIdInvited.Add(NpcsDisplayed[i].getId());
                }
            }
        }
        foreach (short lNpcWaiting in listOfWaitingNpcId)
        {
            lListOfNpcIdInvited.Add(lNpcWaiting);
        }

        return lListOfNpcIdInvited;
    }
    public bool AdventurerQuestDone
    {
        get
        {
            return adventurerQuestDone;
        }
        set
        {
            adventurerQuestDone = value;
        }
    }
}
