using UnityEngine;
using System.Collections;

public class PopupTuto : MonoBehaviour {
	
	
	public TextMesh npcDesc;
	
	public Transform btNext;
	

	/**
	 * refs
	 */
	private Game game;

	// Use this for initialization
	void Start () {
		game = Camera.main.GetComponent<Game>();
		// Hide objects in the beginning or they will be visible
		transform.localScale = new Vector3(0,0,0); 
	}
	
	/**
	 * init with delay
	 */
	public void init(int pTutoState, float pDelay) {
		StartCoroutine(waitAndInit(pTutoState, pDelay));
	}
	
	public void init(int pTutoState) {
		init(pTutoState, 0f);
	}
	
	IEnumerator waitAndInit(int pTutoState, float pDelay) {
		yield return new WaitForSeconds (pDelay);
		
		// Stop tweening the NPC tuto 
		iTween.Stop(gameObject);
		
		// Build the tuto 
		updateTuto(pTutoState);
		
		// Prepare to run tween
		transform.localScale = new Vector3(.5f,0,1);
		
		// Run the tween to show the popup tuto
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", .4f));
	}
	
	void OnMouseUpAsButton() {
		// The button's renderer doubles as the "clickable" flag set in updateTuto, so a hidden
		// button means no advance.
		if (btNext.renderer.enabled) {
			game.session.updateAndCheckTuto();
		}
	}
	
	/// <summary>
	/// Build the tuto popup
	/// </summary>
	public void updateTuto(int pTutoState) {
		// Mise à jour de la description
		npcDesc.text = TextUtilsTQ.formatString(
			LanguageManager.Instance.getStringArray("tuto_desc[]",pTutoState),
			95, 3);

        // Only these step numbers show the next button and enable the click collider; on every
        // other step the popup ignores clicks, so the player cannot advance the tutorial from it.
        if (pTutoState == 0 || pTutoState == 2 || pTutoState == 9 || pTutoState == 12 
            || pTutoState == 13 || pTutoState == 19 || pTutoState == 20)
		{
			TransformUtils.setDisplay(btNext, true);
			collider2D.enabled = true;
		}
		else
		{
			TransformUtils.setDisplay(btNext, false);
			collider2D.enabled = false;
		}
	 }
}
