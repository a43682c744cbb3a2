/*
 * Fills and animates a reward popup for one of three cases: a gold amount, a stone amount, or a
 * chest that can be followed by a hero. Awake hides every reward sprite and every chest, so each
 * display method turns on only the visual for its own case. The caller picks one of
 * displayGoldReward, displayStoneReward or displayChest after the popup is created. Each of them
 * sets the title and a localized description and starts the endless spin of FXBig. Enabling the
 * object plays the reward sound, and Start schedules the fireworks for removal.
 */
using UnityEngine;

public class PopupReward : MonoBehaviour {

	public Transform goldRewardSprite;
	public IncrementalText goldRewardValue;


	public Transform stoneRewardSprite;
	public IncrementalText stoneRewardValue;
	public TextMesh title;
	public TextMesh description;



	public Transform FXBig;
	public Transform fireWorks;

	public Chest chestAdventurer;
	public Chest chestBoss;
	public Chest chestNormal;
	public Transform npcPosition;
	public Button buttonOk;

	public void displayGoldReward(int pValue , string pTitle){
		goldRewardValue.setTextDirect(pValue);
		goldRewardSprite.gameObject.SetActive(true);
		title.text = pTitle;
		description.text = LanguageManager.Instance.getString("gold_earned");
		// RotateFrom starts the sprite turned 180 degrees on y and springs it back to its current
		// rotation, so the icon flips into view after a 0.05 second delay.
		iTween.RotateFrom(
			goldRewardSprite.gameObject, iTween.Hash(
				"y", 180,
				"time", 1.5,
				"easeType",
				"easeOutElastic",
				"delay",0.05f
			)
		                  );

		// One full z turn every 10 seconds, looped, keeps the background effect spinning for as
		// long as the popup exists.
		iTween.RotateAdd(
			FXBig.gameObject, iTween.Hash(
				"z", 360,
				"time", 10f,
				"loopType",
				"loop",
				"easeType","linear"
			)
		                  );

	}

	public void displayStoneReward(int pValue , string pTitle){
		stoneRewardValue.setTextDirect(pValue);
		stoneRewardSprite.gameObject.SetActive(true);
		title.text = pTitle;

		description.text = LanguageManager.Instance.getString("stone_earned");
		iTween.RotateFrom(
			stoneRewardSprite.gameObject, iTween.Hash(
				"y", 180,
				"time", 1.5,
				"easeType",
				"easeOutElastic",
				"delay",0.05f
			)
			)
			;
		
		
		iTween.RotateAdd(
			FXBig.gameObject, iTween.Hash(
				"z", 360,
				"time", 10f,
				"loopType",
				"loop",
				"easeType","linear"
			)
			);

	}

	/// <summary>
	/// iTween calls this when the chest scale-in finishes and passes pNpcIndex as its completion
	/// parameter; a negative index means no hero, and nothing is shown.
	/// </summary>
	void displayNpc(short pNpcIndex){
		if(pNpcIndex >= 0){
			Npc npc = Camera.main.GetComponent<Game>().session.createNpc(pNpcIndex, false);
			npc.gameObject.SetActive(true);
			npc.isHero = false;
			Destroy(npc.collider2D);
			// The hero is parented under the popup and placed at its center, so it moves and is
			// destroyed along with the popup.
			npc.transform.parent = transform;
			npc.transform.position = transform.position;
			npc.transform.localScale = new Vector3(1,1,1);
			npc.hideBubbleWeapon();
			SpriteRenderer spriteRenderer;
			foreach (Transform t in npc.transform){
				
				spriteRenderer = t.GetComponent<SpriteRenderer>();
				if(spriteRenderer != null){
					// Each child sprite moves to the UI sorting layer so the hero draws with the
					// popup, and its order within that layer is shifted down by 20.
					spriteRenderer.sortingLayerName = "UI";
					spriteRenderer.sortingOrder -= 20 ;
				}
			}
			
			// Only y is animated: the hero slides from the popup center to npcPosition's height in
			// 0.3 seconds while growing back from half height.
			iTween.MoveTo(
				npc.gameObject,
			    iTween.Hash("y", npcPosition.position.y,
					"time", 0.3
				)
			);
			iTween.ScaleFrom(
				npc.gameObject, 
				iTween.Hash(
					"y", 0.5,
					"time", 0.3,
					"easeType","easeOutBack"
					)
				);
			
			npc.playAnim("good");
		} 	
	}

	public void displayChest(Constants.CHEST_TYPE pChestType , string pTitle , short pNpcIndex){
		buttonOk.gameObject.SetActive(false);

		Transform chestTransform;
		if(pChestType == Constants.CHEST_TYPE.NORMAL){
			chestTransform = chestNormal.transform;
			
			chestNormal.gameObject.SetActive(true);
			description.text = LanguageManager.Instance.getString("normal_chest");
		}else if(pChestType == Constants.CHEST_TYPE.BOSS){
			chestTransform = chestBoss.transform;
				
			chestBoss.gameObject.SetActive(true);
			description.text = LanguageManager.Instance.getString("great_chest");
		}else{
			chestTransform = chestAdventurer.transform;
				
			chestAdventurer.gameObject.SetActive(true);
			description.text = LanguageManager.Instance.getString("legendary_chest");
		}

		// With a hero, each "@" in the title is replaced by the localized name at pNpcIndex in
		// heros_names[].
		if(pNpcIndex >= 0){
			pTitle = pTitle.Replace("@",LanguageManager.Instance.getStringArray("heros_names[]",pNpcIndex));
		}
		title.text = pTitle;
			
		// The chest grows from zero width and height, and its onComplete calls displayNpc on this
		// object with pNpcIndex, so the hero appears only after the chest has popped in.
		iTween.ScaleFrom(
			chestTransform.gameObject,
			iTween.Hash(
				"x",0.0f,
				"y",0.0f,
				"time",0.4f,
				"easeType",
				"easeOutElastic",
				"delay",0.05f,
				"onComplete", "displayNpc",
				"oncompletetarget", this.gameObject,
				"onCompleteParams",pNpcIndex)
			)
			;

		iTween.RotateAdd(
			FXBig.gameObject, iTween.Hash(
				"z", 360,
				"time", 10f,
				"loopType",
				"loop",
				"easeType","linear"
			)
			);
		

	}

	// Use this for initialization
	void Awake () {
	
		stoneRewardSprite.gameObject.SetActive(false);
		goldRewardSprite.gameObject.SetActive(false);
		chestAdventurer.gameObject.SetActive(false);
		chestBoss.gameObject.SetActive(false);
		chestNormal.gameObject.SetActive(false);

	


		
	}

	void OnEnable(){
		Camera.main.GetComponent<Game>().playSoundDelay(SoundManager.SOUND_ID.POPUP_REWARD,0.1f);
	}

	void Start(){
		
		if(fireWorks != null){
			// The fireworks are removed 2 seconds after Start, so they play only while the popup
			// opens.
			Destroy(fireWorks.gameObject,2);
		}
	}
}
