/*
 * Shows the reward gem of a finished thief mission, adds the matching item to the inventory and
 * hides the thief from the village.
 */
using UnityEngine;

public class ThiefReward : MonoBehaviour
{
	public TextMesh description;
	public PopupNpcSpecials myPopup;
	public Transform myNpc;

	public SpriteRenderer gem1;
	
	void Start()
	{
		description.text = TextUtilsTQ.formatString(LanguageManager.Instance.getString("thief_reward"), 130, 3);
		myPopup.playAnim("good", false);
	}


	public void init(int pReward, Sprite pSpriteReward)
	{
		gem1.sprite = pSpriteReward;

		// 18 + 0 ; 18 + 1 ; 18 + 2 ; 18 + 3
		Game.Instance.getInventory().addQte((short)(18 + pReward - 1), 1);
		Game.Instance.village.hideThief();

	}

	/// <summary>
	/// Only closes the panel, because the item was already added in init.
	/// </summary>
	public void finishThief()
	{
		myPopup.playAnim("good", true);

		gameObject.SetActive(false);

		myPopup.displayinfoText(LanguageManager.Instance.getString("item_in_inventory"));

		Game.Instance.playSound(SoundManager.SOUND_ID.CREATE_GEM);
		
	}

}
