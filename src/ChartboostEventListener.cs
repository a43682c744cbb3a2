/*
 * Connects Chartboost ad events to the game: while enabled it subscribes to interstitial and
 * rewarded-video callbacks and removes the same set on disable. A completed video closes open
 * popups, credits the reward as gold and shows a reward popup; closing or dismissing a video
 * re-enables the Bank's buttons, and ending an interstitial hides the FullAdView.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostEventListener : MonoBehaviour {

	void OnEnable() {
		// Interstitials are cached only for players who still see ads, while a rewarded video is
		// always cached so one is ready to watch.
		if(PlayerInfo.Instance.shouldDisplayAds()) {
			cacheInterstitialAds();
		}
		Chartboost.cacheRewardedVideo (CBLocation.Default);

		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
	}
	
	/// <summary>
	/// Removing exactly the handlers added in OnEnable keeps re-enabling from stacking them.
	/// </summary>
	void OnDisable()
	{
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
	}
	
	
	public void cacheInterstitialAds() {
		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	
	
	
	
	
	
	/// <summary>
	/// reward is the amount passed in by Chartboost; any Popup found and the Game's popup are
	/// closed first, a popup still set after crediting is destroyed and closed again before the
	/// reward popup opens, and another video is cached for next time.
	/// </summary>
	public void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		Game gameRef = Camera.main.GetComponent<Game>();
		Popup batMsgAdBox = FindObjectOfType(typeof(Popup)) as Popup;
		if(batMsgAdBox != null) {
			batMsgAdBox.gameObject.SetActive(true);
			batMsgAdBox.close();
		}
		gameRef.musicManager.resumeMusic();
		gameRef.closePopup();
		PlayerInfo.Instance.addGold(reward);
		gameRef.updateGold();
		if(gameRef.currentPopup != null) {
			Destroy(gameRef.currentPopup.gameObject);
			gameRef.closePopup();
		}

		gameRef.displayPopupRewardGold(reward,LanguageManager.Instance.getString("video_watched"));
		
		Chartboost.cacheRewardedVideo (CBLocation.Default);
	}
		
	void didCloseRewardedVideo(CBLocation location)
	{
		Bank batBankRef = FindObjectOfType(typeof(Bank)) as Bank;
		if(batBankRef != null) {
			batBankRef.setActiveButtons(true);
		}
	}
	
	void didDismissRewardedVideo(CBLocation location)
	{
		Bank batBankRef = FindObjectOfType(typeof(Bank)) as Bank;
		if(batBankRef != null) {
			batBankRef.setActiveButtons(true);
		}
	}
	
	void didFailToLoadInterstitial (CBLocation location, CBImpressionError error) {
	}


	void didDismissInterstitial(CBLocation location) {
		hideCurrentScreen();
	}
	
	void didCloseInterstitial(CBLocation location) {
		hideCurrentScreen();
	}
	
	void didClickInterstitial(CBLocation location) {
		hideCurrentScreen();
	}

	void hideCurrentScreen(){
		FullAdView ad = FindObjectOfType(typeof(FullAdView)) as FullAdView;
		if(ad != null) {
			ad.hide();
		}
	}

}
