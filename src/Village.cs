/*
 * Controls the village screen between game days: background, feature buttons, HUD details, life
 * icons, NPC visitors and night lighting. Awake records where each NPC sprite starts. init picks
 * the season background and caches the Game, which displayButtons, initLife and moveNpcFromPath
 * rely on, so init has to run before them. displayDetails hides the buttons and drops in the top
 * banner with the day's data. displayNpc and moveNpcFromPath show the day's visitors and tween
 * them in along one of three paths, with a separate drop-in and boss background for the god boss.
 */
using UnityEngine;
using System.Collections.Generic;

public class Village : MonoBehaviour
{

    public Sprite[] bg;

    public VillageButtonTitle btAcademy;
    public VillageButtonTitle btStats;
    public VillageButtonTitle btPlay;
    public VillageButtonTitle btQuest;
    public VillageButtonTitle btShop;
    public VillageButtonTitle btBank;

    public TextMesh sessionId;
    public TextMesh nbDay;
    public TextMesh nbDayHeader;
    public TextMesh nbXpGem;
    public IncrementalText goldValue;

    public Transform bgTop;
    public Transform hudTop;

    public ParticleSystem smokeParticleSystem;

    public XpGauge xpGauge;

    public Transform bottomButtons;

    public Life[] lives;

    public Transform[] npcs;
    public Sprite[] npcsSprites;

    public Transform[] npcPath;
    public Transform[] npcPath2;
    public Transform[] npcPath3;

    public LightBeamView lightBeam;

    public Transform[] lightNights;
    public Transform firefly;

    /// <summary>
    /// Rebuilt in Awake from the scene positions, replacing any values set in the inspector;
    /// moveNpcFromPath snaps each NPC back here before tweening.
    /// </summary>
    public Vector3[] npcsInitPositions;

    public NpcTinySpecial tinyThief;

    private Game game ;

	void Awake ()
    {
        int nbNpc = npcs.Length;
        npcsInitPositions = new Vector3[nbNpc];
        for (int i = 0; i < nbNpc; i++)
        {
            npcsInitPositions[i] = npcs[i].position;
        }
    }

    void Start()
    {
        // The top banner starts hidden, and displayDetails uses that inactive state to pick the
        // longer first-time delay.
        bgTop.gameObject.SetActive(false);
        hudTop.gameObject.SetActive(false);

        int nbLight = lightNights.Length;
        for (int i = 0; i < nbLight; i++)
        {
            lightNights[i].gameObject.SetActive(false);
        }

        firefly.gameObject.SetActive(false);

    }



    public void init(Session pSession)
    {
        game = Camera.main.GetComponent<Game>();
        // Season ids start at 1: season 1 uses bg[0].
        GetComponent<SpriteRenderer>().sprite = bg[pSession.getSeasonId() - 1];
        updateBottomButtonsPosition();
        goldValue.setTextDirect(PlayerInfo.Instance.getGold());
    }

    public void updateBottomButtonsPosition()
    {
        // The buttons are anchored to the camera's bottom border, so this needs calling again
        // whenever that border moves.
        bottomButtons.setYLocalPosition(TuesdayCamera.getYBottomBorder());
    }

    public void displayButtons()
    {
        short playerLevel = Blacksmith.Instance.getLevel();

        btPlay.SetActive(true);
        
        btAcademy.SetActive(playerLevel >= TutorialManager.LEVEL_FOR_UNLOCK_ACADEMY || false);
        btStats.SetActive(playerLevel >= TutorialManager.LEVEL_FOR_UNLOCK_STAT || false);
        btShop.SetActive(playerLevel >= TutorialManager.LEVEL_FOR_UNLOCK_SHOP || false);
        btBank.SetActive(playerLevel >= TutorialManager.LEVEL_FOR_UNLOCK_BANK || false);
        btQuest.SetActive(playerLevel >= TutorialManager.LEVEL_FOR_UNLOCK_QUEST || false);

        // The thief appears only when the thief day counter is 0 and the level is at least 5; a
        // reward of -1 passes false as the first argument.
        if(game.getThiefNbDays() == 0 && playerLevel >= 5)
        {
            tinyThief.SetActive(true);
            tinyThief.init(game.getThiefReward() != -1, (short)game.getThiefReward());
        }
    }

    public void hideThief()
    {
        tinyThief.SetActive(false);
    }

    public void displayDetails(Session pSession)
    {
        bgTop.setYLocalPosition(TuesdayCamera.getYTopBorder());
        hudTop.setXYLocalPositions(TuesdayCamera.getXRightBorder() - 0.5f, TuesdayCamera.getYTopBorder() - 0.5f);
        // Stops any running banner tween before restarting, so repeated calls do not stack
        // animations.
        iTween.Stop(bgTop.gameObject);

        btPlay.SetActive(false);
        btAcademy.SetActive(false);
        btStats.SetActive(false);
        btShop.SetActive(false);
        btBank.SetActive(false);
        btQuest.SetActive(false);

        // The first display waits 4 seconds before the banner pops in and wobbles; later displays
        // wait only 0.5.
        if (!bgTop.gameObject.activeSelf)
        {
            bgTop.gameObject.SetActive(true);
            // ScaleFrom tweens back to the current scale, so the scale is reset to 1 first; an
            // interrupted earlier tween would otherwise set the wrong end scale.
            bgTop.setYScale(1); // no animation
            // With y 0 over 0.01 seconds the banner appears almost at once from flat when the
            // delay ends, then the punch rotation swings it on x for 4 seconds.
            iTween.ScaleFrom(bgTop.gameObject, iTween.Hash(new object[] 
            {
            "y", 0f,
            "time", 0.01f,
            "delay", 4f,
            "easeType", "easeOutBack",
            }));

            iTween.PunchRotation(bgTop.gameObject, iTween.Hash(new object[] 
            {
            "x", 120f,
            "time", 4f,
            "delay", 4f,
            }));
        }
        else
        {
            bgTop.setYScale(1); // no animation
            iTween.ScaleFrom(bgTop.gameObject, iTween.Hash(new object[]
            {
            "y", 0f,
            "time", 0.01f,
            "delay", 0.5f,
            "easeType", "easeOutBack",
            }));

            iTween.PunchRotation(bgTop.gameObject, iTween.Hash(new object[] 
            {
            "x", 120f,
            "time", 4f,
            "delay", 0.5f,
            }));
        }

        
        
        
        short currentLevel = Blacksmith.Instance.getLevel();
        // The gauge gets the XP bounds of the current level plus the current XP.
        xpGauge.init(Blacksmith.Instance.getXpMinForLevel(currentLevel), Blacksmith.Instance.getXp(), Blacksmith.Instance.getXpMaxForLevel(currentLevel));

        sessionId.text = pSession.getSessionName(Blacksmith.Instance.getDayFromBeginning());
        // Both day labels show the session id.
        nbDay.text = pSession.getId().ToString();
        nbDayHeader.text = pSession.getId().ToString();

        updateGemOnAcademy();

        initLife();

        goldValue.setTextDirect(PlayerInfo.Instance.getGold());
    }

    public void displayLightBeam(float pDelay)
    {
        lightBeam.display(pDelay);
    }

    public void hideLightBeam()
    {
        lightBeam.gameObject.SetActive(false);
    }

    public void updateGemOnAcademy()
    {
        nbXpGem.text = Blacksmith.Instance.getSkillGemNumber().ToString();
    }

    public void initLife()
    {
        short nbLife = Blacksmith.Instance.getNumberOfLife();
        // Exactly five life icons are assumed. Icons past the maximum life count are hidden, and
        // among the shown ones only the first nbLifeLeft are set active: a maximum of 3 with 1
        // left shows icons 0-2 with only icon 0 active.
        for (int i = 0; i < 5; i++)
        {
            lives[i].gameObject.SetActive(i < nbLife);
        }
        
        int nbLifeLeft = game.getNbLife();
        for (int i = 0; i < nbLife; i++)
        {
            lives[i].setActive(i < nbLifeLeft);
        }
    }

    public void setNpcAndBGColor(Color pColorBg,Color pColorNpc)
    {
        int nbNpc = npcs.Length;
        for (int i = 0; i < nbNpc; i++)
        {
            if(npcs[i].gameObject.activeSelf)
            {
                npcs[i].GetComponent<SpriteRenderer>().color = pColorNpc;  
            }
        }

        // The background tint also becomes the smoke's start color.
        GetComponent<SpriteRenderer>().color = pColorBg;
        smokeParticleSystem.startColor = pColorBg;

        int nbLight = lightNights.Length;
        for (int i = 0; i < nbLight; i++)
        {
            // Night lights and the firefly show for any background tint other than pure white; the
            // firefly is set inside this loop, so with no night lights it keeps its state.
            lightNights[i].gameObject.SetActive(pColorBg != Color.white);
            firefly.gameObject.SetActive(pColorBg != Color.white);
        }
    }

    public void displayNpc(List<short> pListOfNpcId)
    {
        int nbToDisplay = pListOfNpcId.Count;
        int nbMax = npcs.Length;

        for (int i = 0; i < nbMax; i++)
        {
            // Slots past the list length are hidden and ids past the slot count are ignored. Each
            // shown slot takes the sprite indexed by the NPC id, and its tint and scale are reset
            // from earlier tweens or night colouring.
            npcs[i].gameObject.SetActive(i < nbToDisplay);
            npcs[i].setXYScale(1, 1); // no animation
            if (i < nbToDisplay)
            {
                SpriteRenderer temp = npcs[i].GetComponent<SpriteRenderer>();
                temp.sprite = npcsSprites[pListOfNpcId[i]];
                temp.color = Color.white;
            }
        }
    }

    public void moveNpcFromPath(List<short> pListOfNpcId)
    {

        // As in displayNpc, ids beyond the NPC slots are not shown.
        int nbToDisplay = Mathf.Min(pListOfNpcId.Count, npcs.Length);
        for (int i = 0; i < nbToDisplay; i++)
        {

            // Each visitor travels for 2.5 to 3 seconds; the same value drives its scale-in and
            // delays its arrival punch.
            float delay = UnityEngine.Random.Range(2.5f, 3f);
            SpriteRenderer temp = npcs[i].GetComponent<SpriteRenderer>();
            temp.transform.position = npcsInitPositions[i];
            Transform[] path;
            // Integer Range excludes the upper bound, so 0, 1 and 2 pick one of the three paths
            // with equal chance.
            int ran = UnityEngine.Random.Range(0, 3);
            if (ran == 0)
            {
                path = npcPath;
            }
            else if(ran == 1)
            {
                path = npcPath2;
            }
            else
            {
                path = npcPath3;
            }

            // Stops tweens left from an earlier call so they do not fight the new ones.
            iTween.Stop(temp.gameObject);

            if(pListOfNpcId[i] == Constants.BOSS_GOD)
            {
                game.village.displayLightBeam(1);
                // The boss moves in from world y 20 over 5 seconds after a 3-second delay, and the
                // light beam display is called with 1.
                iTween.MoveFrom(temp.gameObject, iTween.Hash(new object[]
               {
                "y", 20f,
                "time", 5f,
                "delay", 3f ,
                "easeType", "easeOutQuart",
                }));
                game.getGameView().displayBossBg();

            }
            else
            {

                // Visitors start 0.5 seconds apart by index: the third (i = 2) starts after 1
                // second, and its punch lands at delay + 1.
                iTween.MoveFrom(temp.gameObject, iTween.Hash(new object[]
                {
                "path",path,
                "time", delay,
                "easeType", "linear",
                "delay", i * 0.5f,
                }));

                iTween.ScaleFrom(temp.gameObject, iTween.Hash(new object[]
                {
                "x", 0f,
                "y", 0f,
                "time", delay,
                "delay", i * 0.5f,
                }));

                iTween.PunchRotation(temp.gameObject, iTween.Hash(new object[]
                {
                "z", 20f,
                "time", 0.5f,
                "delay", delay + i * 0.5f,
                }));

                // A list without 22 hides the beam and boss background left from another day.
                if (!pListOfNpcId.Contains(Constants.BOSS_GOD))
                {
                    game.getGameView().hideBossBg();
                    game.village.hideLightBeam();
                }
            }


        }
    }
}
