/*
 * Drives the in-game HUD. On Awake it caches store data through LocalStoreInfo. On Start it pins
 * the gold and score counters to the top corners of the camera view, copies the player's gold into
 * the village counter and hides the boss background. Other objects call it to show or hide that
 * background and the crown icon, and to create or destroy the bottom banner ad.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GameView : MonoBehaviour {

    public Board board;
    public BGTop bgTop;

    public Transform bossBG;

    public IncrementalText goldValue;
    public IncrementalText scoreValue;
    public TextMesh scoreMessage;
    public IncrementalText goldMessage;

    private BannerView bannerView;

    public Transform iconCrownGod;

    void Awake()
    {
        // Runs in Awake so the store lists and balances are cached before this object's Start
        // reads player data.
        LocalStoreInfo.Init();
        iconCrownGod.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () {
        // Offsets are world units from the camera borders: gold sits 0.3 inside the right edge,
        // score 0.5 inside the left edge, and both sit 0.85 above the top border value.
        goldValue.transform.setXYPositions(TuesdayCamera.getXRightBorder() - 0.3f, TuesdayCamera.getYTopBorder() + 0.85f);
        goldValue.setTextDirect(PlayerInfo.Instance.getGold());

        Camera.main.GetComponent<Game>().village.goldValue.setTextDirect(PlayerInfo.Instance.getGold());

        scoreValue.transform.setXYPositions(TuesdayCamera.getXLeftBorder() +0.5f, TuesdayCamera.getYTopBorder() + 0.85f);

        hideBossBg();

	}

    public void loadAd()
    {
        // When the player info says ads are off, no banner is created, bannerView stays null and
        // destroyBanner does nothing.
        if (PlayerInfo.Instance.shouldDisplayAds())
        {
            bannerView = new BannerView(Constants.ADMOB_BANNER_UNIT_ID, AdSize.Banner, AdPosition.Bottom);
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();
            // Load the banner with the request.
            bannerView.LoadAd(request);
        }
    }

    public void destroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    public void displayBossBg()
    {
        bossBG.gameObject.SetActive(true);
    }

    public void hideBossBg()
    {
        bossBG.gameObject.SetActive(false);
    }

    public void displayCrownGod(bool pDisplay)
    {
        iconCrownGod.gameObject.SetActive(pDisplay);
    }

}
