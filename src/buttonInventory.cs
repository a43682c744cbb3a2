/*
 * Holds at most one item on the inventory chest; setItem hands it in. The item can be dragged onto
 * board slots or NPCs, and it either takes effect or flies back. Press, drag and release share
 * actionDown and touchTime. A press records the time, and dragging starts only after
 * delayForInitDrag, so a quick tap on a loaded chest closes it instead. While dragging, the
 * hovered slot is stored in the game as the current slot; OnMouseUp reads it and then clears it.
 * Closing returns any held item to the game inventory and destroys its object.
 */
using UnityEngine;

public class buttonInventory : MonoBehaviour {

	/// <summary>
	/// Minimum seconds between slot raycasts while dragging, which caps hover checks at about eight
	/// per second.
	/// </summary>
	private const float dragDelay = 0.13f;
	/// <summary>
	/// The single item on the chest; null when empty.
	/// </summary>
	private Transform item;
	/// <summary>
	/// Set by a press on a loaded chest and cleared on release; the item follows the pointer only
	/// while this is true.
	/// </summary>
	private bool actionDown;
	public Sprite openSprite;
	public Sprite closedSprite;
	private Game game;
	/// <summary>
	/// Time.time after which the next drag raycast may run.
	/// </summary>
	private float nextDragMvt;
	
	/// <summary>
	/// Time.time of the last press, used to tell a tap from a drag.
	/// </summary>
	private float touchTime;
	/// <summary>
	/// How long a press must last before dragging starts; a release within this window counts as a
	/// tap.
	/// </summary>
	private float delayForInitDrag = 0.25f;

	void Start () {
		game = Camera.main.GetComponent<Game>();
		// Placed 0.7 units in from the right border and 1.7 above the bottom border.
		transform.setXYPositions(TuesdayCamera.getXRightBorder()-0.7f, TuesdayCamera.getYBottomBorder()+1.7f);
	}
	
	private void OnMouseUpAsButton(){
		// Ignored while a popup is open or the game is paused.
		if(game.currentPopup == null && !game.gameIsPaused()){
			// An empty chest opens the inventory view. The punch animation and the open-chest
			// sound run both here and inside open().
			if(item == null){
				iTween.PunchScale(gameObject, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.5f));
				game.displayInventory(0.2f);
				game.playSound(SoundManager.SOUND_ID.OPEN_CHEST);
				open();
			}else if(touchTime + delayForInitDrag >= Time.time){
				close();
			}
		}
	}
	
	/// <summary>
	/// Resolves a release of the held item. Weapons and magazine stones must land on an NPC; other
	/// items need the current slot. Any failed placement sends the item back, and the press state
	/// and current slot are cleared at the end.
	/// </summary>
	private void OnMouseUp(){
		if(item != null && !game.gameIsPaused()){
			// Set when the item cannot take effect where it was dropped, which sends it back to
			// the chest.
			bool elementPlace = false;
			
			if(item.GetComponent<Weapon>() != null){
				Npc npc = null;
				// A raycast with a zero direction finds the collider under the item's position.
				RaycastHit2D ray = Physics2D.Raycast(item.transform.position, Vector2.zero);
				if(ray.transform != null && ray.transform.GetComponent<Npc>() != null){
					npc = ray.transform.GetComponent<Npc>();
					if(npc != null){
						// If accepted, the weapon plays its sell animation, is detached and
						// destroyed after 1.5s, and the game resumes. If refused, it goes back.
						if(npc.acceptWeapon(item.GetComponent<Weapon>())){
							item.GetComponent<Weapon>().playSellAnimation();
							item.transform.parent = null;
							Destroy(item.gameObject, 1.5f);
							item = null;
							close();
							game.resumeGame();
						}else{
							goBack();
						}
					}
				}else{
					goBack();
				}
			}else if(item.GetComponent<Element>() != null && item.GetComponent<Element>().getId() == (short)Constants.ITEM_ID.STONE_MAGAZINES){
				// Magazine stones dropped on an NPC give it 50 extra turns and are consumed.
				Npc npc = null;
				RaycastHit2D ray = Physics2D.Raycast(item.transform.position, Vector2.zero);
				if(ray.transform != null && ray.transform.GetComponent<Npc>() != null){
					npc = ray.transform.GetComponent<Npc>();
					if(npc != null){
						item.transform.parent = null;
						npc.addTurn(50);
						useStone(item.GetComponent<Stone>(), ray.transform.position);
						game.updateTurn();
						item = null;
						close();
					}
				}else{
					goBack();
				}
			}else if(game.getCurrentSlot() != null){
				Element element = item.GetComponent<Element>();
				if(element != null && element.isAStone()){
				
					if(element.getId() == (short)Constants.ITEM_ID.STONE_FROZE){
						game.getCurrentSlot().deburn();
					
					}else if(element.getId() == (short)Constants.ITEM_ID.STONE_HEAT){
						// Records whether the slot was frozen before burning, so a frozen slot
						// ends up defrosted instead of burning.
						bool waEffectDefrost =  game.getCurrentSlot().isFrozen();
						game.board.burnSlot(game.getCurrentSlot());
						if(waEffectDefrost){
							game.getCurrentSlot().deburn();
						}
					
					}else if(element.getId() == (short)Constants.ITEM_ID.STONE_DEALS && !game.getCurrentSlot().isFree() && game.getCurrentSlot().getElement().GetComponent<Weapon>()){
						// Deals stones work only on an occupied slot holding a Weapon; otherwise
						// they fall to the last branch and go back.
						game.getCurrentSlot().getElement().GetComponent<Weapon>().setDiscount(true);
						
					}else if(element.getId() == (short)Constants.ITEM_ID.STONE_BLACKHOLE && !game.getCurrentSlot().isFree()){
						game.getCurrentSlot().destroyElement();
					
					}else if(element.getId() == (short)Constants.ITEM_ID.STONE_GEM && !game.getCurrentSlot().isFree()){
						if(game.getCurrentSlot().getElement().GetComponent<Element>() != null){
							// Adds 2 to 5 gems, because the int overload of Random.Range excludes
							// the upper bound 6.
							game.getCurrentSlot().getElement().GetComponent<Element>().addGem((short) Random.Range(2, 6));
						}else if(game.getCurrentSlot().getElement().GetComponent<Weapon>() != null){
							game.getCurrentSlot().getElement().GetComponent<Weapon>().addGem((short) Random.Range(2, 6));
						}
					
					}else if(element.getId() == (short)Constants.ITEM_ID.STONE_MAGIC){
						if(game.getCurrentSlot().getElement() != null && game.getCurrentSlot().getElement().GetComponent<Weapon>() != null){
							game.getCurrentSlot().getElement().GetComponent<Weapon>().addMagic((short) Random.Range(2, 6));
						}else{
							elementPlace = true;
						}
					
					}else if(element.getId() == (short)Constants.ITEM_ID.STONE_PHILOSOPHER && !game.getCurrentSlot().isFree()){
						//increment mineral
						Mineral mineral = game.getCurrentSlot().getElement().GetComponent<Mineral>();
						// Nature goes up by one until MINERAL_NATURE_MAX, then fusion is checked;
						// a mineral already at the cap rejects the stone.
						if(mineral != null && mineral.getNature() < Constants.MINERAL_NATURE_MAX){
							mineral.setNature((short) (mineral.getNature() + 1));
							game.board.checkMineralFusion(game.getCurrentSlot(), 0);
						}else{
							elementPlace = true;
						}
						
					}else{
						elementPlace = true;
					}
					
					// A stone that took effect is detached and consumed at the slot's position.
					if(!elementPlace){
						item.parent = null;
						useStone(item.GetComponent<Stone>(), game.getCurrentSlot().transform.position);
					}
				}else if(game.getCurrentSlot().isFree()){
				// Non-stone items go into a free slot; an occupied slot rejects them.
				game.getCurrentSlot().addElement(item);
				
				}else{
					elementPlace = true;
				}
				
				if(!elementPlace){
					// Only items without a Molt component finish placement here: colliders
					// refresh, the turn advances and the chest empties.
					if(item.GetComponent<Molt>() == null){
						//Sinon si c'est rien, c'est qu'il n'y a pas eu de changement
						elementPlaceInBoard();
					}
				}else{
					goBack();
				}
			}else{
				goBack();
			}
			
			actionDown = false;
			game.setCurrentSlot(null);
		}
	}
	
	/// <summary>
	/// Finishes a placement. item is cleared before close(), so the placed object is not also added
	/// back to the inventory.
	/// </summary>
	public void elementPlaceInBoard(){
		game.board.reinitAllSlotsCollider();
		game.updateTurn();
		item = null;
		close();
	}
	
	/// <summary>
	/// Plays the stone's board effect toward the destination, then destroys the stone after one
	/// second so the effect can run.
	/// </summary>
	private void useStone(Stone pStone, Vector3 pDestination){
		pStone.useOnBoard(pDestination);
		Destroy(pStone.gameObject, 1f);
	}
	
	/// <summary>
	/// A press counts only on a loaded chest while the game is unpaused.
	/// </summary>
	private void OnMouseDown(){
		if(item != null && !game.gameIsPaused()){
			actionDown = true;
			touchTime = Time.time;
		}
	}
	
	private void OnMouseDrag(){
			// After delayForInitDrag, the item follows the pointer, raised by DRAG_Y_DECAL, at z
			// -1.
			if(actionDown && touchTime + delayForInitDrag < Time.time){
			Vector3 tmp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			float y = tmp.y + Constants.DRAG_Y_DECAL;
			item.transform.position = new Vector3(tmp.x, y, -1);
	
			// Hover detection is throttled to one raycast per dragDelay.
			if(Time.time > nextDragMvt){
				nextDragMvt = Time.time + dragDelay;
				RaycastHit2D ray = Physics2D.Raycast(item.transform.position, Vector2.zero, 0);
			
				if(ray.collider != null){
					
					// The hit may be a slot or a child of a slot, such as the element it holds.
					// Any other hit clears the current slot.
					Slot slot = ray.transform.GetComponent<Slot>();
					if(slot != null){
						game.setCurrentSlot(slot);
					}else if(ray.transform.parent != null && ray.transform.parent.GetComponent<Slot>() != null){
						game.setCurrentSlot(ray.transform.parent.GetComponent<Slot>());
					}else{
					 	game.setCurrentSlot(null);
					}
				}else{
				 	game.setCurrentSlot(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the item back with no delay.
	/// </summary>
	public void goBack(){
		goBack(0);
	}
	
	/// <summary>
	/// Animates the item back above the chest after pDelay, removes it from the current slot if it
	/// was placed there, and refreshes the slot colliders.
	/// </summary>
	public void goBack(float pDelay){
		game.playSoundDelay(SoundManager.SOUND_ID.POPUP_OBJECTS, pDelay, 1.5f);
		
		iTween.MoveTo(item.gameObject, iTween.Hash("x", transform.position.x, "y", transform.position.y + 0.2f, "time", 0.5f, "delay", pDelay));
		
		// The item is put back on the UI layer, its collider disabled and reparented to the chest
		// only when it has a renderer.
		if(item.transform.renderer != null) {
			item.transform.renderer.sortingLayerName = "UI";
			item.GetComponent<BoxCollider2D>().enabled = false;
			item.transform.parent = transform;
		}
		// Undoes a placement if the item had already been added to that slot.
		if(game.getCurrentSlot() != null && game.getCurrentSlot().getElement() == item){
			game.getCurrentSlot().removeElement();
		}
		
		game.board.reinitAllSlotsCollider();
	}
	
	/// <summary>
	/// Accepts an item only when the chest is empty; later items are ignored. Weapons use their own
	/// top display, while other items move to the UI sorting layer.
	/// </summary>
	public void setItem(Transform pItem){
		if(item == null){
			item = pItem; 
			item.parent = transform;
			item.collider2D.enabled = false;
			if(item.GetComponent<Weapon>() == null){
				item.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
				item.GetComponent<SpriteRenderer>().sortingOrder = 1;
			}else{
				item.GetComponent<Weapon>().displayOnTop();
			}
			open();
		}
	}
	
	public Transform getItem(){
		return item;
	}
	
	/// <summary>
	/// Shows the chest open, then calls close after delay seconds (two by default). close also
	/// returns any held item.
	/// </summary>
	public void openWaitAndClose(float delay){
		open();
		Invoke("close", delay);
	}
	
	public void openWaitAndClose(){
		openWaitAndClose(2);
	}
	
	public void open(){
		GetComponent<SpriteRenderer>().sprite = openSprite;
		iTween.PunchScale(gameObject, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.5f));
		// game is assigned in Start, so the sound is skipped if open() runs earlier.
		if(game != null){
			game.playSound(SoundManager.SOUND_ID.OPEN_CHEST);
		}
	}
	
	public void playWrongAnimation(){
		iTween.PunchPosition(gameObject, iTween.Hash("x", 0.3f, "time", 0.5f));
		game.playSound(SoundManager.SOUND_ID.NOTIFICATION, 1.1f);
	}
	
	/// <summary>
	/// Elements return as one unit of quantity and weapons as weapon entries; in both cases the
	/// held object is destroyed.
	/// </summary>
	public void close(){
		GetComponent<SpriteRenderer>().sprite = closedSprite;
		iTween.PunchScale(gameObject, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.5f));
		if(item != null){
			if(item.GetComponent<Element>() != null){
				
				game.getInventory().addQte(item, 1);
				Destroy(item.gameObject);
				
			}else if(item.GetComponent<Weapon>() != null){
				
				game.getInventory().addWeaponToInventory(item.GetComponent<Weapon>());
				
				Destroy(item.gameObject);
			}
		}
		
		game.playSound(SoundManager.SOUND_ID.CLOSE_CHEST);
		
		// Restores the slot colliders after the chest changes.
		game.board.reinitAllSlotsCollider();
	}
}
