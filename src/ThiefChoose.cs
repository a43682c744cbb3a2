/*
 * Lets the player choose one of three thief missions and shows its gems, length, title and cost.
 * On validation, if there is enough gold, it pays the cost and starts the mission through Game.
 */
using UnityEngine;

public class ThiefChoose : MonoBehaviour
{
	public Transform selector;
	public SpriteRenderer gem1;
	public SpriteRenderer gem2;
	public Sprite[] allGems;
	public TextMesh nbDaysText;
	public IncrementalText costText;
	public TextMesh itemTitle;
	public TextMesh description;
	public PopupNpcSpecials myPopup;
	public Transform myNpc;
	
	private int buttonSelectedId;
	private int nbDay;
	private int cost;
	private int rewardType;
	private void Awake()
	{
		description.text = TextUtilsTQ.formatString(LanguageManager.Instance.getString("thief_choose_desc"), 130, 3);
	}


	public void selectButton(int pButtonId, Transform pButtonTransform)
	{
		buttonSelectedId = pButtonId;

		// Integer Random.Range excludes its top value, so button 0 gives reward type 1 or 2,
		// button 1 gives 3 or 4, and any other id gives 5 or 6.
		switch(pButtonId)
		{
			case 0:
				gem1.sprite = allGems[0];
				gem2.sprite = allGems[1];
				nbDay = 1;
				cost = 100;
				rewardType = Random.Range(1, 3);
				break;
			case 1:
				gem1.sprite = allGems[2];
				gem2.sprite = allGems[3];
				nbDay = 3;
				cost = 500;
				rewardType = Random.Range(3, 5);
				break;
			default:
				gem1.sprite = allGems[4];
				gem2.sprite = allGems[5];
				nbDay = 5;
				cost = 1000;
				rewardType = Random.Range(5, 7);
				break;

		}

		selector.position = pButtonTransform.position;
		nbDaysText.text = nbDay.ToString() + " " +  LanguageManager.Instance.getString("days_stats");
		itemTitle.text = LanguageManager.Instance.getStringArray("thief_item[]", pButtonId);
		costText.setTextDirect(cost);
	}


	public void validateThief()
	{
		// With too little gold nothing happens. Otherwise the gold is spent, the mission starts
		// and this chooser hides so the popup can show its info text.
		if(PlayerInfo.Instance.getGold() >= cost)
		{
			myPopup.playAnim("good", true);
			Game.Instance.addGold(-cost, Vector3.zero);
			Game.Instance.validateThief(nbDay, rewardType);
			gameObject.SetActive(false);
			myPopup.displayinfoText(LanguageManager.Instance.getString("mission_granted"));

			Game.Instance.playSound(SoundManager.SOUND_ID.SELL_SUCCESS);
			
		}
	}

	void Update()
	{

	}
}
