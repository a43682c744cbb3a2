/*
 * Builds the skill screen: init spawns one SkillView per Blacksmith.SKILL value below NB_SKILL and
 * grays out and disables the ones still locked. A view counts as unlocked when its BoxCollider2D
 * is enabled, and both checkLockedSkill and unlockSkill rely on this. Lock state is read from the
 * tutorial flag and from the STRENGTH and INTELLIGENCE levels. The gem counter is redrawn from
 * Blacksmith after changes.
 */
using UnityEngine;

public class Academy : MonoBehaviour {
	public SkillView skillView;
	public IncrementalText skillPointsAvailable;
	public SkillView[] skillViewList;
	public Sprite[] iconSprites;
	public PopupKorek popupKorekPrefab;
	public Transform newInfo;
	
	public void init(){
		skillViewList = new SkillView[(int) Blacksmith.SKILL.NB_SKILL];
		for(short i = 0; i < (int) Blacksmith.SKILL.NB_SKILL; ++i){
			SkillView anInstance = Instantiate(skillView) as SkillView;
			anInstance.init(i, this);
			anInstance.transform.parent = transform;
			// Rows are spaced 1 unit apart, going down from y = 4.5: index 0 sits at 4.5 and index
			// 3 at 1.5.
			anInstance.transform.localPosition = new Vector3(0,4.5f - (i * 1f), 0);
			skillViewList[i] = anInstance;
			checkLockedSkill(i, anInstance);
		}
		updateSkillGem();
		
		// A BOUST level of 0 is treated as a first visit, so the academy tutorial popup is shown.
		if(Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.BOUST) == 0){
			Game.Instance.displayPopupTutoEvent("tuto_event_title", "event_enter_academy", null);
		}
		updateAllLockAll();
		iTween.PunchScale(newInfo.gameObject, iTween.Hash("x", -0.8f, "y", 0.8f, "time", 1f, "delay", 0.5f, "easeType", "easeOutElastic", "loopType", "loop"));
	}
	
	public void displayPopupKorek(bool pValue){
		Game game = Game.Instance;
		// Only one popup can be open at a time. At z = -5 the new popup sits in front, at the
		// camera's x and y.
		if(game.currentPopup == null){
			PopupKorek popupKorek = Instantiate(popupKorekPrefab, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -5f), Quaternion.identity) as PopupKorek;
			game.currentPopup = popupKorek.transform;
			game.displayBlackTransparentBG();

			// Below the unlock level only the description is shown. At or above it, the chest
			// offer appears until the chest has been bought.
			if(Blacksmith.Instance.getLevel() >= TutorialManager.LEVEL_FOR_UNLOCK_KOREK){
				if(!Blacksmith.Instance.HasBoughtKorekChest){
					popupKorek.displayBuyChest();
				}else{
					popupKorek.displayInfo(LanguageManager.Instance.getString("korek_no_chest"));
				}
			}else{
				popupKorek.displayInfo(LanguageManager.Instance.getString("korek_desc_info"));
			}
		}
	}
	
	public void checkLockedSkill(int pIndex, SkillView pSkillView){
		if(pSkillView != null){
			// A skill is locked if the tutorial is unfinished and the skill is not BOUST. It is
			// also locked if it comes after INTELLIGENCE while STRENGTH or INTELLIGENCE is still
			// at 0.
			if((!Game.Instance.session.hasDoneTuto() && pIndex != (int) Blacksmith.SKILL.BOUST) || (pIndex > (int) Blacksmith.SKILL.INTELLIGENCE && (Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.STRENGTH) < 1 || Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.INTELLIGENCE) < 1))){
				pSkillView.icon.color = Color.gray;
				pSkillView.buttonIcon.color = Color.gray;
				foreach(Transform child in pSkillView.buttonIcon.transform){
					child.GetComponent<SpriteRenderer>().color = Color.gray;
				}
				pSkillView.GetComponent<BoxCollider2D>().enabled = false;
			}else{
				pSkillView.lockClosed.gameObject.SetActive(false);
			}
		}
	}
	
	void unlockSkill(int pIndex, SkillView pSkillView){
		// Only views that checkLockedSkill disabled are changed, so already unlocked views are
		// left alone.
		if(!pSkillView.GetComponent<BoxCollider2D>().enabled){
			pSkillView.icon.color = Color.white;
			pSkillView.buttonIcon.color = Color.white;
			foreach(Transform child in pSkillView.buttonIcon.transform){
				child.GetComponent<SpriteRenderer>().color = Color.white;
			}
			pSkillView.GetComponent<BoxCollider2D>().enabled = true;
			
			pSkillView.lockClosed.gameObject.SetActive(true);
			
			// The lock gets a light Rigidbody2D, a random upward push and a spin, so it tumbles
			// away.
			pSkillView.lockClosed.gameObject.AddComponent<Rigidbody2D>();
			pSkillView.lockClosed.GetComponent<Rigidbody2D>().mass = 0.1f;
			pSkillView.lockClosed.GetComponent<Rigidbody2D>().drag = 0f;
			pSkillView.lockClosed.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-10f, 10f), Random.Range(5.0f, 10f)));
			pSkillView.lockClosed.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-1000.0f, 1000.0f));
		}
	}
	
	public void updateAllLockAll(){
		for(short i = 0; i < (int) Blacksmith.SKILL.NB_SKILL; ++i){
			checkLockedSkill(i, skillViewList[i]);
		}
		newInfo.gameObject.SetActive(false);
	}
	
	public void reinitAll(){
		int currentUsedGems = 0;
		for(short i = 0; i < (int) Blacksmith.SKILL.NB_SKILL; ++i){
			currentUsedGems += skillViewList[i].reinit();
		}
		// Each reinit returns the gems spent on its skill. For example, 5 available plus 3
		// refunded gives 8.
		Blacksmith.Instance.setSkillGemNumber((short) (Blacksmith.Instance.getSkillGemNumber() + currentUsedGems));
		updateText();
	}
	
	public void updateText(){
		skillPointsAvailable.setTextDirect(Blacksmith.Instance.getSkillGemNumber());
	}
	
	public void unlocksSkills(){
		// STRENGTH and INTELLIGENCE open once BOUST reaches 1. Skills from CRITICAL_STRIKE on also
		// need both of them at level 1.
		if(Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.BOUST) >= 1){
			if(Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.STRENGTH) < 1){
				unlockSkill((int) Blacksmith.SKILL.STRENGTH,  skillViewList[(int) Blacksmith.SKILL.STRENGTH]);
			}
			if(Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.INTELLIGENCE) < 1){
				unlockSkill((int) Blacksmith.SKILL.INTELLIGENCE,  skillViewList[(int) Blacksmith.SKILL.INTELLIGENCE]);
			}
			if(Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.STRENGTH) >= 1 && Blacksmith.Instance.getSkillLevel((int) Blacksmith.SKILL.INTELLIGENCE) >= 1){
				for(int i = (int) Blacksmith.SKILL.CRITICAL_STRIKE; i < (int) Blacksmith.SKILL.NB_SKILL; ++i){
					unlockSkill(i,  skillViewList[i]);
				}
			}
		}
	}
	
	public void updateSkillGem(){
		skillPointsAvailable.setTextDirect(Blacksmith.Instance.getSkillGemNumber());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
