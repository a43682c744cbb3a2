/*
 * Plays the end-of-day summary. init records the blacksmith's level and XP, then starts one
 * delayed coroutine per finished NPC, each adding a row, XP and score. A final coroutine picks any
 * reward chest and shows the next button, and the happiest qualifying NPC found in init decides
 * some of those rewards. setIsOver then routes to victory, game over, an ad or back to the game,
 * and mIsOver reports whether the summary has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// La récapitulation de ce que le joueur a gagné.
/// </summary>
public class Recap : MonoBehaviour
{
    private bool mIsOver = false;
    /// <summary>
    /// Le score actuel.
    /// </summary>
    public IncrementalText scoreValue;
    /// <summary>
    /// La valeur de l'or gagné.
    /// </summary>
    public IncrementalText goldValue;
    /// <summary>
    /// Le xp gauge.
    /// </summary>
    public XpGauge xpGauge;
    /// <summary>
    /// Le background sous forme de livre.
    /// </summary>
    public Transform bgBook;
    /// <summary>
    /// The bt recap next.
    /// </summary>
    public buttonRecapNext btRecapNext;
    /// <summary>
    /// The bt recap fast.
    /// </summary>
    public buttonRecapFast btRecapFast;
    /// <summary>
    /// The new highscore.
    /// </summary>
    public TextMesh newHighscore;
    /// <summary>
    /// Les icones des statistiques.
    /// </summary>
    public Sprite[] allStatisIcons;
    public NpcRecapView firstNpcRecapView;
    private Game game;
    private List<Transform> heroesHappy, heroesNotHappy;
    /// <summary>
    /// The level when the summary began. The XP gauge uses its range, and the reward check compares
    /// it with the level reached after the XP is added.
    /// </summary>
    private short playerLevelAtTheStart;

    public Transform firstNpcRecapViewPosition;

    private void Awake()
    {
        btRecapNext.gameObject.SetActive(false);

        heroesHappy = new List<Transform>();
        heroesNotHappy = new List<Transform>();
    }

    public void init(Session pSession)
    {
        playerLevelAtTheStart = Blacksmith.Instance.getLevel();
        this.game = Camera.main.GetComponent<Game>();
        this.xpGauge.init(Blacksmith.Instance.getXpMinForLevel(playerLevelAtTheStart), Blacksmith.Instance.getXp(), Blacksmith.Instance.getXpMaxForLevel(playerLevelAtTheStart));
        newHighscore.gameObject.SetActive(false);

        scoreValue.setTextDirect(game.getScore());
        goldValue.setTextDirect(PlayerInfo.Instance.getGold());
        float delay = 0;
        int offset = 0;
        bool oneHappy = false;
        short happierNpcIndex = -1;
        int happierNpcSatis = 0;
        int current;

        // Rows appear one per second, the first after one second, and offset places each one a row
        // lower.
        foreach (var item in pSession.getListOfFinishNpc())
        {
            delay++;
            StartCoroutine(displayNpc(item.Key, item.Value, delay, pSession, offset));
            offset++;
            // The happiest NPC is the one with the highest satisfaction percent among those with a
            // positive value and an id other than 0 or 1. Because the test uses >=, a later tie
            // replaces an earlier one. If no NPC qualifies, oneHappy stays false and the index
            // stays -1.
            if (item.Value > 0)
            {
                current = Blacksmith.Instance.getStatisfactionPercent(item.Key);
                if (current >= happierNpcSatis && item.Key != 0 && item.Key != 1)
                {
                    oneHappy = true;
                    happierNpcSatis = current;
                    happierNpcIndex = item.Key;
                }
            }
        }

        // Closes the summary two seconds after the last row. With three NPCs the rows come at 1, 2
        // and 3 seconds and this runs at 5; with none, it runs at 2.
        StartCoroutine(waitAndOverRecap(delay + 2, oneHappy, happierNpcIndex));
    }

    /// <summary>
    /// The score is added to the game at once. pDirect only chooses between setting the text
    /// instantly and counting up with a sound.
    /// </summary>
    public void addToScore(int pScore, bool pDirect)
    {
        game.addScoreDirect(pScore);
        if (pDirect)
        {
            scoreValue.setTextDirect(game.getScore());
        }
        else
        {
            scoreValue.setText(game.getScore());
            game.playSound(SoundManager.SOUND_ID.OVER_EXPECTATION, 3f);
        }

    }

    private IEnumerator waitAndOverRecap(float pDelay, bool pOneHappy, short pNpcHappierIndex)
    {
        yield return new WaitForSeconds(pDelay);
        mIsOver = true;

        // Chests are granted only while the game goes on and the shop is unlocked, and the first
        // matching branch wins. The order is the god boss, then the adventurer as happiest NPC
        // (only if its quest is done), then any other boss with a happy NPC, then a random gift.
        if (!game.gameIsOver() && Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_SHOP)
        {
            if (game.session.getBossId() == Constants.BOSS_GOD)
            {
                game.displayPopupRewardChest(Constants.CHEST_TYPE.ADVENTURER, LanguageManager.Instance.getString("netherion_win"), Constants.BOSS_GOD);
            }
            else if (pNpcHappierIndex == Constants.ADVENTURER_ID)
            {
                if (game.session.AdventurerQuestDone)
                {
                    game.displayPopupRewardChest(Constants.CHEST_TYPE.ADVENTURER, LanguageManager.Instance.getString("quest_loot"), pNpcHappierIndex);
                }
            }
            else if (game.session.getBossId() != -1 && pOneHappy)
            {
                if (game.session.getBossId() == Constants.BOSS_GOD)
                {
                    game.displayPopupRewardChest(Constants.CHEST_TYPE.ADVENTURER, LanguageManager.Instance.getString("happy_customer"), game.session.getBossId());
                }
                else
                {
                    game.displayPopupRewardChest(Constants.CHEST_TYPE.BOSS, LanguageManager.Instance.getString("happy_customer"), game.session.getBossId());
                }
            }
            else if (Blacksmith.Instance.getLevel() == TutorialManager.LEVEL_FOR_UNLOCK_SHOP && playerLevelAtTheStart == TutorialManager.LEVEL_FOR_UNLOCK_SHOP - 1 || pOneHappy && UnityEngine.Random.Range(0, 2) == 0 && pNpcHappierIndex != 0 && pNpcHappierIndex != 1)
            {
                if (UnityEngine.Random.Range(0, 10) == 0)
                {
                    game.displayPopupRewardChest(Constants.CHEST_TYPE.BOSS, LanguageManager.Instance.getString("gift_by_hero"), pNpcHappierIndex);
                }
                else
                {
                    game.displayPopupRewardChest(Constants.CHEST_TYPE.NORMAL, LanguageManager.Instance.getString("gift_by_hero"), pNpcHappierIndex);
                }
            }
        }

        // Losing against the god boss still gives a normal chest, independently of the branches
        // above.
        if (game.gameIsOver() && game.session.getBossId() == Constants.BOSS_GOD)
        {
            game.displayPopupRewardChest(Constants.CHEST_TYPE.NORMAL, LanguageManager.Instance.getString("netherion_lose"), Constants.BOSS_GOD);
        }

        displayNextButton();
        btRecapFast.gameObject.SetActive(false);
        btRecapFast.timeToNormal();
    }

    public void displayNextButton()
    {
        // The body runs only while the next button is hidden, so the high-score check and its
        // animation happen once even if this is called again.
        if (!btRecapNext.gameObject.activeSelf)
        {
            if (PlayerInfo.Instance.checkAndsetHighScore(game.getScore()))
            {
                newHighscore.gameObject.SetActive(true);
                iTween.ScaleFrom(newHighscore.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f));
            }
            btRecapNext.gameObject.SetActive(true);
        }
    }

    private IEnumerator displayNpc(short pNpcId, short isHappy, float pDelay, Session pSession, int pIndex)
    {
        yield return new WaitForSeconds(pDelay);

        // Each row sits 0.8 units below the previous one.
        NpcRecapView npcRecap = Instantiate(firstNpcRecapView, new Vector3(firstNpcRecapViewPosition.transform.position.x, firstNpcRecapViewPosition.transform.position.y - 0.8f * pIndex, 0), Quaternion.identity) as NpcRecapView;
        npcRecap.transform.parent = transform;

        int xpValue = 0, difficulty = 0;
        // Satisfaction starts as the count of satisfied visits for this NPC. The happy NPCs 0, 1
        // and the adventurer use 10 instead and keep a difficulty of 0.
        short satisfaction = (short)Blacksmith.Instance.getNbNpcSatisfied(pNpcId);

        SpriteRenderer miniNpc = Instantiate(npcRecap.miniNpc) as SpriteRenderer;
        miniNpc.transform.parent = transform;

        if (isHappy > 0)
        {
            if (pNpcId == 0 || pNpcId == 1)
            {
                satisfaction = 10;
            }
            else if (pNpcId == Constants.ADVENTURER_ID)
            {
                satisfaction = 10;
            }
            else
            {
                difficulty = int.Parse(HerosDataBase.Instance.getHerosDataValueFromIndex(pNpcId, 7));
            }

            // XP is difficulty times satisfaction plus 10, before the modifier. Difficulty 3 with
            // satisfaction 4 gives 22, and NPCs with difficulty 0 get 10.
            xpValue = difficulty * satisfaction + 10;
            xpValue = Blacksmith.Instance.getXpWithModificator(xpValue);

            xpGauge.addValue(xpValue);
            heroesHappy.Add(miniNpc.transform);
        }
        else
        {
            heroesNotHappy.Add(miniNpc.transform);
        }

        // Score is 50 per XP point, so an unhappy NPC, with 0 XP, adds no score.
        int score = xpValue * 50;
        if (score > 0)
        {
            addToScore(score, false);
        }

        npcRecap.display(pNpcId, (short)Blacksmith.Instance.getStatisVariationForThisDay(pNpcId), xpValue, score, this);
        npcRecap.gameObject.SetActive(true);
        game.playSound(SoundManager.SOUND_ID.CLOSE_CHEST, 2);
    }

    /// <summary>
    /// Only marks the summary finished, without choosing a next screen.
    /// </summary>
    public void setIsOverDirect()
    {
        mIsOver = true;
    }

    /// <summary>
    /// Marks the summary finished and picks the next screen in this order. First comes victory
    /// after the final boss session if the game is not over, then the game-over screen. Next is a
    /// full-screen ad when ads are due and the player has reached the ad level. Otherwise the
    /// summary closes.
    /// </summary>
    public void setIsOver()
    {
        mIsOver = true;
        if (!game.gameIsOver() && game.session.getId() == Constants.FINAL_BOSS_SESSION_ID)
        {
            game.displayVictory();
        }
        else if (game.gameIsOver())
        {
            game.displayGameOver();
        }
        else if (PlayerInfo.Instance.shouldDisplayAds() && Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_PUB)
        {
            game.showFullAdView();
        }
        else
        {
            game.hideRecap();
        }
    }

    private void moveItemsToInventoryButton()
    {
        game.board.btInventory.close();
        game.board.btInventory.openWaitAndClose();
    }

    private void displayTransitionAnim()
    {
    }

    public bool isOver()
    {
        return mIsOver;
    }
}
