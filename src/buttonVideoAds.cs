/*
 * At Start, the button is greyed out and made unclickable if Chartboost has no rewarded video. On
 * click, unless the current popup is a reward popup, it disables bank buttons, pauses music and
 * hides the popup. It then always shows the video.
 */
using UnityEngine;

 
public class buttonVideoAds : MonoBehaviour {

	public TextMesh text;
        public TextMesh gold;
	
	// Use this for initialization
	void Start () {
		if (!ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default))
		{
			GetComponent<BoxCollider2D>().enabled = false;
			text.color = Color.gray;
			gold.gameObject.SetActive(false);
			GetComponent<SpriteRenderer>().color = Color.gray;
		}
	}

   void OnMouseUpAsButton()
   {
		Game game = Camera.main.GetComponent<Game>();
		Bank bank = FindObjectOfType(typeof(Bank)) as Bank;
		
		if(game != null)
		{
			if(game.currentPopup != null && game.currentPopup.GetComponent<PopupReward>() != null)
			{
				
			}
			else
			{
				if(bank != null)
				{
					bank.setActiveButtons(false);
				}
				
				game.musicManager.pauseMusic();
				
				if(game.currentPopup != null)
				{
					game.currentPopup.gameObject.SetActive(false);
				}
			}
		}
		
      ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
        
    }
}
