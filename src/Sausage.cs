using UnityEngine;
using System.Collections;

/* Saussage sizzling hace sizzle frite
	 * Item to boost the Hobbit
	 */

public class Sausage : Element
{
	//Sprite modification du sprite quand la saucisse fond d'un coté
	public Sprite cookedSprite;
	
	// Is used to indicated whether it has been moved or not
	private bool hasMove; 
	
	// Original coordinates of the mouse
	private Vector3 initPosition; 

	// Drag and drop
	private void OnMouseDrag () {		
		if (game.currentPopup == null  && !game.isDuringRecap() && !game.gameIsPaused()) 
		{
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			displayOnTop();
			transform.position = new Vector3(mousePosition.x, mousePosition.y, -1);
			if (!hasMove) {
				// A drag under 0.4 world units on both axes still counts as a click, so the item
				// popup opens.
				if (Mathf.Abs (initPosition.x - mousePosition.x) >= 0.4f || Mathf.Abs (initPosition.y - mousePosition.y) >= 0.4f)
				{
					hasMove = true;
				}
			}
		}
	}
	
	// Show the popup is the mouse is up and as never been down
	private void OnMouseUpAsButton () {
		if (!hasMove) {
			goBack ();
			game.displayItemPopup(this);
		}
	}

	// In the case the mouse is up after the item has been move.
	private void OnMouseUp () {
		
		if (hasMove) {

			Npc hobbit = null;
			// A zero direction makes this a point test at the sausage's own position.
			RaycastHit2D hit=Physics2D.Raycast(transform.position,Vector2.zero);
			
			if (hit.collider!=null)	
			{	
				if (hit.transform.GetComponent<Npc>()!=null)
				{
					hobbit = hit.transform.GetComponent<Npc>();
				}
			}
			
			// Checks if the sausage has been put on the hobbit
			// Feed the hobbit
			if(hobbit!=null && hobbit.getId() == Constants.BOSS_HOBBIT)
			{
				// Takes one sausage off the hobbit's demand
				hobbit.getBubbleWeapon().setQte(hobbit.getBubbleWeapon().getQte()-1);
				
				iTween.RotateAdd ( gameObject, iTween.Hash("y", 360, "time", .5f, "easeType", "easeOutBack"));
				iTween.ScaleTo ( gameObject, iTween.Hash("x", 0, "y", 0, "time", .3f, "delay", .2f));
				hobbit.playAnim("good");
				game.playSound(SoundManager.SOUND_ID.EAT_SAUSAGE);
				
				if(getMagic()>0){
					game.addToScore(1000, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0));
					game.displayTextMessage(LanguageManager.Instance.getString("magic_sausage"));
				}

				// The hobbit leaves once its sausage count reaches exactly 0.
				if (hobbit.getBubbleWeapon().getQte() == 0){
					hobbit.leave();
				}
				// Destruction waits 0.5 s so the spin and shrink tweens can play.
				Slot slot = transform.parent.GetComponent<Slot>();
				if(slot != null){
					slot.destroyElement(0.5f);
				}					
			}
			else
			{
				// go back to initial position
				goBack();
			}
			// Reset so the next press starts out as a click.
			hasMove = false;
		}
		
	}
	
	//animation to go back at the initial position of the icon
	private void goBack () {
		transform.renderer.sortingLayerName = "Elements";
		iTween.MoveTo(gameObject, initPosition, 0.3f);
	}

	// display on top of all layers
	public void displayOnTop () {
		transform.renderer.sortingLayerName = "UI";
	}
	
	// initialize sausage
	public void init (Vector3 pPosition)
	{
		init();
		iTween.MoveFrom ( gameObject, iTween.Hash("position", pPosition, "time", .5f, "delay", .5f, "easeType", "easeOutQuart"));
		Blacksmith.Instance.incrementeNbSaussages();
	}
	
	// initialize sausage
	public void init ()
	{
		mItemId = 101;
		mName = LanguageManager.Instance.getString("sausage_title");
		mDescription = LanguageManager.Instance.getString("sausage_desc");
		
		iTween.ScaleFrom ( gameObject, iTween.Hash("x", 0, "y", 0, "time", .8f, "delay", .4f, "easeType", "easeOutBounce"));
		// The collider stays off until cooked, so a raw sausage cannot be dragged or clicked.
		GetComponent<BoxCollider2D>().enabled = false;
		StartCoroutine (waitAndCook());
	}

	// prepare sausage to cook
	public void cookDirect(){
		GetComponent<BoxCollider2D>().enabled = true;
		GetComponent<SpriteRenderer>().sprite = cookedSprite;
		// goBack returns to this position, so it is taken when the sausage becomes draggable.
		initPosition = transform.position;
	}
	
	// cook sausage even if not put on the grid
	private IEnumerator waitAndCook(){
		yield return new WaitForSeconds(3);
		// A disabled collider means cookDirect has not run yet. This prevents cooking twice.
		if (!GetComponent<BoxCollider2D>().enabled) {
			cookDirect();
			iTween.ScaleFrom ( gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "time", .5f, "easeType", "easeOutElastic"));
			Slot slot = transform.parent.GetComponent<Slot>();
			if(slot != null){
				slot.deburn();
			}	
		}
	}
}
