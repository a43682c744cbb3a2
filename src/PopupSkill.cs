/*
 * Shows the details of one skill in a popup that flies out of the tapped SkillView to the screen
 * center and later flies back. init copies the skill's icon and localized name, reads the owned
 * level from Blacksmith and calls displaySkillLevel. displaySkillLevel can be called again to
 * preview another level; it updates the price, level icons, selector, buy button, description and
 * explanation pictures. getCurrentSkillShowned reports the previewed level. close, which Escape
 * also triggers, animates the popup back to the skill view and destroys it.
 */
using UnityEngine;

public class PopupSkill : MonoBehaviour {

	private const short LEVEL_MAX = 4;

	public SpriteRenderer icon;
	public TextMesh name;
	public TextMesh description;
	public TextMesh price;

	private Vector3 itemPosition;

	public SpriteRenderer[] levelIcons;
	public SkillView skillView;

	public buttonBuySkill buttonBuy;
	public SpriteRenderer skillSelector;

	public Transform[] skillExplications;

	private short currentLevelSkill;
	private short currentSkillShowned;

	public void init(SkillView pSkillView){

		skillView = pSkillView;
		icon.sprite = pSkillView.icon.sprite;
		transform.rotation = Quaternion.Euler(new Vector3(0,180,10));
		transform.localScale = new Vector3(1,1,1);
		itemPosition = pSkillView.transform.position;
		transform.position = new Vector3(itemPosition.x,itemPosition.y,transform.position.z);
		string stringName = LanguageManager.Instance.getStringArray("skills_names[]",pSkillView.getId());
		// Line breaks in the localized name are turned into spaces so it fits on one line.
		stringName = stringName.Replace('\n',' ');
		name.text = stringName;

		currentLevelSkill = Blacksmith.Instance.getSkillLevel((short)pSkillView.getId());
		// At level 3 the owned level itself is previewed; below that, the next level is previewed,
		// so owning 0 previews level 1.
		if(currentLevelSkill == 3){
			displaySkillLevel(currentLevelSkill);
		}else{
			displaySkillLevel(currentLevelSkill +1);
		}



		iTween.MoveTo(gameObject, iTween.Hash(
			"x", Camera.main.transform.position.x,
			"y", Camera.main.transform.position.y,
			"time", 0.5
			));

		iTween.ScaleFrom(gameObject, iTween.Hash(
			"x", 0,
			"y", 0,
			"time", 1
			));
		
		iTween.RotateTo(gameObject, iTween.Hash(
			"y", 0,
			"z", 0,
			"time", 0.7f,
			"easeType", "easeOutBack"
			));

	}

	public void displaySkillLevel(int pSkillLevel){

		currentSkillShowned = (short)pSkillLevel;
		int priceValue = 0;
		// The price is the sum of the level numbers above the owned level, up to the previewed
		// one. Owning 1 and previewing 3 gives 3 + 2 = 5, and previewing a level already owned
		// costs 0.
		for(int i = pSkillLevel ; i > 0 ; i--){
			if(i > currentLevelSkill){
				priceValue += i;
			}
		}
		price.text = priceValue.ToString();

		for(short i = 0,c = (short)levelIcons.Length ; i < c ; i++){

			// An icon stays visible only for a level already owned.
			levelIcons[i].gameObject.SetActive(i < currentLevelSkill);

		}

		// Levels 1 to 3 put the selector on their own icon and allow buying only above the owned
		// level; any higher value pins the selector to the third icon and disables buying.
		if(pSkillLevel < 4){
			skillSelector.transform.position = levelIcons[pSkillLevel -1].transform.position;
			buttonBuy.GetComponent<Button>().setActive(pSkillLevel > currentLevelSkill);
		}else{
			skillSelector.transform.position = levelIcons[2].transform.position;
			buttonBuy.GetComponent<Button>().setActive(false);
		}

		// Each skill has three consecutive description entries, so skill 2 at level 1 reads entry
		// 2*3+0 = 6.
		int key = skillView.getId() * 3 + pSkillLevel -1;
		description.text = TextUtilsTQ.formatString(LanguageManager.Instance.getStringArray("skills_description[]",key),160,3);


		// When that key lies inside skillExplications, only the previewed level's entry among the
		// skill's three is shown.
		if(key < skillExplications.Length){
			for(int i = 0; i < 3 ; i++){
				key = skillView.getId() * 3 + i;
				skillExplications[key].gameObject.SetActive(i == pSkillLevel -1);
			}
		}
	}

	public short getCurrentSkillShowned(){
		return currentSkillShowned;
	}

	void Update () {

		if(Input.GetKeyUp(KeyCode.Escape)){
			Game game = Camera.main.GetComponent<Game>();
			// Escape acts only on the popup Game holds as current, so a popup underneath does not
			// close too.
			if(game.currentPopup != null && game.currentPopup.GetComponent<PopupSkill>() == this){
				close();
			}
		}
	}

	public void close(){
		Camera.main.GetComponent<Game>().closePopup();
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", itemPosition.x,
			"y", itemPosition.y,
			"time", 0.4
			));
		
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 0,
			"y", 0,
			"time", 0.4
			));
		
		iTween.RotateTo(gameObject, iTween.Hash(
			"y", 180,
			"z", 10,
			"time", 1
			));

		// Destruction at 0.5 seconds cuts the 1 second rotation short.
		Destroy(gameObject, 0.5f);
	
	}
}
