/*
 * Fills the statistics screen from Blacksmith and PlayerInfo on Start, works out catalog
 * completion and the total price of the best weapons, reports both to achievements, and posts the
 * high score. menu and buttonTab are parallel arrays; display switches the visible panel and swaps
 * the tab sprites.
 */
using UnityEngine;
using SimpleJSON;

public class Stats : MonoBehaviour {


	public TextMesh weaponsForged;
	public TextMesh heroHappy;
	public TextMesh mineralTotal;
	public TextMesh gemTotal;
	public TextMesh saussagesTotal;
	public TextMesh questTotal;
	public TextMesh adventurerQuestTotal;
	public TextMesh collectSell;
	public TextMesh betWon;
	public TextMesh highscore;
	public TextMesh maxSessionReached;
	public TextMesh maxSessionReachedDetails;
	public TextMesh questOver;
	public IncrementalText goldForBestWeapons;
	public TextMesh catalogPercentage;
	public TextMesh goldEarnt;
	public TextMesh heroBad;

	public Transform[] menu;
	public buttonStatTabs[] buttonTab;
	public IncrementalText goldPlayer;
	/// <summary>
	/// Defaults to 0, matching the tab that Start shows.
	/// </summary>
	int currentMenu;
	// Use this for initialization
	void Start () {
		goldPlayer.setTextDirect(PlayerInfo.Instance.getGold());
		weaponsForged.text = Blacksmith.Instance.nbWeaponForged.ToString();
		heroHappy.text = Blacksmith.Instance.nbHeroHappy.ToString();
		highscore.text = PlayerInfo.Instance.getHighScore().ToString();
		maxSessionReached.text = Blacksmith.Instance.maxSessionReached.ToString();
		mineralTotal.text = Blacksmith.Instance.getNbMineralCraft().ToString();
		gemTotal.text = Blacksmith.Instance.getNbGemCraft().ToString();
		questTotal.text = Blacksmith.Instance.getNbQuestsAchieved().ToString();
		adventurerQuestTotal.text = Blacksmith.Instance.getNbQuestsAdventurerAchieved().ToString();
		saussagesTotal.text = Blacksmith.Instance.nbSaussages.ToString();
		betWon.text = Blacksmith.Instance.getNbBetWon().ToString();
		collectSell.text = Blacksmith.Instance.getCollectSell().ToString();
		int nbMenu = menu.Length;
		menu[0].gameObject.SetActive(true);
		// Entries after index 0 may be null and are skipped; menu[0] must exist.
		for(int i=1; i< nbMenu; i++)
		{
			if(menu[i] != null)
				menu[i].gameObject.SetActive(false); 
		}
		buttonTab[0].GetComponent<SpriteRenderer>().sprite = buttonTab[0].activeSprite;
		// The third tab shows only once a legendary weapon is unlocked.
		buttonTab[2].gameObject.SetActive(Blacksmith.Instance.getListOfLegendaryWeaponUnlocked().Count > 0);

		int total = 0;	
		for(int i=0;i < 10;i++)
		{
			total+= Blacksmith.Instance.getMaxWeaponNature(i);
		}
		AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.READY_FOR_COMMAND,total); 

		// The sum of each slot's best nature over the largest possible sum; for example, a total
		// of 15 with MINERAL_NATURE_MAX 5 gives 15/50, truncated to 30%.
		catalogPercentage.text =  (int)(((float)total/(Constants.MINERAL_NATURE_MAX * 10) )*100) + "%";

		JSONNode node;
		int bestWeaponTotalWorth =0;
		for(int i=0;i < 10;i++)
		{
			node = Blacksmith.Instance.getBestJSONWeapon(i);
			// Skips slots with no node, an empty string, a literal pair of quotes or no price.
			if(node != null && node != string.Empty && node != "\"\"" && node["price"] != null)
			{
				bestWeaponTotalWorth += node["price"].AsInt;
			}
		}
		goldForBestWeapons.setTextDirect(bestWeaponTotalWorth);

		AchievementManager.Instance.checkAndReplaceAchievement(AchievementManager.ACHIEVEMENTS.DELUXE_COLLECTION,bestWeaponTotalWorth); 

		// Passes the stored high score back through checkAndsetHighScore before posting it.
		PlayerInfo.Instance.checkAndsetHighScore(PlayerInfo.Instance.getHighScore());
		PlayerInfo.Instance.postHighscore();
		
	}

	public void display(int pMenu)
	{
		// Ignores the current tab and null panels, so the sound and punch do not replay.
		if(pMenu != currentMenu && menu[pMenu] != null)
		{

			menu[currentMenu].gameObject.SetActive(false);
			menu[pMenu].gameObject.SetActive(true);
			// The old tab goes passive before the new one turns active.
			buttonTab[currentMenu].GetComponent<SpriteRenderer>().sprite = buttonTab[currentMenu].passiveSprite;
			buttonTab[pMenu].GetComponent<SpriteRenderer>().sprite = buttonTab[pMenu].activeSprite;

			iTween.PunchPosition(buttonTab[pMenu].gameObject, iTween.Hash("y",0.4f,  "time" ,0.9f));

			Game.Instance.playSound(SoundManager.SOUND_ID.BUTTON_STAT_TAB);
			currentMenu = pMenu;
		}
	}

}
