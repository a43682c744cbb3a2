/*
 * Start-up scene controller. It hides the three cloud status icons, initialises the Facebook SDK,
 * the Soomla store and Google Play Games, then chooses how player data is loaded. With social
 * features allowed it signs in and either starts a cloud fetch or falls back to local data and the
 * game scene; otherwise it loads local data at once. A ten-second timer then forces the local path
 * if the splash is still up and no sync runs.
 */
using UnityEngine;
using GooglePlayGames;

public class SplashScene : MonoBehaviour
{

    public SpriteRenderer tuesdayQuestSprite;

    public Transform cloudLoading;
    public Transform cloudCheckOk;
    public Transform cloudCheckBad;

    void Start()
    {
        cloudLoading.gameObject.SetActive(false);
        cloudCheckOk.gameObject.SetActive(false);
        cloudCheckBad.gameObject.SetActive(false);

        // Init FB
        CallFBInit();

        // Init IAB store
        Soomla.Store.SoomlaStore.Initialize(new PuzzleForgeStoreAssets());

        // Init google play 
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        loadGame();
    }

    private void CallFBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }
    
    private void OnInitComplete()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
    }


    void Update()
    {
    }

    private void loadGame()
    {
        if (PlayerInfo.Instance.canUseSocial())
        {

            // The callback can run after loadGame returns; on failure the bad-cloud icon is shown
            // before local data is initialised and the scene changes.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {

                    cloudLoading.gameObject.SetActive(true);
                    // This branch does not change scene itself; the scene change is left to the
                    // cloud fetch or to the timed fallback.
                    PlayerInfo.Instance.getCloudData();

                }
                else
                {
                    cloudCheckBad.gameObject.SetActive(true);
                    PlayerInfo.Instance.initData();
                    Application.LoadLevel("GameScene");
                }
            });
        }
        else
        {
            PlayerInfo.Instance.initData();
            Application.LoadLevel("GameScene");
        }

        // Scheduled on every path, including those that already requested GameScene.
        Invoke("loadInitAfterTime", 10f);
    }

    void loadInitAfterTime()
    {

        // Acts only while the main camera still carries a SplashScene and no cloud sync is
        // reported in progress, so an ongoing sync is not overridden.
        if (Camera.main.GetComponent<SplashScene>() != null && !PlayerInfo.Instance.isDuringCloudSync())
        {
            cloudCheckBad.gameObject.SetActive(true);
            PlayerInfo.Instance.initData();
            Application.LoadLevel("GameScene");
        }
    }
}
