/*
 * Claims this button's quest at its index through the quest panel, passing the village XP gauge;
 * the index is narrowed to short.
 */
using UnityEngine;

public class buttonReclameQuest : MonoBehaviour {

	public Quest quest;
	public int index;
	public QuestPanel questPanel;

	private void OnMouseUpAsButton()
	{	
		questPanel.reclameQuest(quest, Camera.main.GetComponent<Game>().village.xpGauge, (short) index);
	}
	
}
