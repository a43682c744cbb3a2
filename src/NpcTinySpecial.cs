/*
 * Shows a special village character that starts hidden, pops in with an elastic scale and a spawn
 * sound when activated, and on click opens a specials popup with its type and reward data, only if
 * no popup is already open.
 */
using System;
using UnityEngine;

public class NpcTinySpecial : MonoBehaviour
{
	public SpriteRenderer miniBubble;
	public Sprite miniBubbleRewardSprite;
	
	public PopupNpcSpecials popupNpcSpecialsPrefab;
	
	public Constants.NPC_VILLAGE_SPECIAL myType;
	private bool hasReward;
	private short rewardType;
	
	void Awake ()	{
		gameObject.SetActive(false);
	}

	public void SetActive (bool pValue)
	{		
		gameObject.SetActive (pValue);
		// Stops any running tween first so a new pop-in does not stack on an unfinished one.
		iTween.Stop ( gameObject );
		
		if(pValue){
			// The sound uses the same random delay, so it plays as the pop-in starts.
			float delay = UnityEngine.Random.Range(0, 0.5f);
			iTween.ScaleFrom ( gameObject, iTween.Hash("x", 0, "y", 0, "time", .8f, "easeType", "easeOutElastic", "delay", delay));
			Camera.main.GetComponent<Game>().playSoundDelay(SoundManager.SOUND_ID.SPAWN, delay);	
		}		
	}

	public void init (bool pHasReward, short pRewardType)
	{	
		if (pHasReward) {
			miniBubble.sprite = miniBubbleRewardSprite;
		}
			hasReward = pHasReward;
			rewardType = pRewardType;
	}
	
	private void OnMouseUpAsButton()
	{		
		Game game = Camera.main.GetComponent<Game>();
		if(game.currentPopup == null){
			PopupNpcSpecials	 popupNpc = Instantiate(popupNpcSpecialsPrefab, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -5), Quaternion.identity) as PopupNpcSpecials;
			// Marking the popup as current blocks further clicks until it is cleared.
			game.currentPopup = popupNpc.transform;

			popupNpc.init(myType, hasReward, rewardType);
			game.displayBlackTransparentBG();
		}
	}
}
