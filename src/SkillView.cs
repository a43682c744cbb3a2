/*
 * Displays one skill row with its localized name, icon and level pips. The skill's level is read
 * from and written to Blacksmith, and the owning Academy's text is refreshed on each level change.
 * Clicking the row opens the skill popup.
 */
using UnityEngine;

public class SkillView : MonoBehaviour {
	public TextMesh name;
	public SpriteRenderer icon;
	public SpriteRenderer[] levelIcons;
	public SpriteRenderer buttonIcon;
    public SpriteRenderer lockClosed;
	
	private short id;
	private short currentLevel;
	
	private Academy academy;
	

    public Sprite lockOpenSprite;

	void OnMouseUpAsButton() {
        Game game = Camera.main.GetComponent<Game>();
        
        // Clicks are ignored while another popup is open.
        if (game.currentPopup == null) {
            game.displaySkillPopup(GetComponent<SkillView>());
            iTween.PunchScale(gameObject,iTween.Hash("amount",new Vector3(0.2f,0.2f,0),"time",0.3f));
        }
	}
	
	/// <summary>
	/// academy is assigned first because setLevel calls academy.updateText.
	/// </summary>
	public void init(short pId, Academy pAcademy) {
		academy = pAcademy;
		
		name.text = LanguageManager.Instance.getStringArray("skills_names[]",pId);
		id = pId;
		
		setLevel(Blacksmith.Instance.getSkillLevel(pId));
		
		icon.sprite = pAcademy.iconSprites[id];

		if (id%2 == 1) {
			icon.transform.setXPosition(icon.transform.position.x+0.65f);
		}
	}
	
	public int getId() {
		return id;
	}
	
	public int getCurrentLevel() {
		return currentLevel;
	}
	
	public void setLevel(short pLevel) {
		short max = (short)levelIcons.Length;
		currentLevel = pLevel;
		
		// Pips below currentLevel are shown, so level 2 with five pips lights the first two.
		for (short i=0;i<max;i++) {
			levelIcons[i].renderer.enabled = (i<currentLevel);
		}
		
		academy.updateText();
	}
	
	/// <summary>
	/// Hides the lit pips, zeroes the level in Blacksmith, and returns the level plus
	/// 0+1+…+(level−1); level 3 returns 3+0+1+2 = 6.
	/// </summary>
	public short reinit() {
		short result = currentLevel;
		
		for (short i=0;i<currentLevel;i++) {
			levelIcons[i].renderer.enabled = false;
			result += i;
		}
		
		currentLevel = 0;
		
		Blacksmith.Instance.setSkillLevel(id,0);
		
		return result;
	}
}
