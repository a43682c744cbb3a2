/*
 * Buys a chest with skill gems. It closes its popup, then either grants the chest reward and
 * spends nbGem gems, or shows a not-enough-gems message.
 */
using UnityEngine;

public class buttonKorekBuyChest : MonoBehaviour {

	public Constants.CHEST_TYPE typeChest;
	public int nbGem;
	public Popup myPopup;
	
	private Game game;
	
	void Awake(){
		game = Camera.main.GetComponent<Game>();
	}

	void OnMouseUpAsButton(){
		myPopup.close();
		if(Blacksmith.Instance.getSkillGemNumber() >= nbGem){
			game.displayPopupRewardChest(typeChest, LanguageManager.Instance.getString("chest_bought"), -1);
			game.addSkillGem(-nbGem);
			Blacksmith.Instance.HasBoughtKorekChest = true;
		}else{
			game.displayTextMessage(LanguageManager.Instance.getString("need_more_gem"));
			// The gem popup opens 0.4 seconds later, after the message appears.
			Invoke("displayGemDelayed", 0.4f);
		}
	}
	
	private void displayGemDelayed(){
		game.displayGemPopup();
	}
}
