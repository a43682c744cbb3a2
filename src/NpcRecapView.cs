/*
 * Fills one NPC's end-of-day recap card with its sprite, satisfaction change, XP and score. After
 * a second it animates the satisfaction icon from the start-of-day star count to the current one.
 */
using UnityEngine;
using System.Collections;

public class NpcRecapView : MonoBehaviour {
	
	public SpriteRenderer miniNpc;
	public SpriteRenderer statisfactionIcon;
	public IncrementalText statisValue;
	public IncrementalText xpValue;
	public IncrementalText scoreValue;
	
	public Sprite bgNotHappy;
	
	public void display(short pNpcIndex, short pStatis, int pXpValue, int pScore, Recap pParentRecap) {
		
		Game game = Camera.main.GetComponent<Game>();
		
		iTween.RotateFrom(gameObject, iTween.Hash("x", 90f, "time", 0.5f, "easeType", "easeOutBack"));
		
		miniNpc.sprite = game.village.npcsSprites[pNpcIndex];
		
		statisValue.setText(pStatis);
		// A zero change hides the value; a negative one switches the card to the unhappy
		// background.
		if(pStatis == 0) {
			statisValue.gameObject.SetActive(false);
		}
		
		xpValue.setText(pXpValue);
		scoreValue.setText(pScore);
		
		if(pStatis < 0) {
			GetComponent<SpriteRenderer>().sprite = bgNotHappy;
		}
		
		int nbStarSatisfaction = Blacksmith.Instance.getNbNpcSatisfiedAtStartOfTheDay(pNpcIndex);
		
		// The start-of-day count is clamped to 0..SATISFACTION_MAX because it indexes
		// allStatisIcons, so -1 becomes 0.
		if(nbStarSatisfaction < 0) {
			nbStarSatisfaction = 0;
		}
		if(nbStarSatisfaction > Constants.SATISFACTION_MAX) {
			nbStarSatisfaction = Constants.SATISFACTION_MAX;
		}
		
		// The adventurer and NPC indices 0 and 1 show no satisfaction icon or value.
		if(pNpcIndex == Constants.ADVENTURER_ID || pNpcIndex == 0 || pNpcIndex == 1) {
			statisfactionIcon.gameObject.SetActive(false);
			statisValue.gameObject.SetActive(false);
		} else {
			statisfactionIcon.sprite = pParentRecap.allStatisIcons[nbStarSatisfaction];
			StartCoroutine(waitAndChangeStatis(pParentRecap.allStatisIcons[Blacksmith.Instance.getNbNpcSatisfied(pNpcIndex)], (pStatis != 0)));
		}
	}
	
	/// <summary>
	/// The icon is swapped only when satisfaction changed, while the value always slides left and
	/// fades.
	/// </summary>
	IEnumerator waitAndChangeStatis(Sprite pSprite, bool pChangeSprite) {
		yield return new WaitForSeconds(1);
		if (pChangeSprite) {
			statisfactionIcon.sprite = pSprite;
			iTween.ScaleFrom(statisfactionIcon.gameObject, iTween.Hash("x", .8f, "y", .8f, "time", .5f));
		}
		iTween.MoveAdd(statisValue.gameObject, iTween.Hash("x", -.5f, "time", .3f));
		iTween.FadeTo(statisValue.gameObject, iTween.Hash("a", 0f, "time", .3f));
	}
}
