/*
 * A single shared instance holds the player's settings and saved progress, keeping them in
 * PlayerPrefs and mirroring the progress to Google Play saved-game slot 0 as one JSON document.
 * The constructor loads only the settings. initData must run before the progress strings, high
 * score or achievement array are read. Game code hands each serialized part to a setter, then
 * saveCurrentData writes them all to PlayerPrefs and can upload them through saveInTheCloud.
 * setDataFromCloud compares a cloud copy with the local one, keeps the newer, and then loads
 * GameScene unless the sync popup was shown inside the game.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.SavedGame;
using SimpleJSON;
using Facebook;
using System.Text;
using System;

public class PlayerInfo
{
    /// <summary>
    /// Built by a static initializer, so the constructor's PlayerPrefs reads and frame-rate change
    /// happen before the first use of the class.
    /// </summary>
    private static readonly PlayerInfo instance = new PlayerInfo();

    private bool musicOn;

    private bool soundOn;

    /// <summary>
    /// Holds only a day of the year (1 to 366), not a full date; canShareOnFacebook compares it
    /// with today.
    /// </summary>
    private int lastFacebookShare;

    private bool logOnGooglePlay;

    private bool batteryConserveOn;

    /// <summary>
    /// Entry i is stored under "achievementsValue_" + i. It stays null until initData runs, so the
    /// achievement accessors throw if called earlier.
    /// </summary>
    private int[] achievementsValue;

    private int highScore;

    /// <summary>
    /// The board, inventory, game, blacksmith and session strings must hold valid JSON whenever
    /// gameData is non-empty, because saveInTheCloud parses each of them.
    /// </summary>
    private string board;

    private string inventoryData;

    private string gameData;

    private string blacksmithData;

    private string sessionData;

    /// <summary>
    /// Set while cloud data is being written locally, so saveCurrentData skips the upload; other
    /// code can read it through isDuringCloudSync.
    /// </summary>
    private bool duringCloudSync;

    private GooglePlayCloudManager googlePlayCloudManager;

	public string debug_sessionToEdit = "1";

    private PlayerInfo()
    {
        googlePlayCloudManager = new GooglePlayCloudManager();
        // With no stored key, music and sound default to on, while battery saving and Google Play
        // login default to off.
        musicOn = PlayerPrefs.GetInt("music_on", 1) == 1 ? true : false;
        soundOn = PlayerPrefs.GetInt("sound_on", 1) == 1 ? true : false;
        batteryConserveOn = PlayerPrefs.GetInt("batteryConserveOn", 0) == 1 ? true : false;
        lastFacebookShare = PlayerPrefs.GetInt("lastFacebookShare", 0);
        logOnGooglePlay = PlayerPrefs.GetInt("logOnGooglePlay", 0) == 1? true: false;
        checkLimitFrameRate();
    }

    /// <summary>
    /// Reloads progress from PlayerPrefs and overwrites anything set through the setters but not
    /// yet saved. Missing keys give empty strings and zeros.
    /// </summary>
    public void initData()
    {
        board = PlayerPrefs.GetString("board", string.Empty);
        gameData = PlayerPrefs.GetString("gameData", string.Empty);
        blacksmithData = PlayerPrefs.GetString("blacksmithData", string.Empty);
        inventoryData = PlayerPrefs.GetString("inventoryData", string.Empty);
        highScore = PlayerPrefs.GetInt("highScore", 0);
        sessionData = PlayerPrefs.GetString("sessionData", string.Empty);
        achievementsValue = new int[Constants.ACHIEVEMENTS_NUMBER];
        for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
        {
            achievementsValue[i] = PlayerPrefs.GetInt("achievementsValue_" + i, 0);
        }
    }

    public void saveInTheCloud()
    {
        // Nothing is uploaded when there is no game data; a single space also counts as empty.
        if (gameData != null && gameData != string.Empty && gameData != " ")
        {
            JSONNode dataNode = JSON.Parse("{}");
            // Each part is parsed back into a node, so the upload is one nested JSON object rather
            // than quoted JSON strings.
            dataNode["gameData"] = JSON.Parse(gameData);
            dataNode["board"] = JSON.Parse(board);
            dataNode["blacksmithData"] = JSON.Parse(blacksmithData);
            dataNode["inventoryData"] = JSON.Parse(inventoryData);
            dataNode["sessionData"] = JSON.Parse(sessionData);
            // The key here is "hiscore", unlike the PlayerPrefs key "highScore"; setDataFromCloud
            // reads "hiscore".
            dataNode["hiscore"].AsInt = highScore;
            if (dataNode != null)
            {
                string json = dataNode.ToString();
                if (json != null)
                {
                    if (googlePlayCloudManager != null)
                    {
                        // ASCII is used for both encoding and decoding, so only ASCII text comes
                        // back unchanged.
                        googlePlayCloudManager.SaveState(Encoding.ASCII.GetBytes(json), 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// When no bytes arrive, the splash failure indicator is shown if a SplashScene is on the main
    /// camera, local data is loaded, and the game starts.
    /// </summary>
    public void setDataFromCloud(int pSlot, byte[] pBynaries)
    {
        if (pBynaries != null)
        {
            JSONNode node = JSON.Parse(Encoding.ASCII.GetString(pBynaries));
            setDataFromCloud(pSlot, node);
        } else
        {
			SplashScene lSplashScene = Camera.main.GetComponent<SplashScene>();
			if(lSplashScene!= null){
				lSplashScene.cloudCheckBad.gameObject.SetActive(true);
			}
            initData();
			UnityEngine.Application.LoadLevel("GameScene");
        }

    }

    //set data from cloud
    public void setDataFromCloud(int pSlot, JSONNode pJSONNode)
    {
		// lCloudOK means the local copy is kept: the OK indicator is shown and initData reloads
		// it. lSynchroInLocal stops GameScene from being reloaded.
		bool lCloudOK = false;
		bool lSynchroInLocal = false;
		duringCloudSync = false;
        if (pJSONNode != null && pJSONNode["blacksmithData"] != null)
        {
            JSONNode blacksmithNode = JSON.Parse(pJSONNode["blacksmithData"].ToString());
            if (blacksmithNode != null)
            {
                // The comparison uses what was last saved to PlayerPrefs, not the in-memory field.
                JSONNode blacksmithDataNode = JSON.Parse(PlayerPrefs.GetString("blacksmithData", string.Empty));
				int lXp = 0;
				int lNbMineralCraft = 0;
				if(blacksmithDataNode !=null){
					lXp = blacksmithDataNode["xp"].AsInt;
					lNbMineralCraft = blacksmithDataNode["nbMineralCraft"].AsInt;
				} else {
					lCloudOK = true;
				}
                //test on xp
                if (blacksmithNode["xp"].AsInt > lXp && blacksmithNode["nbMineralCraft"].AsInt > lNbMineralCraft && blacksmithNode["tuto"].AsBool)
                {
                    duringCloudSync = true;
                    // ToString turns each node back into JSON text, which reverses the parsing
                    // done in saveInTheCloud.
                    gameData = pJSONNode["gameData"].ToString();
                    board = pJSONNode["board"].ToString();
                    blacksmithData = pJSONNode["blacksmithData"].ToString();
                    inventoryData = pJSONNode["inventoryData"].ToString();
                    sessionData = pJSONNode["sessionData"].ToString();
                    highScore = pJSONNode["hiscore"].AsInt;
                    // saveCurrentData below does not write the high score, so it is stored here.
                    PlayerPrefs.SetInt("highScore", highScore);

                    // Achievements are not in the cloud document, so they are reloaded from the
                    // local PlayerPrefs values.
                    achievementsValue = new int[Constants.ACHIEVEMENTS_NUMBER];
                    for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
                    {
                        achievementsValue[i] = PlayerPrefs.GetInt("achievementsValue_" + i, 0);
                    }
                    saveCurrentData(false);
                    duringCloudSync = false;
					lCloudOK = false;

					SplashScene lSplashScene = Camera.main.GetComponent<SplashScene>();
					if(lSplashScene!= null){
						lSplashScene.cloudCheckOk.gameObject.SetActive(true);
					} else {
						// With no SplashScene, the popup is shown in the running game, and the
						// level is not reloaded afterwards.
						Game lGame = Camera.main.GetComponent<Game>();
						if(lGame!= null){
							lGame.displayPopupGoogleSynchroDone();
							lSynchroInLocal = true;
						}
					}


                } else
                {
                    // The local copy is kept and pushed to the cloud, replacing the cloud copy.
                    saveInTheCloud();
					lCloudOK = true;
                }
            } else
            {
				lCloudOK = true;
            }
        } else
        {
			lCloudOK = true;
        }
		if(lCloudOK == true)
		{
			SplashScene lSplashScene = Camera.main.GetComponent<SplashScene>();
			if(lSplashScene!= null)
				lSplashScene.cloudCheckOk.gameObject.SetActive(true);
			// This runs only when local data is kept; when the cloud wins, the fields already hold
			// the cloud values.
			initData();
		}
        // goto game
		if(lSynchroInLocal == false)
			UnityEngine.Application.LoadLevel("GameScene");
    }

    public void getCloudData()
    {
        googlePlayCloudManager.LoadState(0);
    }

    public static PlayerInfo Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// A tie counts as success. With a high score of 500 and a score of 500, this returns true,
    /// saves again and reports to Google Play, but posts to Facebook only for a strictly higher
    /// score.
    /// </summary>
    public bool checkAndsetHighScore(int pScore)
    {
        if (pScore >= highScore)
        {
            if (FB.IsLoggedIn && pScore > highScore)
            {
                Dictionary<string, string> query = new Dictionary<string, string>();
                query["score"] = pScore.ToString();
				FB.API("/me/scores", HttpMethod.POST, delegate(FBResult r)
                {
                    Debug.Log("Result: " + r.Text);
                }, query);
            }
            highScore = pScore;
            postHighscore();
            PlayerPrefs.SetInt("highScore", highScore);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }

    public void postHighscore()
    {
        // A report is sent only when the stored login flag is set and the active social user is
        // currently authenticated.
        if (canUseSocial() && Social.Active.localUser.authenticated)
        {
            Social.Active.ReportScore(highScore, Constants.GOOGLE_PLAY_HIGHSCORE, (bool success) =>
            {

            });
        }
    }

    public int getHighScore()
    {
        return highScore;
    }

    public bool isMusicOn()
    {
        return musicOn;
    }

    public void setMusicOn(bool pMusicOn)
    {
        musicOn = pMusicOn;
        if (pMusicOn)
        {
            PlayerPrefs.SetInt("music_on", 1);
        } else
        {
            PlayerPrefs.SetInt("music_on", 0);
        }
        PlayerPrefs.Save();
    }

    public void setBatteryConserve(bool pBatteryConserve)
    {
        batteryConserveOn = pBatteryConserve;
        if (pBatteryConserve)
        {
            PlayerPrefs.SetInt("batteryConserveOn", 1);
        } else
        {
            PlayerPrefs.SetInt("batteryConserveOn", 0);
        }
        PlayerPrefs.Save();
    }

    public void checkLimitFrameRate()
    {
        if (batteryConserveOn)
        {
            Application.targetFrameRate = 30;
        } else
        {
            Application.targetFrameRate = 60;
        }
    }

    public void setSoundOn(bool pSoundOn)
    {
        soundOn = pSoundOn;
        if (pSoundOn)
        {
            PlayerPrefs.SetInt("sound_on", 1);
        } else
        {
            PlayerPrefs.SetInt("sound_on", 0);
        }
        PlayerPrefs.Save();
    }

    public bool isSoundOn()
    {
        return soundOn;
    }

    public int getAchievementValue(int pIndex)
    {
        // There is no bounds check; pIndex must be below Constants.ACHIEVEMENTS_NUMBER.
        return achievementsValue[pIndex];
    }

    public void setAchievementValue(int pIndex, int pValue)
    {
        achievementsValue[pIndex] = pValue;
        PlayerPrefs.SetInt("achievementsValue_" + pIndex, pValue);
        PlayerPrefs.Save();
    }

    public bool shouldDisplayAds()
    {
        return LocalStoreInfo.ShouldDisplayAds();
    }

    /// <summary>
    /// Refreshes store balances. In the game scene, it moves the bottom buttons down to the
    /// camera's lower edge (-orthographicSize) and removes the banner.
    /// </summary>
    public void disableAds()
    {
        LocalStoreInfo.UpdateBalances();
        Game lGame = Camera.main.GetComponent<Game>();
        if (lGame != null)
        {
            lGame.village.bottomButtons.setYLocalPosition(-Camera.main.orthographicSize);
            lGame.getGameView().destroyBanner();
        }
    }

    public int getGold()
    {
        return Blacksmith.Instance.getGold();
    }

    public void setGold(int pGold)
    {
        Blacksmith.Instance.setGold(pGold);
    }

    public void addGold(int goldToAdd)
    {
        // Reads and writes back through Blacksmith; a negative amount subtracts, with no floor
        // applied here.
        Blacksmith.Instance.setGold(Blacksmith.Instance.getGold() + goldToAdd);
    }

    /// <summary>
    /// These setters change memory only; saveCurrentData persists the values.
    /// </summary>
    public void setBoard(string pBoard)
    {
        board = pBoard;
    }

    public void setBlacksmithData(string pBlacksmithData)
    {
        blacksmithData = pBlacksmithData;
    }

    public string getBlacksmithData()
    {
        return blacksmithData;
    }

    public void setSession(string pSessionData)
    {
        sessionData = pSessionData;
    }

    public void setGameData(string pGameData)
    {
        gameData = pGameData;
    }

    public void setInventoryData(string pInventoryData)
    {
        inventoryData = pInventoryData;
    }

    public string getInventoryData()
    {
        return inventoryData;
    }

    /// <summary>
    /// Clears the board, session and game data. Inventory is rewritten with its current value, and
    /// blacksmith data is left as it is. Because gameData becomes empty, saveInTheCloud uploads
    /// nothing until new game data is set.
    /// </summary>
    public void reinitBoardAndSession()
    {
        board = string.Empty;
        sessionData = string.Empty;
        gameData = string.Empty;
        PlayerPrefs.SetString("board", board);
        PlayerPrefs.SetString("gameData", gameData);
        PlayerPrefs.SetString("inventoryData", inventoryData);
        PlayerPrefs.SetString("sessionData", sessionData);
        PlayerPrefs.Save();
    }

    public void saveCurrentData(bool pSaveInTheCloud)
    {
        PlayerPrefs.SetString("board", board);
        PlayerPrefs.SetString("blacksmithData", blacksmithData);
        PlayerPrefs.SetString("sessionData", sessionData);
        PlayerPrefs.SetString("gameData", gameData);
        PlayerPrefs.SetString("inventoryData", inventoryData);
        PlayerPrefs.Save();
        // An upload needs both the caller's request and no cloud sync in progress.
        if (pSaveInTheCloud && ! duringCloudSync)
        {
            saveInTheCloud();
        }
    }

    public string getSessionData()
    {
        return sessionData;
    }

    public string getBoard()
    {
        return board;
    }

    public string getGameData()
    {
        return gameData;
    }

    public bool canShareOnFacebook()
    {
        // Allows one share per day of the year, so the same day number in a later year is also
        // blocked. The default 0 never matches, so the first share is allowed.
        return lastFacebookShare != System.DateTime.Now.DayOfYear;
    }

    public void hasShareOnFacebook()
    {
        lastFacebookShare = System.DateTime.Now.DayOfYear;
        // There is no PlayerPrefs.Save here, so the value reaches disk only at a later save.
        PlayerPrefs.SetInt("lastFacebookShare", lastFacebookShare);
    }

    public bool canUseSocial()
    {
        return logOnGooglePlay;
    }

    public void hasLogOnGooglePlayGameService()
    {
        logOnGooglePlay = true;
        // Persisted without a Save call, like the Facebook share day.
        PlayerPrefs.SetInt("logOnGooglePlay", 1);
    }

	public bool isDuringCloudSync(){
		return duringCloudSync;
	}

    public bool IsBatteryConserve()
    {
        return batteryConserveOn;
    }
}
