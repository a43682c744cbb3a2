using UnityEngine;

public class PopupBetInit : MonoBehaviour
{
		public const short MAXIMUM_BET = 1000;
		public const short MINIMUM_BET = 100;
		public TextMesh betTypeText;
		public IncrementalText betAmountText;
		public IncrementalText betEarningValueText;
		public TextMesh betMultiplicatorText;
		public TextMesh title;
		public IncrementalText playerGold;
		public Transform npcPosition;
		public SpriteRenderer iconBet;
		private short betType = -1;
		private float betMultiplicatorValue;
		private bool betForNextSession;
		private Game game;
		private short npcIndex;
		private Npc npc;

		// Use this for initialization
		void Start ()
		{
				// On cahce vu qu'on change le level du héro sans focus l'hublot
				game = Camera.main.GetComponent<Game> ();
				initBet ();
		}
    
		/// <summary>
		/// Does nothing below the unlock level, leaving betType at -1, so OnDestroy places no bet
		/// there either.
		/// </summary>
		public void initBet ()
		{
				if (Blacksmith.Instance.getLevel () >= TutorialManager.LEVEL_FOR_UNLOCK_BET) {
						//test if player got enough gold for bet
						int lTrueMinimumBet = MINIMUM_BET;
						// Caps the shown minimum at the player's gold; with 50 gold the bet starts
						// at 50, and with 0 gold at 0.
						if (lTrueMinimumBet > PlayerInfo.Instance.getGold ()) {
								lTrueMinimumBet = PlayerInfo.Instance.getGold ();
						}
            
						betMultiplicatorValue = 2f;
						betMultiplicatorText.text = "x" + betMultiplicatorValue.ToString ();
            
						// Int Random.Range excludes the top, so types are 0 to 5; allIconsType and
						// bet_desc[] need at least six entries.
						betType = (short)Random.Range (0, Constants.BET_TYPE_NUMBER);
						betTypeText.text = LanguageManager.Instance.getStringArray ("bet_desc[]", betType);
						betAmountText.setTextDirect (lTrueMinimumBet);
						updateGoldValueFromBet (lTrueMinimumBet);
						iconBet.sprite = game.board.btBetInfo.allIconsType [betType];
            
						//pick random npc to provide to the duel
						int lNbNpc = game.session.getListOfWaitingAndCurrentNpc ().Count;
						// Assumes at least one waiting or current npc; with an empty list the
						// index is out of range.
						npcIndex = game.session.getListOfWaitingAndCurrentNpc () [Random.Range (0, lNbNpc)];
						title.text = LanguageManager.Instance.getString ("challenge_by_hero");
						title.text = title.text.Replace ("@", LanguageManager.Instance.getStringArray ("heros_names[]", npcIndex));

						//start animation on npc and call create after that
						iTween.ScaleFrom (betTypeText.gameObject, iTween.Hash (
				        "x", 0.0f,
				        "time", 0.4f,
				        "easeType", "easeOutElastic",
				        "delay", 0.05f,	
				        "onComplete", "displayNpc",
				        "oncompletetarget", gameObject, 
                        "onCompleteParams", npcIndex
				        ));

						// Fetched again from the camera although game is cached in Start.
						Camera.main.GetComponent<Game> ().playSound (SoundManager.SOUND_ID.BUTTON_DOWN);
				}
		}
    
		//create npc
		private void displayNpc (short pNpcIndex)
		{
				npc = game.session.createNpc (pNpcIndex,false);
				npc.gameObject.SetActive (true);
				npc.isHero = false;
				// The collider is removed so clicks on the duel npc fall through to the popup.
				DestroyObject (npc.collider2D);
				npc.transform.parent = transform;
				npc.transform.position = transform.position;
				npc.transform.localScale = new Vector3 (1, 1, 1);
				npc.hideBubbleWeapon ();
        
				//move the npc to the desired position
				foreach (Transform child in npc.transform) {
						SpriteRenderer lSpriteRenderer = child.GetComponent<SpriteRenderer> ();
						if (lSpriteRenderer != null) {
								lSpriteRenderer.sortingLayerName = "UI";
								// Lowers each part by 20 so the npc draws under the popup's own UI
								// sprites.
								lSpriteRenderer.sortingOrder -= 20;
						}
				}

				iTween.MoveTo (npc.gameObject, iTween.Hash (
		        "y", npcPosition.position.y,
		        "time", 0.3f));

				iTween.ScaleFrom (npc.gameObject, iTween.Hash (
				"y", 0.5f, 
				"time", 0.3f, 
				"easeType", "easeOutBack"));
        
				npc.playAnim ("good");
		}
    
		/// <summary>
		/// Earnings use the multiplier set in initBet, e.g. 100 at x2 shows 200; the gold display
		/// is a preview, nothing is spent yet.
		/// </summary>
		public void updateGoldValueFromBet (int pBetValue)
		{
				//update betEarningValueText text value
				betEarningValueText.setTextDirect ((int)(pBetValue * betMultiplicatorValue));
        
				//update playerGold text value
				playerGold.setText (PlayerInfo.Instance.getGold () - pBetValue);
		}
    
		/// <summary>
		/// Reads the values off the displayed counters, so the bet charged is whatever
		/// betAmountText holds at destruction.
		/// </summary>
		private void validBet ()
		{
				//init bet
				BetManager.Instance.reinitBet (betType, betEarningValueText.getValue ());

				//set player gold
				game.addGold(-betAmountText.getValue(), Vector3.zero);
				//update board display
				game.board.btBetInfo.updateInfo();
				Camera.main.GetComponent<Game> ().playSound (SoundManager.SOUND_ID.CREATE_WEAPON);
		}
    
		public void cancelBet ()
		{
				// -1 is the marker OnDestroy checks to skip placing the bet.
				betType = -1;
        
				// Adding zero gold appears to just refresh the gold display.
				game.addGold (0, Vector3.zero);
				GetComponent<Popup> ().close (0.5f);
		}
    
		void OnDestroy ()
		{
				// Closing the popup any other way than cancelBet commits the bet.
				if (betType != -1) {
						validBet ();
				}
		}
}
