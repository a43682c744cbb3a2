/*
 * Runs one game scene as a singleton MonoBehaviour. It moves the main camera between the village,
 * the board, the inventory and the recap screens, and it holds the run state those views share:
 * score, lives, boosters, the thief countdown and the single popup slot. Start picks where the
 * session comes from (debug, saved data or a fresh start) and builds the game view and inventory,
 * while the board HUD is only set up by the init coroutine the first time initDisplayGame runs. A
 * day runs from displayVillage through displayGame and play to displayRecap, then back through
 * hideRecap, which advances the session and rolls the thief and bet events. saveGame and
 * saveCurrentGameData write JSON that loadGameDataFromSave reads back, and undo depends on that
 * same data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SimpleJSON;
using System.Linq;

/// <summary>
/// The views share one camera and are told apart by where the tweens below put it: the board at x
/// 0, y 1; the village at x -9.85, y 1; the inventory at x 9.85; the recap at x 0, y 13.85; and the
/// victory, game over and full ad screens at x -9.85, y 13.85.
/// </summary>
public class Game : MonoBehaviour
{

    /////////////////
    // Singleton Pattern
    public static Game Instance;

    /////////////////
    // variable Editor
    public Board board;
    public Session session;
    /// <summary>
    /// The one popup that blocks input. gameIsPaused and most display methods test it for null.
    /// closePopup either clears it or hands it the next popup waiting in PopupManager, so a
    /// non-null value here is what keeps other popups queued.
    /// </summary>
    public Transform currentPopup;
    public PopupWeapon popupWeaponPrefab;
    public PopupBubble popupBubbleWeaponnPrefab;
    public PopupBubble popupBubbleGuard;
    public PopupBubble popupBubbleAdventurer;
    public PopupGoldAndGem popupGold;
    public PopupBet popupBetPrefab;
    public Popup popupGooglePlayPrefab;
    public Popup popupGoogleSynchroDonePrefab;
    public PopupReward popupRewardPrefab;
    public PopupTutoEvent popupTutoEventPrefab;
    public PopupBetInit popupBetInit;
    public PopupItem popupItemPrefab;
    public PopupSkill popupSkillPrefab;
    public TextMessage textMessagePrefab;
    public SatisfMessage satisfactionMessagePrefab;
    public BubbleManager bubbleManager;
    public BubbleWeapon bubbleWeaponPrefab;
    public Life lifePrefab;
    public Transform gameOverPrefab;
    public Inventory inventoryPrefab;
    public SpriteRenderer boosterHUDPrefab;
    public SpriteRenderer saveInTheCloudIcon;
    public SpellCastMessage spellMessagePrefab;
    public PotionDrunk potionDrunkPrefab;

    ////////// Private
    private List<SpriteRenderer> boosters;
    /// <summary>
    /// One icon per possible life, built by initLife. Icon 0 sits at the right border.
    /// decrementLife switches off the highest-index active icon and incrementLife switches on the
    /// lowest-index inactive one, so the lit icons stay grouped from the right.
    /// </summary>
    private List<Life> lives;
    private bool inventoryMode = false;
    private Inventory inventory;
    private bool villageMode = true; // attribut 2 obligatoire pour l'enregistrement !
    private bool newSession = false;
    private bool recapMode = false;
    private bool isStarted = false;
    public bool isLoaded = false;
    private Weapon selectedWeapon;
    private string tutoEventToShow = string.Empty;
    private bool pause = false;
    private bool gameOver = false;
    private int score = 0;
    /// <summary>
    /// Current number of lives. incrementLife and addALife cap it at Blacksmith's number of lives,
    /// and decrementLife calls makeGameOver once it drops to 0 or below.
    /// </summary>
    private short life = 0;
    private int nbCustumersOk = 0;
    public Village village;
    public GameView gameViewPrefab;
    private GameView gameView;
    public QuestPanel questPanel;
    private Slot currentSlot;
    private ScreenManager screenManager;
    private bool debugButtons = false;
    public BigMessage bigMessagePrefab;
    public SeasonChangeView seasonChangeVIewPrefab;
    public SoundManager musicManager;
    public LegendaryRecipe recipeViewPrefab;
    PopupManager popupManager;
    private bool mustCreateBet = false;
    public bool duringTransition = false;
    /// <summary>
    /// Counts only saves made after isStarted is true. saveGame sends a save to the cloud whenever
    /// this count is a multiple of 5, even when no cloud save was requested.
    /// </summary>
    private int nbSave = 0;

    // Thief
    private int nbThiefDays = -1; // negative DO NOT DISPLAY village.thief / 0 day -> display village.thief / positive decrese on each days
    /// <summary>
    /// -1 means no reward is set. hideRecap clears a thief that is shown (nbThiefDays 0) and has no
    /// reward, and hides it the next day.
    /// </summary>
    private int thiefRewardType = -1;
    /// <summary>
    /// Chance from 0 to 1 that the thief appears at the end of a day. incrementThiefRisk adds 0.1
    /// for each day the roll in hideRecap fails, and it is reset to 0 whenever the thief appears or
    /// is validated.
    /// </summary>
    private float thiefRisk = 0f;

   
    /////////// INITIALISATION DU JEU ///////////
    //-----------------------------------------------------------------//
    // initialise le singleton
    void Awake()
    {
        // Both managers are found by type anywhere in the scene. musicManager may be missing,
        // which is why most sound and music calls below test it for null first.
        musicManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        popupManager = FindObjectOfType(typeof(PopupManager)) as PopupManager;
        // The first Game to wake becomes Instance. A later one keeps its own references but never
        // replaces it, and every other script reaches the game through Instance.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    //-----------------------------------------------------------------//
    void Start()
    {   
        // ScreenManager lives on the main camera. Every fade, background and screen switch in this
        // class goes through this reference.
        screenManager = Camera.main.GetComponent<ScreenManager>();
        screenManager.displayColorFade(1, 1f, Color.white);
        isStarted = false;

        // DEBUG
        if (debugButtons && PlayerInfo.Instance.debug_sessionToEdit != "1")
        {
            // The debug branch applies only when debugButtons is true and a session other than "1"
            // is chosen. initSession repeats the same three-way test, so Start and initSession
            // must keep the same conditions or the session would be set up one way and loaded
            // another.
            session.initSessionDebug(int.Parse(PlayerInfo.Instance.debug_sessionToEdit));
        }
        else if (PlayerInfo.Instance.getSessionData() != null && PlayerInfo.Instance.getSessionData() != string.Empty && session.hasDoneTuto())
        {
            // Saved session data is used only once the tutorial is done. A player still in the
            // tutorial gets a fresh session even when data is stored.
            session.initSession(PlayerInfo.Instance.getSessionData());
        }
        else
        {
            session.initSession();
        }
        // board is taken from the newly created game view, so it must be set before initSession
        // reaches the mineral gun and the molds.
        gameView = Instantiate(gameViewPrefab) as GameView;
        board = gameView.board;

        inventory = Instantiate(inventoryPrefab) as Inventory;
        // This call comes after gameView and inventory exist because loading a save writes the
        // score label through gameView and updateGold writes into the inventory.
        initSession();
        session.setDayAndNight();
        village.init(session);
    }

    public void startVillage(float pDelay)
    {
        // The village camera move lasts 3 seconds after pDelay, so the first ad is loaded as the
        // move ends. Setting newSession makes the next displayNewGameSession show the day's
        // opening message.
        displayVillage(pDelay, 3f, session.getListOfWaitingAndCurrentNpc());
        Invoke("loadFirstAdd", pDelay + 3f);
        village.moveNpcFromPath(session.getListOfWaitingAndCurrentNpc());
        newSession = true;
    }
    

    public void loadFirstAdd()
    {
        getGameView().loadAd();
    }

    /// <summary>
    /// Builds one icon per possible life, placed right to left. For example, with 3 possible lives
    /// and life 2, icons sit at the right border minus 0.25, 0.65 and 1.05, and only the first two
    /// are lit.
    /// </summary>
    public void initLife()
    {
        lives = new List<Life>();
        Life tLife;
        int tNbLife = Blacksmith.Instance.getNumberOfLife();
        for (int i = 0; i < tNbLife; i++)
        {
            tLife = Instantiate(lifePrefab) as Life;
            lives.Add(tLife);
            tLife.transform.position = new Vector3(TuesdayCamera.getXRightBorder() - i * 0.4f - 0.25f, 6.9f, 0f);
            // Sorting order falls from tNbLife down to 1, so each icon draws over the one to its
            // left where they overlap.
            tLife.GetComponent<SpriteRenderer>().sortingOrder = tNbLife - i;
           
            lives[i].setActive(i < life);
        }
    }

    /// <summary>
    /// Second half of the start-up choice made in Start. The debug and fresh paths reset score and
    /// lives through startNewGame, while the load path reads them from the saved game data instead.
    /// </summary>
    private void initSession()
    {
        // DEBUG
        if (debugButtons && PlayerInfo.Instance.debug_sessionToEdit != "1")
        {
           
            session.startNewSession((short)(int.Parse(PlayerInfo.Instance.debug_sessionToEdit)));
            startNewGame();

            // initialize the minerals view    
            board.mineralGun.init();
            board.slotMolds.init();
            
        }
        else if (PlayerInfo.Instance.getSessionData() != null && PlayerInfo.Instance.getSessionData() != string.Empty && session.hasDoneTuto()) 
        {
            session.loadSession(PlayerInfo.Instance.getSessionData());
            loadGameDataFromSave();
           
        }
        else
        {                                 
            // initialize the minerals view
            if(session.hasDoneTuto() || session.getCurrentTutoState() >= 1)
                board.mineralGun.init();

            // During the tutorial the mineral gun is set up from tutorial state 1 and the molds
            // from state 3. Once the tutorial is done, both are set up at once.
            if (session.hasDoneTuto() || session.getCurrentTutoState() >= 3)
                board.slotMolds.init();

            // A fresh run always starts at session 1.
            session.startNewSession(1);
            startNewGame();
           
        }
    }



    /// <summary>
    /// Resets the run: score 0, lives full at Blacksmith's number, adventurer quest level back to
    /// 1. The life icons are built later by initLife from this value.
    /// </summary>
    private void startNewGame()
    {     
        score = 0;
        life = Blacksmith.Instance.getNumberOfLife();
        Blacksmith.Instance.setAdventurerQuestLevel(1);
    }


    /// <summary>
    /// Started only once, by initDisplayGame, while isStarted is false. The one-second wait leaves
    /// time for NPCs to be created before the HUD is built. Setting isStarted here is what lets
    /// saveGame write the board, session and inventory from then on.
    /// </summary>
    IEnumerator init()
    {
        // waiting create npc
        yield return new WaitForSeconds(1);
        isStarted = true;
        
        gameView.scoreValue.setTextDirect(score);

        // Play stays paused after the HUD is built until another call runs resumeGame.
        pause = true;


        recapMode = false;

        initLife();



        // Booster icons are rebuilt from Blacksmith's active list, so active boosts are shown
        // again each time the board HUD is built.
        boosters = new List<SpriteRenderer>();
        // Set existing boosts
        foreach (short index in Blacksmith.Instance.getActiveListOfBoosters())
        {
            addBooster(index);
        }
        gameView.goldValue.setTextDirect(PlayerInfo.Instance.getGold());

        board.mineralGun.displayAppearsAnim();
    }

    /// <summary>
    /// Adds one booster icon to the left of those already shown, spaced 0.3 apart on a row at y
    /// 6.22, below the life icons at y 6.9. For example, the third booster (count 2) lands at the
    /// right border minus 0.85.
    /// </summary>
    public void addBooster(short pId)
    {
        int tBoosterNb = boosters.Count;

        SpriteRenderer tBooster = Instantiate(boosterHUDPrefab) as SpriteRenderer;

        // The icon array is indexed from id 24, so id 24 takes the first icon and 25 the second.
        // pId must be at least 24 and inside the array.
        tBooster.sprite = GetComponent<TileSpriteManager>().boostIcon[pId - 24]; //debooster

        boosters.Add(tBooster);

        playSound(SoundManager.SOUND_ID.DRINK_POTION);

        tBooster.transform.position = new Vector3(TuesdayCamera.getXRightBorder() - tBoosterNb * 0.3f - 0.25f, 6.22f, 0f);
    }

    /// <summary>
    /// Plays the removal animation on every booster icon. A spin starts after pDelay, a shrink to
    /// zero runs from pDelay + 0.5 for 0.5 s, and each icon is destroyed at 1 + pDelay.
    /// </summary>
    public void reinitBooster(float pDelay)
    {
        if (boosters != null)
        {
            foreach (SpriteRenderer tBooster in boosters)
            {
                iTween.RotateAdd(tBooster.gameObject, iTween.Hash("y", 360, "time", 1f, "easeType", "easeOutElastic", "delay", pDelay));
                iTween.ScaleTo(tBooster.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "delay", pDelay + 0.5f));
                Destroy(tBooster.gameObject, 1f + pDelay);
            }
            // The list is emptied at once while the old icons are still animating, so boosters
            // added in the meantime start again at the right border.
            boosters.Clear();
        }
    }

    ////----------------- Load Data -------------------////
    private void loadGameDataFromSave()
    {
        
        // Reads the JSON written by saveCurrentGameData. It runs both at start-up and from undo,
        // so it must only overwrite state and never add to it.
        JSONNode tJsonNode = JSONClass.Parse(PlayerInfo.Instance.getGameData());
        if (tJsonNode != null)
        {
            score = tJsonNode["score"].AsInt;
            gameView.scoreValue.setTextDirect(score);
            
            // Stockage servant à l'affichage des quêtes en combinaison avec currentQuestScore (Le score de l'overHall n'est pas forcément égal aux quêtes)
            PlayerInfo.Instance.setGold(Blacksmith.Instance.getGold());
            // Gold is copied from Blacksmith into PlayerInfo before the labels are refreshed, so
            // all three gold labels show the Blacksmith value.
            updateGold();

            // The save holds five mineral ids for the gun queue and three mold types, the same
            // counts saveCurrentGameData writes.
            int[] tmineralIdList = new int[5] ;

            for(int i = 0; i <= 4;i++)
            {
                tmineralIdList[i] = tJsonNode["mineralsGun"][i].AsInt;
            }

            board.mineralGun.init(tmineralIdList);

            int[] tMoldsIdList = new int[3];
            for (int i = 0; i < 3; i++)
            {
                tMoldsIdList[i] = tJsonNode["molds"][i].AsInt;
            }

            board.slotMolds.init(tMoldsIdList);



            // Turns off one icon for each life lost since the save. Example: with 3 current lives
            // and 1 saved, decrementLife runs twice. At start-up life is still 0 because
            // startNewGame is skipped on this path, so the loop does not run there.
            int tNumberOfLife = tJsonNode["life"].AsInt;
            for (int tCurrentLife = life, i = tNumberOfLife; i < tCurrentLife; i++)
            {
                decrementLife();
            }

            life = (short)tNumberOfLife;

            // A thiefDays value that is empty, a single space or null resets the thief to hidden
            // with no reward and no risk. Otherwise all three thief fields are read together.
            if (tJsonNode["thiefDays"] != string.Empty && tJsonNode["thiefDays"] != " " && tJsonNode["thiefDays"] != null)
            {
                nbThiefDays = tJsonNode["thiefDays"].AsInt;
                thiefRewardType = tJsonNode["thiefReward"].AsInt;
                thiefRisk = tJsonNode["thiefRisk"].AsFloat;
            }
            else
            {
                nbThiefDays = -1; // negative DO NOT DISPLAY village.thief
                thiefRewardType = -1;
                thiefRisk = 0f;
            }
        }
    }

    /// <summary>
    /// Asks PlayerInfo to reset its board and session state, then reloads the current scene so
    /// Awake and Start run again.
    /// </summary>
    public void restartGame()
    {
        PlayerInfo.Instance.reinitBoardAndSession();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void setSelectedWeapon(Weapon pWeapon)
    {
        this.selectedWeapon = pWeapon;
    }

    public Weapon getSelectedWeapon()
    {
        return selectedWeapon;
    }

    /// <summary>
    /// Goes back to the village only when nothing is busy: no popup, no recap, no transition, no
    /// fusion and no weapon being created.
    /// </summary>
    public void btGameBackAction()
    {
        if (!isDiplayingPopup() && !isDuringRecap() && !duringTransition && ! board.isDuringFusion() && !board.isDuringCreateWeapon()){
            // In village mode this runs even while paused, because displayVillage itself pauses
            // the game. On the board it is ignored while paused.
            if(villageMode || !gameIsPaused()){
                displayVillage(0.3f, 0.5f, session.getListOfWaitingAndCurrentNpc());
                playSound(SoundManager.SOUND_ID.OPEN_DOOR, UnityEngine.Random.Range(0.8f, 1.0f));
            }
        }
    }

    //////////////////////// UPDATE ////////////////////////
    void Update()
    {
        // button back
        if (Input.GetKeyUp(KeyCode.Escape) && currentPopup == null)
        {
            // Escape acts only when no popup is open. In village mode it leaves a sub-screen if
            // one is shown. On the plain village with the quest panel closed it quits the
            // application. On the board it goes back to the village.
            if (villageMode)
            {
                if(!screenManager.isVillageDisplayed())
                    btGameBackAction();
                else if(!questPanel.isDisplayed)
                    Application.Quit();
            }
            else
                btGameBackAction();
        }
    }



    ////-------------------- Session ----------------------////
    /// Met à jour le jeu chaque tour. Regénére les éléments 		/////
    public void updateTurn()
    {
        // One turn updates every board slot first, then advances the session by one turn.
        board.updateTurnAllSlots();
        session.updateTurn(1);
    }
   

    //////////////////////// LIFE ////////////////////////
    /// <summary>
    /// Adds a life and updates interface/
    /// </summary>
    public void addALife()
    {
        // Raises life up to the cap and lights the first unlit icon if there is one. Then,
        // whenever lives exists, it also appends a new icon one step further left. That icon is
        // lit only when no unlit icon was found.
        life++;

        if (life > Blacksmith.Instance.getNumberOfLife())
            life = Blacksmith.Instance.getNumberOfLife();

        Life tLifeTmp;
        int tCount = lives == null ? 0 : lives.Count;
        bool tLifeAlreadyExist = false;

        for (int i = 0; i < tCount; i++)
        {
            tLifeTmp = lives[i];
            if (!tLifeTmp.isActive())
            {
                tLifeTmp.setActive(true);
                tLifeAlreadyExist = true;
                break;
            }
        }


        if (lives != null)
        {
            tCount = lives.Count;
            tLifeTmp = Instantiate(lifePrefab) as Life;
            lives.Add(tLifeTmp);       
            tLifeTmp.transform.position = new Vector3(TuesdayCamera.getXRightBorder() - tCount * 0.4f - 0.25f, 6.9f, 0f);
            // Sorting order 0 puts the new icon under every icon built by initLife, which start at
            // order 1.
            tLifeTmp.GetComponent<SpriteRenderer>().sortingOrder = 0;
           
            tLifeTmp.setActive(!tLifeAlreadyExist);
          
        }
    }


    /// <summary>
    /// Adds a life and updates interface/
    /// </summary>
    public void incrementLife()
    {
        // Unlike addALife, this never creates icons. It changes none when life was already at the
        // cap, because the clamp branch skips the icon loop.
        life++;

        if (life > Blacksmith.Instance.getNumberOfLife())
            life = Blacksmith.Instance.getNumberOfLife();
        else
        {
            Life tLife;
            int tLifeCount = lives.Count;
            for (int tLifeIndex = 0; tLifeIndex < tLifeCount; tLifeIndex++)
            {
                tLife = lives[tLifeIndex];
                if (!tLife.isActive())
                {
                    tLife.setActive(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes a life and updates interface
    /// </summary>
    public void decrementLife()
    {
        // Scans from the last icon down and switches off the first lit one. Example: with 3 lit
        // icons, one call turns off icon 2 and leaves icons 0 and 1 lit.
        life--;
        Life tLife;
        int tLifeCount = lives.Count;
        for(int tLifeIndex = tLifeCount - 1; tLifeIndex >= 0; tLifeIndex--)
        {
            tLife = lives[tLifeIndex];
            if(tLife.isActive())
            {
                tLife.setActive(false);
                break;
            }
        }

        // Any drop to 0 or below ends the game, including calls made while replaying a save in
        // loadGameDataFromSave.
        if (life <= 0)
            makeGameOver();
    }

    /// <summary>
    /// Makes the game over.
    /// </summary>
    public void makeGameOver()
    {
        // A real game over needs the tutorial to be done. gameOver is set before displayRecap
        // runs, so the recap skips the day-completed message and the bet check.
        if (session.hasDoneTuto())
        {
            gameOver = true;

            displayTextMessage(LanguageManager.Instance.getString("game_over"), 50);

            board.displayBoardGameOver();

            if(musicManager != null)
                musicManager.pauseMusic();

            playSound(SoundManager.SOUND_ID.GAME_OVER);

            pause = true;
            // All NPCs leave and the inventory and shop are saved before the recap starts, because
            // saveGame is skipped once recapMode is set.
            session.leaveAllNpc();

            if(inventory != null)
                inventory.saveInventoryAndShop();

            displayRecap(1f);
            
            // The bet is reset on game over, so no bet carries into the next run.
            BetManager.Instance.reinitBet(-1, 0);
        }
        else // no game over in the tutorial
        {
            // In the tutorial the board is emptied instead and play goes on.
            board.destroyAllElement();
        }
    }

    ////////////////////////// GAME STOPED ///////////////////////////
    /// <summary>
    /// Return true if the game is paused
    /// </summary>
    /// <returns></returns>
    public bool gameIsPaused()
    {
        // Any one of game over, the pause flag or an open popup counts as paused.
        return gameOver || pause || currentPopup != null;
    }

    /// <summary>
    /// Pauses the game.
    /// </summary>
    public void pauseGame()
    {
        pause = true;
    }

    /// <summary>
    /// Resumes the game.
    /// </summary>
    public void resumeGame()
    {
        pause = false;
    }

    public bool gameIsOver()
    {
        return gameOver;
    }
    
    ////////////////////////// POPUP ///////////////////////////
    ///
    
    public void displayQuest()
    {
        // The quest panel is reused, not instantiated, and it only opens when no other popup is
        // shown.
        if (currentPopup == null)
        {
            currentPopup = questPanel.transform;
            questPanel.init();
        }
    }

    public void displayBlackTransparentBG()
    {
        screenManager.displayBlackTransparentBG();
    }

    public void hideBlackTransparentBG()
    {
        screenManager.hideBG();
    }

    /// <summary>
    /// Displays the weapon popup.
    /// </summary>
    public void displayWeaponPopup(Weapon pWeapon)
    {
        // Opens only when no popup is shown; otherwise the call is dropped, not queued. The
        // weapon, skill and gold popups behave the same way.
        if (currentPopup == null)
        {
            PopupWeapon tPopup = Instantiate(popupWeaponPrefab) as PopupWeapon;
            this.currentPopup = tPopup.transform;
            tPopup.init(pWeapon);
           
            screenManager.displayBlackTransparentBG();
        }
    }

    public void displaySkillPopup(SkillView pSkillView)
    {
        if (currentPopup == null)
        {
            PopupSkill tPopup = Instantiate(popupSkillPrefab) as PopupSkill;
            this.currentPopup = tPopup.transform;
            tPopup.init(pSkillView);

            screenManager.displayBlackTransparentBG();
        }
    }

    public void displayGoldPopup()
    {
        if (currentPopup == null)
        {
            // The popup is created 10 units left of the camera at z -5 and slides to the camera
            // centre in 0.5 s.
            PopupGoldAndGem tPopup = Instantiate(popupGold, new Vector3(Camera.main.transform.position.x - 10, Camera.main.transform.position.y, -5), Quaternion.identity) as PopupGoldAndGem;
            iTween.MoveTo(tPopup.gameObject, iTween.Hash("x", Camera.main.transform.position.x, "y", Camera.main.transform.position.y, "time", 0.5f));
            tPopup.init(true, LanguageManager.Instance.getString("buy_gold"));
            currentPopup = tPopup.transform;

            screenManager.displayBlackTransparentBG();
        }
    }

    public void displayPopupGooglePlay()
    {
        if (currentPopup == null)
        {
            Popup tPopup = Instantiate(popupGooglePlayPrefab, new Vector3(Camera.main.transform.position.x - 10, Camera.main.transform.position.y, -5), Quaternion.identity) as Popup;
            iTween.MoveTo(tPopup.gameObject, iTween.Hash("x", Camera.main.transform.position.x, "y", Camera.main.transform.position.y, "time", 0.5f));

            currentPopup = tPopup.transform;

            screenManager.displayBlackTransparentBG();
        }
    }

    public void displayPopupGoogleSynchroDone()
    {
        // Shown even when another popup is open: that popup is destroyed and closed first, then
        // this one takes the popup slot.
        if (currentPopup != null) {
            Destroy(currentPopup.gameObject);
            closePopup();
        }

        Popup tPopup = Instantiate(popupGoogleSynchroDonePrefab, new Vector3(Camera.main.transform.position.x - 10, Camera.main.transform.position.y, -5), Quaternion.identity) as Popup;
        iTween.MoveTo(tPopup.gameObject, iTween.Hash("x", Camera.main.transform.position.x, "y", Camera.main.transform.position.y, "time", 0.5f));

        currentPopup = tPopup.transform;

        screenManager.displayBlackTransparentBG();
    }

    /// <summary>
    /// The three reward helpers share displayPopupReward and differ only in the content they put
    /// into the popup it returns.
    /// </summary>
    public void displayPopupRewardGold(int pValue,string pTitle)
    {
        PopupReward tPopup = displayPopupReward();
        tPopup.displayGoldReward(pValue,pTitle);
    }

    public void displayPopupRewardStoneComp(int pValue, string pTitle)
    {
        PopupReward tPopup = displayPopupReward();
        tPopup.displayStoneReward(pValue, pTitle);
    }

    public void displayPopupRewardChest(Constants.CHEST_TYPE pChestType, string pTitle, short pNpcIndex)
    {
        PopupReward tPopup = displayPopupReward();
        tPopup.displayChest(pChestType, pTitle, pNpcIndex);
    }

    /// <summary>
    /// Creates the reward popup hidden. If the popup slot is free it shows it at once with the dark
    /// background. Otherwise it queues it inactive, and waitAndDisplayPopup activates it later. The
    /// popup is returned either way so callers can fill it.
    /// </summary>
    public PopupReward displayPopupReward()
    {
        PopupReward tPopup = Instantiate(popupRewardPrefab, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -5), Quaternion.identity) as PopupReward;
        tPopup.gameObject.SetActive(false);
        if (currentPopup == null)
        {
            currentPopup = tPopup.transform;
            screenManager.displayBlackTransparentBG();
            currentPopup.gameObject.SetActive(true);
        }
        else
        {
            popupManager.addPopup(tPopup.gameObject);
        }

        // The scale-from tween grows the popup from zero with a back ease when it is shown.
        iTween.ScaleFrom(tPopup.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "easeType", "easeOutBack"));

        return tPopup;
    }

    /// <summary>
    /// Displays the tuto event popup.
    /// </summary>
    public PopupTutoEvent displayPopupTutoEvent(string pTitle, string pDescription, Sprite pSprite = null)
    {
        // Parenting to the camera keeps the tutorial popup in view while the camera moves between
        // screens.
        PopupTutoEvent tPopup = Instantiate(popupTutoEventPrefab, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -5), Quaternion.identity) as PopupTutoEvent;
        tPopup.init(pTitle, pDescription, pSprite);
        tPopup.transform.parent = Camera.main.transform;


        if (currentPopup == null)
        {
            currentPopup = tPopup.transform;
            screenManager.displayBlackTransparentBG();
            return tPopup;
        }
        else
            popupManager.addPopup(tPopup.gameObject);
        // Returns null when the popup was queued, so callers can only adjust it when it was shown
        // at once.
        return null;
    }

    /// <summary>
    /// Displays the bet popUp.
    /// </summary>
    public void displayPopupBet()
    {
        // Unlike displayGoldPopup, this is always created and slides in from the left. When
        // another popup holds the slot it is queued instead of dropped.
        PopupBet tPopup = Instantiate(popupBetPrefab, new Vector3(Camera.main.transform.position.x - 10, Camera.main.transform.position.y, -5), Quaternion.identity) as PopupBet;
        iTween.MoveTo(tPopup.gameObject, iTween.Hash("x", Camera.main.transform.position.x, "y", Camera.main.transform.position.y, "time", 0.5f));

        if (currentPopup == null)
        {
            currentPopup = tPopup.transform;
            screenManager.displayBlackTransparentBG();
        }
        else
            popupManager.addPopup(tPopup.gameObject);
    }

    /// <summary>
    /// Displays the bet init popup.
    /// </summary>
    public void displayPopupBetInit()
    {
        // Nothing happens below the bet unlock level.
        if (Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_BET)
        {
            // Placed at world x -10 and slid to the origin, not relative to the camera like the
            // other popups, so it lines up only when the camera is at x 0.
            PopupBetInit tPopup = Instantiate(popupBetInit, new Vector3(-10, 0, -5), Quaternion.identity) as PopupBetInit;
            iTween.MoveTo(tPopup.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5f));

            if (currentPopup == null)
            {
                currentPopup = tPopup.transform;
                screenManager.displayBlackTransparentBG();
            }
            else
                popupManager.addPopup(tPopup.gameObject);
        }
    }

    /// <summary>
    /// Displays the gem popup.
    /// </summary>
    public void displayGemPopup()
    {
        // Uses the same prefab as displayGoldPopup with false for the gem mode. It is queued
        // rather than dropped when another popup is open.
        PopupGoldAndGem tPopup = Instantiate(popupGold, new Vector3(Camera.main.transform.position.x - 10, Camera.main.transform.position.y, -5), Quaternion.identity) as PopupGoldAndGem;
        iTween.MoveTo(tPopup.gameObject, iTween.Hash("x", Camera.main.transform.position.x, "y", Camera.main.transform.position.y, "time", 0.5f));
        tPopup.init(false, LanguageManager.Instance.getString("buy_gem"));
        if (currentPopup == null)
        {
            currentPopup = tPopup.transform;
            screenManager.displayBlackTransparentBG();
        }
        else
            popupManager.addPopup(tPopup.gameObject);
    }

    /// <summary>
    /// Closes the popup.
    /// </summary>
    public void closePopup()
    {
        // check next popup
        GameObject tPopup = popupManager.getNextPopup();
        // When the queue is empty the dark background is hidden and the slot cleared. Otherwise
        // the next popup takes the slot at once, so nothing else can open in the 0.4 s before it
        // appears.
        if (tPopup == null)
        {
            screenManager.hideBG();
            currentPopup = null;
        }
        else
        {

            currentPopup = tPopup.transform;

            // Affichage d'une popup en attente (file d'attente)
            StartCoroutine(waitAndDisplayPopup(tPopup));
        }
    }



    /// <summary>
    /// Display this popup smoothly
    /// </summary>
    IEnumerator waitAndDisplayPopup(GameObject pPopupGo)
    {
        // The 0.4 s wait lets the closing popup leave before the queued one is activated and moved
        // to the camera centre.
        yield return new WaitForSeconds(0.4f);

        pPopupGo.SetActive(true);

        currentPopup = pPopupGo.transform;

        // Queued popups may have been created at another camera position, so they are recentred on
        // the current camera when shown.
        currentPopup.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -5);
    }

    /// <summary>
    /// Displays the item popup.
    /// </summary>
    public void displayItemPopup(Element pElement)
    {
        // on recap mode we can display popup for the game over. recaps is destroyer afterwards
        if (recapMode && currentPopup != null)
            popupManager.addPopup(currentPopup.gameObject, true);

        // During the recap the item popup replaces the current one, which is pushed back onto the
        // queue above. Outside the recap it opens only into a free slot.
        if (recapMode || currentPopup == null)
        {
            PopupItem tPopup = Instantiate(popupItemPrefab) as PopupItem;
            currentPopup = tPopup.transform;
            tPopup.init(pElement);

            screenManager.displayBlackTransparentBG();
        }    
    }


    /// <summary>
    /// Displays the bubble weapon popup.
    /// </summary>
    public void displayBubbleWeaponPopup(Npc pNpc,NpcWantedWeapon pWantedWeapon)
    {
        // Ignored while paused or while a popup is open.
        if (currentPopup == null && !pause)
        {          
            pNpc.decalSortingLayer("UI", -10);

            // The NPC's board position and scale are stored before the tweens so
            // hideBubbleWeaponPopup can send it back to them.
            pNpc.PositionInBoard = pNpc.transform.position;
            pNpc.ScaleInBoard = pNpc.transform.localScale;

            iTween.ScaleAdd(pNpc.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.3f));
            // The NPC grows by 0.1 and moves to x 0 while raised onto the UI sorting layer, which
            // keeps it above the dark background.
            iTween.MoveTo(pNpc.gameObject, iTween.Hash("x", 0, "time", 0.4f));

           

            PopupBubble tPopup;
            // Hero NPCs get the weapon bubble and all other NPCs get the guard bubble.
            if (pNpc.isHero)
                tPopup = Instantiate(popupBubbleWeaponnPrefab) as PopupBubble;
            else
                tPopup = Instantiate(popupBubbleGuard) as PopupBubble;
            this.currentPopup = tPopup.transform;
            tPopup.init(pNpc, pWantedWeapon);

            // Small bubbles are hidden while the big one is open. hideInventory shows them again
            // with displayAllLittleBubblesDirect.
            bubbleManager.hideAllBubbles();

            screenManager.displayBlackTransparentBG();
        }
    }

    /// <summary>
    /// Hides the bubble weapon popup.
    /// </summary>
    public void hideBubbleWeaponPopup(Npc pNpc)
    {
        // Acts only when the current popup is a bubble. The NPC goes back to the Npc sorting
        // layer, to its queue layer and to its stored board position and scale.
        if (currentPopup != null && currentPopup.GetComponent<PopupBubble>() != null)
        {
            pNpc.decalSortingLayer("Npc", 10);
            pNpc.decalLayer(session.getNpcPositionInQueue(pNpc));

            iTween.ScaleTo(pNpc.gameObject, pNpc.ScaleInBoard, 0.3f);
            iTween.MoveTo(pNpc.gameObject, pNpc.PositionInBoard, 0.3f);

          
            currentPopup.GetComponent<PopupBubble>().close();
            
            closePopup();
        }
    }
   

    /// <summary>
    /// Determines whether this instance is displaying weapon popup.
    /// </summary>
    public bool isDiplayingWeaponPopup()
    {
        // Counts as a weapon popup whenever the current popup carries a PopupBubble, guard bubbles
        // included.
        return currentPopup != null && currentPopup.GetComponent<PopupBubble>() != null;
    }

    /// <summary>
    /// Determines whether this instance is displaying popup.
    /// </summary>
    public bool isDiplayingPopup()
    {
        return currentPopup != null;
    }

    /// <summary>
    /// Determines whether this instance is displaying my weapon popup.
    /// </summary>
    public bool isDiplayingMyWeaponPopup(Npc pNpc)
    {
        // Matches the NPC by the name shown in the bubble against the NPC's name.
        return isDiplayingWeaponPopup() && currentPopup.GetComponent<PopupBubble>().npcName.text == pNpc.getName();
    }

    ////////////////////////// INVENTORY ///////////////////////////
    /// <summary>
    /// Displays the inventory.
    /// </summary>
    public void displayInventory()
    {
        // The black fade runs for 0.3 s while the camera move starts after 0.25 s, so the move
        // happens mostly under the fade.
        screenManager.displayBlackFade(0.3f);
        displayInventory(0.25f);
       
    }

    /// <summary>
    /// Displays the inventory.
    /// </summary>
    public void displayInventory(float pDelay)
    {
        // display inventory
        inventoryMode = true;

        
        gameView.bgTop.hideSunAndMoon();
        // The camera slides to x 9.85, where the inventory is shown.
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", 9.85f, "time", 0.5f, "easeType", "easeOutQuart", "delay", pDelay));

        inventory.initDisplay();
    }

    /// <summary>
    /// Hides the inventory.
    /// </summary>
    public void hideInventory()
    {
        // When the inventory was opened from the village and no item is held on the inventory
        // button, closing it returns to the village. Otherwise it returns to the board at camera x
        // 0.
        if (inventory.CameFromVillage && board.btInventory.getItem() == null)
        {
            inventoryMode = false;
            inventory.CameFromVillage = false;
            villageMode = true;
            btGameBackAction();
            
            screenManager.displayBlackFade(0.5f);
            
        }
        else
        {
            // Coming back to the board replays the session start check, so a full board still ends
            // the game and a pending opening message is still shown.
            StartCoroutine(displayNewGameSession());

            inventoryMode = false;


            // display inventory
            gameView.bgTop.mustShowSunAndMoon(session.getSeasonId());
            iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", 0, "time", 0.5f, "easeType", "easeOutQuart"));

            // The inventory button is closed only when it holds no item.
            if (board.btInventory.getItem() == null)
                board.btInventory.close();

            bubbleManager.displayAllLittleBubblesDirect();
        }
    }
    

    /// <summary>
    /// Displays the recap.
    /// </summary>
    public void displayRecap(float pDelay)
    {
        // Runs once per day: recapMode blocks repeat calls until hideRecap or another screen
        // clears it.
        if(!recapMode)
        {
            // save game before crash, while saveGame still runs outside the recap
            saveGame(true);

            recapMode = true;

            // On a normal day end (not game over) the game shows the day-completed message, pauses
            // the music, plays the level sound and checks the bet 0.3 s later.
            if (!gameIsOver())
            {
                displayTextMessage(LanguageManager.Instance.getString("day_completed"), 60);

                if(musicManager != null)
                    musicManager.pauseMusic();
                
                playSound(SoundManager.SOUND_ID.LEVEL_COMPLETE);

                Invoke("checkBet", 0.3f);
            }

            // The recap screen itself opens 1.5 s after pDelay.
            StartCoroutine(waitAndDisplayRecap(pDelay + 1.5f));
        }
    }

    public void showFullAdView()
    {
        // Same transition as displayVictory and displayGameOver, but it shows the full ad screen
        // and then an interstitial ad.
        recapMode = false;

        // hide recaps
        screenManager.hideCurrentScreen();

        // hide board
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", -9.85f, "y", 13.85f, "time", 0.01f, "easeType", "easeOutQuart"));

        screenManager.displayFullAdView();

        showInterstitialAds();
    }
    

    IEnumerator waitAndDisplayRecap(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        // If a popup is still open when the wait ends, the coroutine starts itself again with a 1
        // s delay until the slot is free.
        if (currentPopup == null)
        {
            recapMode = true;

            // hide board
            iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", 13.85f, "x", 0, "time", 1f, "easeType", "easeOutQuart"));
            screenManager.displayRecap(session);
            // The board view is hidden 1 s later, once the camera move up to y 13.85 is done.
            Invoke("hideGameView", 1f);
        }
        else
            StartCoroutine(waitAndDisplayRecap(1f));

        // Cleared on every pass, including the retry passes.
        duringTransition = false;
    }

    private void hideGameView()
    {
        gameView.bgTop.hideSunAndMoon();
        gameView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the recap.
    /// </summary>
    public void hideRecap()
    {
        //The transition during the change of age is not finished
        if (!villageMode)
        {

            // Advances to the next day. It only acts when coming from the board, because
            // displayVillage sets villageMode and a second call finds it already true.
            villageMode = true;
            duringTransition = false;
            screenManager.displayBlackFade(0.4f, 0f);


            recapMode = false;

            // hide recaps
            screenManager.hideCurrentScreen();

            // The top background is set for the next session id before startNewSession. The old
            // season id is read first so a season change can be detected below.
            gameView.bgTop.setDay(true, (short)(session.getId() + 1));
            short tSeasonId = session.getSeasonId();
            session.startNewSession((short)(session.getId() + 1));
            gameView.bgTop.mustShowSunAndMoon(session.getSeasonId());


            // process thief conditions
            if (nbThiefDays == 0 && thiefRewardType == -1)
            {
                // The thief was shown and no reward was chosen, so it is cleared and hidden.
                reinitThief();
                village.hideThief();
            }
            else if (nbThiefDays > 0)
                nbThiefDays--;
            else
            {
                // Random.Range with floats can return any value from 0 to 1. Example: after three
                // days without a thief the risk is 0.3, so about three days in ten it appears
                // next. With risk 0 it never does.
                if (thiefRisk > UnityEngine.Random.Range(0f, 1f))
                {
                    nbThiefDays = 0; // thief is there !!!
                    thiefRewardType = -1;
                    thiefRisk = 0;
                }
                else
                    incrementThiefRisk();
            }


            // Each new day starts with the bet reset.
            BetManager.Instance.reinitBet(-1, 0);


            // The integer Range excludes 3, so it yields 0, 1 or 2 and a bet is offered on one day
            // in three.
            mustCreateBet = UnityEngine.Random.Range(0, 3) == 0;

            if (tSeasonId != session.getSeasonId())
            {
                displayNewSeason(session.getSeasonId());
                // On a season change the village move waits 7 s, the lifetime of the season view
                // created by displayNewSeason.
                displayVillage(7, 0.01f, session.getListOfWaitingAndCurrentNpc());
                
                // The gift comes on days where the day count modulo four seasons' sessions is 1.
                // With N sessions per season that is days 1, 4N + 1, 8N + 1 and so on.
                if (Blacksmith.Instance.HasDoneTuto && Blacksmith.Instance.getDayFromBeginning() % (Session.NB_SESSION_PER_SEASON * 4) == 1)
                    Invoke("displayPopupHappyNewYear", 8f);
            }
            else
                displayVillage(0.1f, 0.01f, session.getListOfWaitingAndCurrentNpc());


            village.moveNpcFromPath(session.getListOfWaitingAndCurrentNpc());
            newSession = true;


            // Saved after the new session and thief state are set, so a reload starts on the new
            // day.
            saveGame();
        }
    }

    /// <summary>
    /// Grants one skill gem and shows it as a stone reward popup.
    /// </summary>
    private void displayPopupHappyNewYear()
    {
        addSkillGem(1);
        displayPopupRewardStoneComp(1, LanguageManager.Instance.getString("new_year"));
    }

    /// <summary>
    /// Adds the skill gem.
    /// </summary>
    /// <param name="pGem">P gem.</param>
    public void addSkillGem(int pGem)
    {
        // The gem count is kept as a short. The academy label in the village is refreshed, and so
        // is the academy screen when it is the screen currently shown.
        Blacksmith.Instance.setSkillGemNumber((short)(Blacksmith.Instance.getSkillGemNumber() + pGem));
        village.updateGemOnAcademy();

        if (screenManager.getCurrentScreen() != null && screenManager.getCurrentScreen().GetComponent<Academy>() != null)
            screenManager.getCurrentScreen().GetComponent<Academy>().updateSkillGem();
    }
    

    /// <summary>
    /// Hides the recap.
    /// </summary>
    public void hideRecapAdventurer(Session pSession)
    {
        // Swaps the current screen for the regular recap of the given session.
        screenManager.hideCurrentScreen();
        screenManager.displayRegularRecap(pSession);
    }

    /// <summary>
    /// The music stops, a sound plays, and a season view is shown at the centre of the camera.
    /// </summary>
    public void displayNewSeason(short pSeason)
    {       
        musicManager.pauseMusic();
        playSound(SoundManager.SOUND_ID.WEAPON_LEGENDARY, 0.2f);
        SeasonChangeView tSeasonChangeView = Instantiate(seasonChangeVIewPrefab) as SeasonChangeView;

        tSeasonChangeView.transform.parent = Camera.main.transform;
        tSeasonChangeView.transform.setXYLocalPositions(0, 0);
        tSeasonChangeView.displaySeason(pSeason);

        // Le timing des animation a déjà été pris en compte c'est assez bien gérer.
        iTween.FadeFrom(tSeasonChangeView.gameObject, iTween.Hash("amount", 0f, "time", 1f));
        // The view fades in over 1 s, starts fading out at 6 s for 1 s, and is destroyed at 7 s.
        iTween.FadeTo(tSeasonChangeView.gameObject, iTween.Hash("amount", 0f, "time", 1f, "delay", 6.0f));
        Destroy(tSeasonChangeView.gameObject, 7f);
    }

    /// <summary>
    /// Shows the village, pauses play and moves the camera to x -9.85, y 1. It runs both at day
    /// start and when leaving the board with the back button, and it asks for a cloud save each
    /// time.
    /// </summary>
    public void displayVillage(float pDelay, float pSpeed, List<short> pNpc)
    {
        if (musicManager != null)
            musicManager.playMenuMusic();

        village.gameObject.SetActive(true);
        screenManager.hideCurrentScreen();
        
        villageMode = true;
        pause = true;

        village.init(session);
        displayVillageDetails();

        // checkQuestsAndEvents runs when this camera move ends, so quests and tutorial popups
        // appear only once the village is in view.
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", -9.85f, "y", 1f, "time", pSpeed, "easeType", "easeOutQuad", "delay", pDelay, "onComplete", "checkQuestsAndEvents", "onCompleteTarget", this.gameObject));
        village.displayNpc(pNpc);

        // The inventory button shows only from the shop unlock level on.
        board.btInventory.gameObject.SetActive(Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_SHOP);

        saveGame(true);
    }

    /// <summary>
    /// Resumes the music, shows the village buttons, hides the board view and validates quests
    /// against the XP gauge. It then checks rewards and tutorial events, each of which may queue a
    /// popup.
    /// </summary>
    private void checkQuestsAndEvents()
    {
        musicManager.resumeMusic();

        village.displayButtons();
        gameView.gameObject.SetActive(false);
        questPanel.validQuests(village.xpGauge);

        // gem for early adopter
        if (Blacksmith.Instance.HasDoneTuto && !Blacksmith.Instance.HasReceiveEarlyAdopter)
        {
            displayPopupRewardStoneComp(2, LanguageManager.Instance.getString("early_adopter"));
            addSkillGem(2);
        }

        // Set even when the reward was not given, so the early adopter gems can only be granted on
        // the first check, and only if the tutorial is already done then.
        Blacksmith.Instance.HasReceiveEarlyAdopter = true;

        // tuto
        if (!session.hasDoneTuto() && session.getCurrentTutoState() == 0)
        {
            // Tutorial state 0 greets a new player and marks the play button.
            displayPopupTutoEvent("tuto_event_title", "introduction", null);
            village.btPlay.displayExclamationMark(true);
        }

        // Each unlock notice shows once: the seen flag is set the first time the level threshold
        // is reached.
        if (Blacksmith.Instance.hasSeenContract == false && Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_QUEST)
        {
            village.btQuest.displayExclamationMark(true);
            Blacksmith.Instance.hasSeenContract = true;

            displayPopupTutoEvent("tuto_event_title", "contracts_panel", null);
        }

        if (Blacksmith.Instance.hasSeenKorek == false && Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_KOREK)
        {
            village.btAcademy.displayExclamationMark(true);
            Blacksmith.Instance.hasSeenKorek = true;

            displayPopupTutoEvent("tuto_event_title", "event_buy_chest", null);
        }
    }

    public void updateGemOnAcademy()
    {
        village.updateGemOnAcademy();
    }

    /// <summary>
    /// Lets the village refresh its details from the current session.
    /// </summary>
    private void displayVillageDetails()
    {
        village.displayDetails(session);
    }

    /// <summary>
    /// Academy, options, bank and stats screens all open through ScreenManager and then hide the
    /// village.
    /// </summary>
    public void displayAcademy()
    {
        screenManager.displayAcademy();
        hideVillage();
    }

    public void displayOptions()
    {
        screenManager.displayOptions();
        hideVillage();
    }

    /// <summary>
    /// Displays the final victory panel.
    /// </summary>
    public void displayVictory()
    {                
        // Clears recapMode, hides the recap, and jumps the camera to x -9.85, y 13.85 in 0.01 s
        // before the final screen is shown.
        recapMode = false;

        // hide recaps
        screenManager.hideCurrentScreen();

        // hide board
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", -9.85f, "y", 13.85f, "time", 0.01f, "easeType", "easeOutQuart"));

        screenManager.displayVictory();
    }

    /// <summary>
    /// Displays the game over panel.
    /// </summary>
    public void displayGameOver()
    {
        recapMode = false;

        // hide recaps
        screenManager.hideCurrentScreen();

        // hide board
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", -9.85f, "y", 13.85f, "time", 0.01f, "easeType", "easeOutQuart"));

        screenManager.displayGameOver();
    }

    public void displayBankView()
    {
        screenManager.displayBank();
        hideVillage();
    }

    public void displayStats()
    {
        screenManager.displayStats();
        hideVillage();
    }

    /// <summary>
    /// Moves the sun back to x -1.5 and the moon to x 1.7 and hides both, so the next screen starts
    /// them from the same place.
    /// </summary>
    private void hideVillage()
    {
        gameView.bgTop.sun.transform.localPosition = new Vector3(-1.5f, gameView.bgTop.sun.transform.localPosition.y, gameView.bgTop.sun.transform.localPosition.z);
        gameView.bgTop.moon.transform.localPosition = new Vector3(1.7f, gameView.bgTop.moon.transform.localPosition.y, gameView.bgTop.moon.transform.localPosition.z);
        gameView.bgTop.hideSunAndMoon();
        village.gameObject.SetActive(false);
    }

    /// <summary>
    /// Displays the main game.
    /// </summary>
    public void displayGame()
    {       
        // The camera jumps back to the board at x 0, y 1 after 0.5 s, under the 0.3 s black fade.
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", 0f, "y", 1f, "time", 0.01f, "easeType", "easeOutQuart", "delay", 0.5f));

        screenManager.displayBlackFade(0.3f);

        // At tutorial state 16 with Mineral Master already learned, the tutorial is advanced
        // before the board opens.
        if (!session.hasDoneTuto() && session.getCurrentTutoState() == 16) 
        {
            if (Blacksmith.Instance.getSkillLevel((short)Constants.SKILL_ID.MINERAL_MASTER) >= 1) // convering special quest to normal quest
            {
                session.updateAndCheckTuto();
            }
        }

        // true makes the board open with the session start check and its opening message.
        initDisplayGame(true);
        village.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pauses play and leaves village and inventory mode. The HUD init coroutine starts only on the
    /// first call, then the game view is shown with the music that fits the session.
    /// </summary>
    public void initDisplayGame(bool pDisplayMessageBossAndAdventurer)
    {
        pauseGame();
        villageMode = false;
        inventoryMode = false;



        if (!isStarted)
        {
            StartCoroutine(init());
            board.gameObject.SetActive(true);
        }
            
        // display gameView
        gameView.gameObject.SetActive(true);
        gameView.bgTop.sun.transform.localPosition = new Vector3(-1.5f, gameView.bgTop.sun.transform.localPosition.y, gameView.bgTop.sun.transform.localPosition.z);
        gameView.bgTop.moon.transform.localPosition = new Vector3(1.7f, gameView.bgTop.moon.transform.localPosition.y, gameView.bgTop.moon.transform.localPosition.z);


        if(musicManager != null)
        {
            // A boss id other than -1 selects the boss music.
            if(session.getBossId() != -1)
                musicManager.playBossMusic();
            else
                musicManager.playGameMusic();      
        }

        if (pDisplayMessageBossAndAdventurer)
            StartCoroutine(displayNewGameSession());
    }


    /// <summary>
    /// Displays the boss message.
    /// </summary>
    public IEnumerator displayNewGameSession()
    {
        // After a one-second wait, a full board ends the game at once. Otherwise NPC positions are
        // updated, and at the start of a new session one message is shown, chosen in this order:
        // tutorial, boss, adventurer, then a pending bet.
        yield return new WaitForSeconds(1);

        if (board.boardIsFull())
            makeGameOver();
        else
        {
            session.updateNpcsPosition();
            // newSession is set by startVillage and hideRecap and cleared below, so the opening
            // message shows once per day even though hideInventory starts this coroutine again.
            if (newSession)
            {
                if (!session.hasDoneTuto())
                {
                    session.currentPopupTuto = Instantiate(session.popupTutoPrefab) as PopupTuto;
                    session.currentPopupTuto.init(session.getCurrentTutoState(), 2);
                }
                else if (session.getBossId() != -1)
                    session.displayBossMesssage();
                else if (session.isAdventurerSession())
                {
                    displayTextMessage(LanguageManager.Instance.getString("help_adventurer"), 50);
                    playSound(SoundManager.SOUND_ID.EPIC_QUEST);
                }
                else if (mustCreateBet)
                {
                    displayPopupBetInit();
                    // mustCreateBet is only used up when no earlier branch won, so a boss or
                    // adventurer day leaves it set for a later session start.
                    mustCreateBet = false;
                }
             
                // not change this code or elsequence gestion !!!
                newSession = false;
            }
        }
    }

    public bool isInInventory()
    {
        return inventoryMode;
    }

    public bool isDuringRecap()
    {
        return recapMode;
    }

    /// <summary>
    /// Does nothing when the same slot is set again. Otherwise the board cursor is hidden for null,
    /// or moved onto the slot.
    /// </summary>
    public void setCurrentSlot(Slot pSlot)
    {
        if (currentSlot != pSlot)
        {
            if (pSlot == null)
                board.cursor.gameObject.SetActive(false);
            else
            {
                board.cursor.gameObject.SetActive(true);
                board.cursor.transform.position = pSlot.transform.position;
            }

            currentSlot = pSlot;
        }
    }

    public Slot getCurrentSlot()
    {
        return currentSlot;
    }

    /// <summary>
    /// Adds the gold.
    /// </summary>
    /// <param name="pGoldToAdd">P gold to add.</param>
    /// <param name="pPosition">P position.</param>
    public void addGold(int pGoldToAdd, Vector3 pPosition)
    {
        // Gold is added first, and all labels are refreshed at the end.
        PlayerInfo.Instance.addGold(pGoldToAdd);

        // display message
        if (pPosition != Vector3.zero)
        {
            // A zero position skips the floating message; displayNewLegendaryRecipe passes
            // Vector3.zero for that reason. Otherwise the message restarts at 0.1 scale, one unit
            // up and right of the position, fades in, rises 0.5 over 2.5 s and fades out from 1 s.
            iTween.Stop(gameView.goldMessage.gameObject);

            // src
            gameView.goldMessage.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            gameView.goldMessage.transform.position = new Vector3(pPosition.x + 1, pPosition.y + 1, pPosition.z);

            gameView.goldMessage.setTextDirect(pGoldToAdd);
            iTween.FadeTo(gameView.goldMessage.gameObject, iTween.Hash("amount", 1f, "time", 0.1f));
            iTween.MoveBy(gameView.goldMessage.gameObject, iTween.Hash("y", 0.5f, "time", 2.5f, "delay", 0.05f));
            iTween.FadeTo(gameView.goldMessage.gameObject, iTween.Hash("amount", 0f, "time", 1.5f, "delay", 1f));
        }

        // A zero amount still refreshes the labels but plays no sound.
        if (pGoldToAdd != 0)
            playSound(SoundManager.SOUND_ID.BUY_SELL);

        updateGold();
    }

    /// <summary>
    /// Writes the PlayerInfo gold to the board view, the inventory (when created) and the village.
    /// </summary>
    public void updateGold()
    {
        gameView.goldValue.setText(PlayerInfo.Instance.getGold());

        if (inventory != null)
            inventory.goldValue.setText(PlayerInfo.Instance.getGold());

        village.goldValue.setText(PlayerInfo.Instance.getGold());
    }

    /// <summary>
    /// Adds to score.
    /// </summary>
    /// <param name="pScoreToAdd">P score to add.</param>
    /// <param name="pPosition">P position.</param>
    public void addToScore(int pScoreToAdd, Vector3 pPosition)
    {
        // The message grows with the points: 50 + points / 100 in integer steps, capped at 150.
        // For example, 2500 points give size 75, and 10000 or more give 150.
        int tFontSize = 50 + pScoreToAdd / 100;

        if (tFontSize > 150)
            tFontSize = 150;

        gameView.scoreMessage.fontSize = tFontSize;
        gameView.scoreMessage.color = Color.black;
        // The score changes before the floating message is drawn and the achievement check reads
        // it.
        addScoreDirect(pScoreToAdd);

        iTween.PunchScale(gameView.scoreValue.gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "time", 0.5f));

        // display message
        // src
        gameView.scoreMessage.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        gameView.scoreMessage.transform.position = new Vector3(pPosition.x, pPosition.y + 1, pPosition.z);

        gameView.scoreMessage.text = "+" + pScoreToAdd;

        iTween.Stop(gameView.scoreMessage.gameObject);
        iTween.FadeTo(gameView.scoreMessage.gameObject, iTween.Hash("amount", 1f, "time", 0.1f));
        iTween.MoveBy(gameView.scoreMessage.gameObject, iTween.Hash("y", 0.5f, "time", 2.5f, "delay", 0.05f));
        iTween.FadeTo(gameView.scoreMessage.gameObject, iTween.Hash("amount", 0f, "time", 1.5f, "delay", 1f));

        // Achivement
        AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.MILLIONAIRE, score);

    }

    public void addScoreDirect(int pScoreToAdd)
    {
        // An addition that would reach SCORE_MAX is skipped whole rather than clamped, so the
        // score keeps its old value. The label is refreshed either way.
        if (score + pScoreToAdd < Constants.SCORE_MAX)
            score += pScoreToAdd;
        gameView.scoreValue.setTextDirect(score);
    }

    public int getScore()
    {
        return score;
    }

    /// <summary>
    /// Displays the text message.
    /// </summary>
    /// <param name="pText">P text.</param>
    public void displayTextMessage(string pText, int pFontSize)
    {
        // Both overloads parent the message to this object at local x 0, y 0 and play the
        // notification sound.
        TextMessage tMessage = Instantiate(textMessagePrefab) as TextMessage;
        tMessage.transform.parent = transform;
        tMessage.transform.setXYLocalPositions(0, 0);
        tMessage.init(pText, pFontSize);

        playSound(SoundManager.SOUND_ID.NOTIFICATION);
    }

    /// <summary>
    /// Displays the text message.
    /// </summary>
    /// <param name="pText">P text.</param>
    public void displayTextMessage(string pText)
    {
        TextMessage tMessage = Instantiate(textMessagePrefab) as TextMessage;
        tMessage.transform.parent = transform;
        tMessage.transform.setXYLocalPositions(0, 0);
        tMessage.init(pText);

        playSound(SoundManager.SOUND_ID.NOTIFICATION);
    }

    /// <summary>
    /// Displays the new opening day message.
    /// </summary>
    public void displayNewOpeningDay(short pOldDay, short pNewDay)
    {
        // Shows the old day number one unit down, then after 1.5 s swaps the same message to the
        // new day with a vertical punch.
        TextMessage tMessage = Instantiate(textMessagePrefab) as TextMessage;
        tMessage.transform.parent = transform;
        tMessage.transform.setXYLocalPositions(0, -1);     
        tMessage.init(LanguageManager.Instance.getString("opening_day") + " " + pOldDay, 40, 4f);

        playSound(SoundManager.SOUND_ID.NOTIFICATION);

        StartCoroutine(waitAndChangeMessage(tMessage, LanguageManager.Instance.getString("opening_day") + " " + pNewDay, 1.5f));
    }

    IEnumerator waitAndChangeMessage(TextMessage pTextMessage, string pString, float pDelay)
    {

        yield return new WaitForSeconds(pDelay);
        iTween.PunchScale(pTextMessage.message.gameObject, iTween.Hash("y", 0.3f, "time", 0.5f));
        pTextMessage.message.text = pString;

        
    }

    /// <summary>
    /// Displays the satisfaction message.
    /// </summary>
    public void displaySatisfactionMessage(string pText, int pValue, float pDelay)
    {
        SatisfMessage tMessage = Instantiate(satisfactionMessagePrefab) as SatisfMessage;
        tMessage.init(pText, pValue, pDelay);
    }

    /// <summary>
    /// Besides hiding the dark background, this also clears the pause flag.
    /// </summary>
    private void hideBlackTranssparentBG()
    {
        screenManager.hideBG();
        pause = false;
    }



    ////---------------------------- Save Game ---------------------------------------------------////
    /// <summary>
    ///  Sauvegarde la partie courante afin de pouvoir annuler les actions après une mauvaise fusion
    /// </summary>
    public void saveForUndo()
    {
        // During the tutorial the board and game data are saved before every turn so undo can
        // restore them. After the tutorial a full save runs on turns 3, 6, 9 and so on, skipped
        // while a fusion is running.
        if (!session.hasDoneTuto())
        {
            board.saveBoard();
            saveCurrentGameData();
        }
        else if(session.getNbTurn() % 3 == 0 && !board.isDuringFusion())
        {
            saveGame();
        }
    }

    /// <summary>
    /// Restaure la partie d'avant le dernier tour joué 
    /// </summary>
    public void undo()
    {
        // Empties the board, refills it from the last saved board, then restores score, lives,
        // minerals, molds and thief state from the saved game data.
        board.destroyAllElement(true);
        board.fillElementWithSave();
        loadGameDataFromSave();
    }


    /// <summary>
    /// Saves the game.
    /// </summary>
    public void saveGame()
    {
        saveGame(false);
    }

    /// <summary>
    /// Saves the game.
    /// </summary>
    public void saveGame(bool pSaveInTheCloud)
    {
        // Nothing is saved during the recap or before the tutorial is done. Board, session and
        // inventory are written only after the board HUD has been set up.
        if (!isDuringRecap() && Blacksmith.Instance.HasDoneTuto)
        {
            // we save game if game is started
            if (isStarted)
            {
                board.saveBoard();
                session.saveSession();
                inventory.saveInventoryAndShop();
                saveCurrentGameData();
                nbSave++;
            }

            // save hail
            Blacksmith.Instance.saveData();
            // The cloud flag needs social use to be allowed and either an explicit request or
            // nbSave at a multiple of 5. Before the game starts nbSave stays 0, so every save
            // there qualifies.
            PlayerInfo.Instance.saveCurrentData(PlayerInfo.Instance.canUseSocial() && (pSaveInTheCloud || nbSave % 5 == 0));
        }
    }

    /// <summary>
    /// Enregistre les minéraux du gun, les molds et le score/// </summary>
    private void saveCurrentGameData()
    {
        // Save minéraux
        JSONNode tJsonNode = JSONClass.Parse("{}");
        // Writes the keys loadGameDataFromSave reads: life, score, five gun minerals, three molds
        // and the three thief values.
        tJsonNode["life"].AsInt = life;
        tJsonNode["score"].AsInt = score;

        for (int i = 0; i <= 4; i++)
        {
            tJsonNode["mineralsGun"][i].AsInt = board.mineralGun.mineralsQueue[i].getNature();
        }

        
        for(int i = 0; i < 3; i++)
        {
            // Molds are written only when the mold list exists; otherwise the molds key is left
            // out.
            if(board.slotMolds.getMolds() != null)
                tJsonNode["molds"][i].AsInt = board.slotMolds.getMolds()[i].getType();
        }


        // Thief persistence
        tJsonNode["thiefDays"].AsInt = nbThiefDays;
        tJsonNode["thiefReward"].AsInt = thiefRewardType;
        tJsonNode["thiefRisk"].AsFloat = thiefRisk;

        // The JSON text is stored in PlayerInfo, which saveCurrentData and loadGameDataFromSave
        // both use.
        PlayerInfo.Instance.setGameData(tJsonNode.ToString());
    }

    /// <summary>
    /// After a 0.5 s wait, the spell message is shown at the camera centre at z 0, the board plays
    /// its spell effect from there, and the screen darkens. hideBG then receives 1.5 and 2; the
    /// potion version below passes 1.5 and 0.8.
    /// </summary>
    public IEnumerator displaySpellCastMessage(Sprite pSprite)
    {
       
        yield return new WaitForSeconds(0.5f);

        SpellCastMessage message = Instantiate(spellMessagePrefab) as SpellCastMessage;


        message.transform.parent = null;
        message.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);

        message.displaySpell(pSprite);

        board.displayUseSpell(message.transform.position);
       
        playSound(SoundManager.SOUND_ID.SPELL_CAST);

        screenManager.displayBlackTransparentBG();
        screenManager.hideBG(1.5f, 2f);
    }

    public IEnumerator displayPotionDrunkMessage(Sprite pSprite)
    {

        yield return new WaitForSeconds(0.5f);

        PotionDrunk message = Instantiate(potionDrunkPrefab) as PotionDrunk;


        message.transform.parent = null;
        message.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);

        message.displaySpell(pSprite);

        board.displayUsePotion(message.transform.position);

        playSound(SoundManager.SOUND_ID.DRINK_POTION);

        screenManager.displayBlackTransparentBG();
        screenManager.hideBG(1.5f, 0.8f);
    }

    public bool gameHasStarted()
    {
        return isStarted;
    }

    /// <summary>
    /// Gets the inventory.
    /// </summary>
    public Inventory getInventory()
    {
        return inventory;
    }

    /// <summary>
    /// Gets the nb life.
    /// </summary>
    public short getNbLife()
    {
        return life;
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    public void playSoundForced(SoundManager.SOUND_ID pSound)
    {
        // Passes pitch 1 straight to the two-argument playSound, so the isLoaded test is skipped.
        playSound(pSound, 1);
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    public void playSound(SoundManager.SOUND_ID pSound)
    {
        // Sounds requested before isLoaded is set are dropped.
        if (isLoaded)
        {
            playSound(pSound, 1);
        }
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    public void playSoundDelay(SoundManager.SOUND_ID pSound, float pDelay)
    {
        if (musicManager != null && isLoaded)
        {
            musicManager.playSoundDelay(pSound, pDelay);
        }
    }

    /// <summary>
    /// This pitch overload skips the isLoaded test, unlike the one above.
    /// </summary>
    public void playSoundDelay(SoundManager.SOUND_ID pSound, float pDelay,float pPitch)
    {
        if (musicManager != null)
        {
            musicManager.playSoundDelay(pSound, pDelay, pPitch);
        }
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    public void playSound(SoundManager.SOUND_ID pSound, float pitch)
    {
        if (musicManager != null)
        {
            musicManager.playSound(pSound, pitch);
        }
    }

    /// <summary>
    /// Gets the game view.
    /// </summary>
    public GameView getGameView()
    {
        return gameView;
    }

    public void checkBet()
    {
        // Bets on burn slots and empty boards are judged from the board now. Gem-only and
        // magic-only bets keep the state BetManager tracked during the day.
        if (BetManager.Instance.isOfType(Constants.BET_TYPE_ID.NO_BURN_SLOT))
            BetManager.Instance.setBetValid(board.hasNoBurnSlot());
        else if (BetManager.Instance.isOfType(Constants.BET_TYPE_ID.NO_WEAPONS_ON_BOARD))
            BetManager.Instance.setBetValid(board.nbWeaponOnBoard() <= 0);
        else if (BetManager.Instance.isOfType(Constants.BET_TYPE_ID.ONLY_WEAPON_GEM) || BetManager.Instance.isOfType(Constants.BET_TYPE_ID.ONLY_WEAPON_MAGIC))
            BetManager.Instance.setBetValid(BetManager.Instance.BetStillValid);

        if (BetManager.Instance.betIsValid())
        {
            // The gold is added at once at the camera position. The reward popup follows after 1
            // s.
            addGold(BetManager.Instance.BetValue, Camera.main.transform.position);

            Invoke("invokeRewardBet", 1);

            // Achivement
            Blacksmith.Instance.incrementNbBetWon();

        }
    }

    void invokeRewardBet()
    {
        displayPopupRewardGold(BetManager.Instance.BetValue, LanguageManager.Instance.getString("bet_won"));
        playSound(SoundManager.SOUND_ID.USE_STONE);
    }

    private byte[] takeScreenshort(int pLeft, int pTop, int pWidth, int pHeight)
    {
        // ReadPixels copies from the current render target in pixels. The caller waits for the end
        // of the frame first so the finished frame is read.
        Texture2D tex = new Texture2D(pWidth, pHeight, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(pLeft, pTop, pWidth, pHeight), 0, 0);
        tex.Apply();

        byte[] png = tex.EncodeToPNG();
        // The texture is only needed for the PNG; its native memory is freed at once.
        Destroy(tex);
        return png;
    }

    /// <summary>
    /// Take a screenshot and post it to facebook.
    /// </summary>
    /// <returns>The screenshot to facebook.</returns>
    /// <param name="pButton">P button.</param>
    /// <param name="pText">P text.</param>
    public IEnumerator takeScreenshotToFacebook(buttonScreenFacebook pButton, string pText, int pLeft, int pTop, int pWidth, int pHeight)
    {
        // Waits for the frame to finish, captures the given pixel rectangle as PNG bytes and posts
        // it with the message and an app link to the player's photos. The answer goes to
        // takeScreenshotToFacebookCallback.
        yield return new WaitForEndOfFrame();
        byte[] screenshot = takeScreenshort(pLeft, pTop, pWidth, pHeight);

        var wwwForm = new WWWForm();

        wwwForm.AddField("message", pText);
        wwwForm.AddField("link", "http://apps.facebook.com/" + FB.AppId);

        wwwForm.AddBinaryData("image", screenshot, "PuzzleForge2.png");

        // Facebook
        FB.API("me/photos", Facebook.HttpMethod.POST, this.takeScreenshotToFacebookCallback, wwwForm);
    }

    private void takeScreenshotToFacebookCallback(FBResult result)
    {
        if (result != null)
        {
            // The result text is parsed as JSON. A cancelled key means the player backed out, an
            // error key means it failed, and anything else counts as sent.
            JSONNode tJsonNode = JSON.Parse(result.Text);
            //Analyse de la requête
            if (tJsonNode["cancelled"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_cancel"));
            }
            else if (tJsonNode["error"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_error"));
            }
            else
            {
                screenManager.displayWhiteFlashTransparentBG();
                displayTextMessage(LanguageManager.Instance.getString("picture_sent"));

            }
        }
    }
    /// <summary>
    /// Post a message on Feed
    /// </summary>
    /// <param name="pMessage">P message.</param>
    public void feedToFacebook(string pMessage)
    {
        // Posts pMessage to the player's feed with the localised link name and the icon from
        // Constants. appFeedCallback reports the outcome.
        FB.Feed(
           "",
           "",
            LanguageManager.Instance.getString("feed_score_link"),
            pMessage,
            "",
            Constants.URL_ICON,
            "",
            "",
            "",
            "",
            null,
            appFeedCallback
        );
    }
    /// <summary>
    /// Call back depuis un feed facebook
    /// </summary>
    /// <param name="result">Result.</param>
    private void appFeedCallback(FBResult result)
    {
        if (result != null)
        {
            JSONNode tJsonNode = JSON.Parse(result.Text);
            //Analyse de la requête
            if (tJsonNode["cancelled"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_cancel"));
            }
            else if (tJsonNode["error"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_error"));
            }
            else
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_sent"));

            }
        }
    }

    /// <summary>
    /// Challenges the weapon facebook.
    /// </summary>
    public void challengeWeaponFacebook(string pName, int pPrice)
    {       
        string tText = LanguageManager.Instance.getString("challenge_weapon");
        // The localised text holds "@" for the weapon name and "£" for the price. For example,
        // name Axe and price 300 put Axe and 300 in their places.
        tText = tText.Replace("@", pName);
        tText = tText.Replace("£", pPrice.ToString());

        FB.AppRequest(
                    tText,
                    null,
                    null,
                    null,
                    null,
                    "{\"challenge_score\":" + pPrice.ToString() + "}",
                    LanguageManager.Instance.getString("challenge_weapon_title"),
                    appRequestChallengeCallback
                );
    }

    /// <summary>
    /// Shares to facebook.
    /// </summary>
    public void shareToFacebook()
    {
        Facebook.FacebookDelegate function =  new Facebook.FacebookDelegate(appRequestShareCallback);

        FB.AppRequest(
                LanguageManager.Instance.getString("share_with_friends"),
                null,
                null,
                null,
                null,
                "",
				"",
                function

            );
    }

    private void appRequestChallengeCallback(FBResult result)
    {
        if (result != null)
        {
            JSONNode tJsonNode = JSON.Parse(result.Text);
            //Analyse de la requête
            if (tJsonNode["cancelled"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_cancel"));
            }
            else if (tJsonNode["error"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_error"));
            }
            else if (tJsonNode["request"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_sent"));

            }
        }
    }

    private void appRequestShareCallback(FBResult result)
    {
        if (result != null)
        {
            JSONNode tJsonNode = JSON.Parse(result.Text);
            //Analyse de la requête
            if (tJsonNode["cancelled"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_cancel"));
            }
            else if (tJsonNode["error"] != null)
            {
                displayTextMessage(LanguageManager.Instance.getString("missive_error"));
            }
            else if (tJsonNode["request"] != null)
            {

                // A sent share closes the current popup if it is a Popup and marks the share
                // button done. It records the share in PlayerInfo, then grants 200 gold.
                if (currentPopup != null && currentPopup.GetComponent<Popup>() != null)
                    currentPopup.GetComponent<Popup>().close();

                ButtonShareFacebook tButton = FindObjectOfType(typeof(ButtonShareFacebook)) as ButtonShareFacebook;
                if(tButton != null)
                    tButton.shareIsdone();

                PlayerInfo.Instance.hasShareOnFacebook();

                displayPopupRewardGold(200, LanguageManager.Instance.getString("missive_sent") );
                // Gold goes straight to PlayerInfo here, so no floating message or sound plays;
                // updateGold then refreshes the labels.
                PlayerInfo.Instance.addGold(200);

                updateGold();
            }
        }
    }

    /// <summary>
    /// Charge la prochaine pub au milieu du jeu
    /// </summary>
    public void cacheInterstitialAds()
    {
        // Asks the ad service to preload an interstitial for the default location.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }

    /// <summary>
    /// Affiche la pub au milieu du jeu, puis charge la prochaine
    /// </summary>
    public void showInterstitialAds()
    {
        // Shows the preloaded interstitial and starts loading the next one right away.
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        cacheInterstitialAds();
    }

    /// <summary>
    /// Gets or sets the tuto event to show.
    /// </summary>
    /// <value>The tuto event to show.</value>
    public string TutoEventToShow
    {
        get
        {
            return tutoEventToShow;
        }
        set
        {
            tutoEventToShow = value;
        }
    }

    public bool getVillageMode()
    {
        return villageMode;
    }
    #region saveInTheCloud
    public void displaySaveInTheCloudIcon()
    {
        // The icon is shown 1.5 units in from the left edge and 0.5 up from the bottom.
        saveInTheCloudIcon.gameObject.SetActive(true);

        saveInTheCloudIcon.transform.setXYLocalPositions(TuesdayCamera.getXLeftBorder() + 1.5f, TuesdayCamera.getYBottomBorder() + 0.5f);

        // Fondu en entrée et sortie
        iTween.FadeUpdate(saveInTheCloudIcon.gameObject, 1f, 0.01f);
        // It starts at full opacity and fades to 0 over 1 s. It is switched off after 2 s.
        iTween.FadeTo(saveInTheCloudIcon.gameObject, iTween.Hash("a", 0, "time", 1));
        Invoke("hideSaveInTheCloudIcon", 2f);
    }

    public void hideSaveInTheCloudIcon()
    {
        iTween.Stop(saveInTheCloudIcon.gameObject);
        saveInTheCloudIcon.gameObject.SetActive(false);
    }
    #endregion

    /*-------- Thief -------------*/
    /// <summary>
    /// Validates the thief.
    /// </summary>
    /// <param name="pNbday">P nbday.</param>
    public void validateThief(int pNbday, int pRewardType)
    {
        // Starts the thief countdown with the chosen reward, clears the risk, hides the thief and
        // saves.
        nbThiefDays = pNbday;
        thiefRewardType = pRewardType;
        thiefRisk = 0;

        village.hideThief();
        saveGame();
    }

    public int getThiefNbDays()
    {
        return nbThiefDays;
    }

    public int getThiefReward()
    {
        return thiefRewardType;
    }

    public float getThiefRisk()
    {
        return thiefRisk;
    }

    public void incrementThiefRisk()
    {
        // No upper cap is applied here. hideRecap resets the risk to 0 when the thief appears.
        thiefRisk += 0.1f;
    }

    public void reinitThief()
    {
        // Back to the not-shown state, saved at once.
        nbThiefDays = -1;
        thiefRewardType = -1;
        thiefRisk = 0;
        saveGame();
    }

    /*-------- Legendary Recipe -------------*/
    public void displayNewLegendaryRecipe()
    {
        // When at least one legendary weapon is available, one part of a random weapon's recipe is
        // unlocked and shown. Otherwise 1000 gold is given.
        List<short> tListOfAvailableWeapons = Blacksmith.Instance.getListOfLegendaryWeaponAvailableForRecipe();

        if (tListOfAvailableWeapons.Count > 0)
        {
            // After Shuffle reorders the list, the first entry is the chosen weapon.
            tListOfAvailableWeapons.Shuffle();

            short tWeaponId = tListOfAvailableWeapons[0];

            LegendaryRecipe tLegendaryRecipeView = Instantiate(recipeViewPrefab) as LegendaryRecipe;
            tLegendaryRecipeView.init(tWeaponId);



            bool[] tRecipeArray = Blacksmith.Instance.getLegendaryRecipeBoolArray(tWeaponId);
            short tNewPartIndex = tLegendaryRecipeView.getNewPartIndex(tRecipeArray);

            tLegendaryRecipeView.displayDiscoverPart(tNewPartIndex);
            tLegendaryRecipeView.transform.setXYPositions(Camera.main.transform.position.x, Camera.main.transform.position.y);
            Blacksmith.Instance.unlockRecipePart(tWeaponId, tNewPartIndex);

            // The recipe view holds the popup slot while its animation runs, and it is saved right
            // after the part is unlocked.
            currentPopup = tLegendaryRecipeView.transform;

            saveGame();

            StartCoroutine(waitAndDisplayStatForLegendaryUnlocked(tLegendaryRecipeView, tWeaponId));
            
        }
        else
        {
            // The gold reward uses Vector3.zero so addGold skips its floating message.
            displayPopupRewardGold(1000, LanguageManager.Instance.getString("quest_completed"));
            addGold(1000, Vector3.zero);
        }       
    }
    
    IEnumerator waitAndDisplayStatForLegendaryUnlocked(LegendaryRecipe pRecipeView, short pWeaponId)
    {
        // Timeline: at 2.2 s the view darkens, the camera shakes and the stats screen opens; at
        // 3.0 s the legendary tab shows; at 4.0 s the discovered part flies to the weapon's
        // button; 0.3 s later the effect plays and the count updates; 1.2 s after that the recipe
        // is shown.
        yield return new WaitForSeconds(2.2f);
        pRecipeView.changeBGColor(new Color(0f, 0f, 0f, 0.5f));
        
        // effet de secousse
        iTween.PunchPosition(Camera.main.gameObject, iTween.Hash("y", 0.5f, "time", 0.5f));

        displayStats();
        pRecipeView.displayDiscoverRecipeFloating();
        Stats tStats = screenManager.getCurrentScreen().GetComponent<Stats>();

        yield return new WaitForSeconds(0.8f);
        tStats.display((int)Constants.STAT_ID.LEGENDARY);

        // menu entry 2 holds the legendary weapons list, which finds the button for this weapon.
        buttonLegentaryUnknown tButtonBtWeapon = tStats.menu[2].GetComponent<LegendaryWeapons>().findPageOfWeapon(1, pWeaponId);
        // The button first shows one part fewer than known, so the count can rise when the part
        // lands.
        tButtonBtWeapon.updateNumberRecipe((short)(tButtonBtWeapon.getNbPartsKnown() - 1) );

        yield return new WaitForSeconds(1f);

        // Both objects are tested because the stats screen may have been closed during the waits.
        if (pRecipeView != null && tButtonBtWeapon != null)
        {

            iTween.Stop(pRecipeView.discoverSpriteRenderer.gameObject);       
            iTween.MoveTo(pRecipeView.discoverSpriteRenderer.gameObject, iTween.Hash("position", tButtonBtWeapon.transform.position, "time", 0.4f));
            iTween.ScaleTo(pRecipeView.discoverSpriteRenderer.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.4f));

            yield return new WaitForSeconds(0.3f);
            // animation fx
            Instance.playSound(SoundManager.SOUND_ID.CREATE_WEAPON);
            pRecipeView.displayFX(tButtonBtWeapon.transform.position);
            tButtonBtWeapon.updateNumberRecipe(tButtonBtWeapon.getNbPartsKnown());


            iTween.PunchScale(tButtonBtWeapon.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f));
            Destroy(pRecipeView.gameObject, 1.5f);

            yield return new WaitForSeconds(1.2f);
            tButtonBtWeapon.displayRecip();
        }
    }

    void displayStatForLegendaryUnlocked()
    {
        // effet de secousse

        iTween.PunchPosition(Camera.main.gameObject, iTween.Hash("y", 0.5f, "time", 0.5f));

        // Same stats opening as the coroutine above: a camera shake, the stats screen and its
        // legendary tab, but with no recipe animation.
        displayStats();
        Stats tStats = screenManager.getCurrentScreen().GetComponent<Stats>();

        tStats.display((int)Constants.STAT_ID.LEGENDARY);

    }
}
