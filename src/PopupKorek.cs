/*
 * Shows a Korek popup with the player's skill gem count. Its body switches between a buy-chest
 * panel and an info panel that carries a given message.
 */
using UnityEngine;

public class PopupKorek : MonoBehaviour {
	public Transform npcKorek;
	public IncrementalText nbSkillGem;
	public TextMesh description;
	public Transform buyChestTransform;
	public Transform infoTransdorm;
	
	// Use this for initialization
	void Start () {
		
		//change layer name
		foreach(Transform child in npcKorek.transform)
		{
			SpriteRenderer lSpriteRenderer = child.GetComponent< SpriteRenderer>();
			if(lSpriteRenderer != null)
			{
				lSpriteRenderer.sortingLayerName = "UI";
				// Moves each NPC sprite onto the UI layer, twenty orders lower than before, so it
				// draws beneath the popup's own UI sprites.
				lSpriteRenderer.sortingOrder -=20;
			}
		}
		//init text values
		
		nbSkillGem.setTextDirect(Blacksmith.Instance.getSkillGemNumber());
		
	}
	
	public void displayBuyChest()
	{
		
		buyChestTransform.gameObject.SetActive(true);
		infoTransdorm.gameObject.SetActive(false);
		// Both panels wrap their description with the same width and line limit.
		description.text =TextUtilsTQ.formatString( LanguageManager.Instance.getString("korek_desc_chest"), 130,5);
	}  
	
	public void displayInfo(string pMessage)
	{
		buyChestTransform.gameObject.SetActive(false);
		infoTransdorm.gameObject.SetActive(true);
		description.text =TextUtilsTQ.formatString(pMessage, 130,5);

	}
}
