/*
 * Models one crafted item on the board: its quality, nature, stats, magic, gem and legendary id,
 * plus how it looks, how it is dragged and how it is saved. A new item is built by
 * setQuality(slots), which sums the three parts' qualities, keeps their lowest nature and derives
 * damage, speed and defense from WeaponsDataBase. addMagic and addGem then raise stats and update
 * visuals. OnMouseDown raises the item above the board, OnMouseDrag moves it, and OnMouseUp
 * raycasts to hand it to an Npc or the inventory, or else sends it back to initPosition.
 * getJSONNode and the JSON overload of createWeapon write and read the same keys.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;
using SimpleJSON;


public enum WEAPON_MODIFICATORS_STATS
{
	DAMAGE = 0,
	SPEED = 1,
	DEFENSE = 2,
}

public class Weapon : MonoBehaviour {

	protected Game game;
	
	public SpriteRenderer part1;
	public SpriteRenderer part2;
	public SpriteRenderer part3;
	
	public SpriteRenderer discountSprite;
	
	private ParticleSystem magicFX;
	
	public SpriteRenderer gemSprite;

	/// <summary>
	/// Sum of the three part qualities, set by setQuality or restored by initFromSave.
	/// </summary>
	private short quality = 0;
	/// <summary>
	/// Lowest of the three part natures; getMaxNature returns the highest from naturePart1..3
	/// instead.
	/// </summary>
	private short nature = 0;
	
	private short damage = 0;
	private short speed = 0;
	private short defense = 0;
	
	private short naturePart1 = 0;
	private short naturePart2 = 0;
	private short naturePart3 = 0;

	private Vector3 initPosition;
	private short weaponId;
	private Npc npcTarget;
	/// <summary>
	/// Becomes true once a drag passes the 0.5-unit threshold; OnMouseUp uses it to tell a tap,
	/// which opens the popup, from a drag, then resets it.
	/// </summary>
	private bool hasMove = false;
	private bool mIsInInventory = false;
	private bool discount = false;
	private short magic = 0;
	private short gem = 0;
	private short magicType = 0;
	/// <summary>
	/// -1 means not legendary; isLegendary and makeMeLegendary test against this value.
	/// </summary>
	private short legendaryId = -1;
	
	/// <summary>
	/// Three hidden sprite copies of the parts this item was made from; display animates them into
	/// the item and destroys them.
	/// </summary>
	private GameObject[] creationsElement;
	
	public int patternAndNatureId;
	
	public bool isInInventory{get{return mIsInInventory;} set{mIsInInventory = value;}}
	
	private void Awake () {
		  // The Game component on the main camera is shared state for popups, pause, the board and
		  // the inventory. It must exist before any mouse handler runs.
		  game = Camera.main.GetComponent<Game>();		  
		  if(gemSprite != null)
		  {
			  // The gem stays hidden until mustDisplayGem or waitAndChangeMoltToParts decides it
			  // should show.
			  gemSprite.renderer.enabled = false;
		  }
	}
	
	// Use this for initialization
	void Start () 
	{
		// Removes child objects that carry a legacy ParticleEmitter before the magic effect is
		// built.
		foreach(Transform child in transform)
		{
			if(child.GetComponent<ParticleEmitter>() != null)
			{
				Destroy(child.gameObject);
			}
		}
		// Catches magic and magicType that were set before Start, as when loading from JSON. There
		// the type is set after the magic, so the effect can only be built here.
		mustDisplayMagic();					
		// The position at Start becomes the return point for goBack. setInitPosition can replace
		// it later.
		initPosition = transform.position;		
		if(discountSprite != null)
		{
			discountSprite.renderer.enabled = discount;
		}
		
	}
	
	void OnMouseDrag(){
		if(game.currentPopup == null && !isInInventory && !game.isDuringRecap() && !game.gameIsPaused())
		{
			Vector3 mousePos =  Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
			if(!hasMove)
			{
				// The item only starts to follow the cursor once it has moved 0.5 world units on
				// either axis. For example, with initPosition.x 2.0 and the cursor at 2.3 on the
				// same y, it stays put.
				if(Mathf.Abs(initPosition.x - mousePos.x) >= 0.5 || Mathf.Abs(initPosition.y - mousePos.y) >= 0.5)
				{
					hasMove = true;
				}
			}
		
			if(hasMove)
			{
				// Draws the item 0.7 units above the cursor so the finger does not hide it. z -1
				// puts it in front of the board.
				transform.position = new Vector3(mousePos.x,mousePos.y + 0.7F, -1.0F);	
			}
		}
	}
	
	void OnMouseEnter()
	{
	    // While the board is dragging something, hovering over an item that sits in a Slot reports
	    // that slot as the current drop target. Items in the inventory are ignored.
	    if(game.board.isDuringDrag()){
			if(transform.parent != null)
			{
				if(transform.parent.GetComponent<Slot>() != null)
				{
					if(!isInInventory)
					{
						game.setCurrentSlot(transform.parent.GetComponent<Slot>());
					}
				}
			}
		}
	}
	
	private void OnMouseUp()
	{
		// Same guard as OnMouseDown, so a release only counts when its press did too.
		if(game.currentPopup == null && !game.duringTransition)
		{
			Npc npcTarget = null;
		
			// A zero-length ray at the item's own position returns the collider under the dropped
			// item.
			RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.zero);
			if(hit.collider != null)
			{
				if(hit.transform.GetComponent<Npc>() != null)
				{
					npcTarget = hit.transform.GetComponent<Npc>(); 					
				}
			}
			
			if(npcTarget != null)
			{
				// The Npc decides whether to take the item. On success the item plays its sell
				// animation and its slot is cleared after 1 second.
				if( npcTarget.acceptWeapon(this)){
					playSellAnimation();
					Slot weaponSlot = transform.parent.GetComponent<Slot>();
					if(weaponSlot != null)
					{
						weaponSlot.destroyElement(1);	
					}
				}else{
					goBack();					
				}						
			} else if(hit.collider != null){
				if(hit.transform.GetComponent<buttonInventory>() != null){
					
					Slot weaponSlot = transform.parent.GetComponent<Slot>();
					// The inventory button must be empty, and the inventory must accept the item.
					// Otherwise the item returns and the button plays its wrong animation.
					if(hit.transform.GetComponent<buttonInventory>().getItem() == null && game.getInventory().addWeaponToInventory(this)){
												
						if(weaponSlot != null)
						{
							// The slot clear and the button's open-and-close both wait 0.5
							// seconds, the same time the sell animation takes to grow.
							weaponSlot.destroyElement(0.5F);	
						}
						
						game.board.btInventory.openWaitAndClose(0.5F);
						
						playSellAnimation();
						
						game.resumeGame();

					}else{
						goBack();
						game.board.btInventory.playWrongAnimation();
					}
					
				}else{
					if(!hasMove)
					{
						// A release without a real drag counts as a tap and opens the detail
						// popup. The item still snaps back.
						game.displayWeaponPopup(this);
					}
					goBack();
				}
				
			}else{
				if(!hasMove)
				{
					game.displayWeaponPopup(this);
				}
				goBack();
			}
			// Clears the selection set in OnMouseDown and resets hasMove, whichever branch ran.
			game.setSelectedWeapon(null);
			hasMove = false;
		}
	}
	
	/// <summary>
	/// Moves every visible piece, including the gem and the magic trail, to the UI layer so the
	/// item draws over the board while held. goBack undoes this.
	/// </summary>
	public void displayOnTop(){
		part3.transform.renderer.sortingLayerName = "UI";
		part2.transform.renderer.sortingLayerName = "UI";
		part1.transform.renderer.sortingLayerName = "UI";
		if(gemSprite != null)
		{
			gemSprite.transform.renderer.sortingLayerName = "UI";
		}
		if(magicFX != null)
		{
			magicFX.GetComponent<TrailSortingLayer>().setSortingLayerName("UI");						
		}
		
		
	}
	
	private void goBack(){
		part3.transform.renderer.sortingLayerName = "Elements";
		part2.transform.renderer.sortingLayerName = "Elements";
		part1.transform.renderer.sortingLayerName = "Elements";		
		if(gemSprite != null)
		{
			gemSprite.transform.renderer.sortingLayerName = "Elements";	
		}		
		if(magicFX != null)
		{
			magicFX.GetComponent<TrailSortingLayer>().setSortingLayerName("Elements");
		}
		
		// Tweens back to initPosition over 0.3 seconds after the layers return to Elements.
		iTween.MoveTo(gameObject, initPosition, 0.3F);
	}
	
	private void OnMouseDown() { 
		if(game.currentPopup == null && !game.duringTransition)
		{
			// Registers this item as the selected one before the drag starts.
			game.setSelectedWeapon(this);
			displayOnTop();
		}	
	}
	
	public void mustDisplayGem(){
		if(gemSprite != null)
		{
			if(gem > 0 && !isLegendary())
			{
				gemSprite.renderer.enabled = true;
				
				// Armor and shields take gem sprites from a different set than other weapon types.
				if(getType() == (short)Constants.WEAPON_ID.ARMOR || getType() == (short)Constants.WEAPON_ID.SHIELD)
				{
					gemSprite.sprite = SpriteInResourcesManager.Instance.getGemArmor(gem);
				}else{
					gemSprite.sprite = SpriteInResourcesManager.Instance.getGemWeapon(gem);
				}
			}else{
				gemSprite.renderer.enabled = false;
			}
		}
	}
	
	
	public void mustDisplayMagic(){
		// Creates the effect only once, only when both magic and type are set, and never on a
		// legendary weapon; magicType 1 to 4 index the board's particle array from 0.
		if(magicFX == null && magic > 0 && magicType > 0 && !isLegendary())
		{
			
			magicFX = Instantiate(game.board.magicWeaponParticles[magicType - 1]) as ParticleSystem;
			magicFX.transform.parent = transform;
			magicFX.transform.localPosition = new Vector3(0,0,0);
		}
	}
	
	public void setDiscount(bool pDiscount){
		discount = pDiscount;
		// Pops the badge in from zero width with a spring ease.
		iTween.ScaleFrom(discountSprite.gameObject, iTween.Hash("x", 0.0F,
                                       "time", 0.2F, "easeType", "spring"));
		discountSprite.renderer.enabled = pDiscount;
		
	}
	
	public bool isDiscount()
	{
		return discount;
	}
	
	public void setQuality(Slot pSlot1, Slot pSlot2, Slot pSlot3, Constants.WEAPON_ID pArmeType)
	{
		// Builds a new item from three filled slots. Keep this order: the copies need each slot's
		// molt sprite, and setCarac reads the quality summed by setQuality.
		weaponId = (short)pArmeType;
		
		creationsElement = new GameObject[3];
		creationsElement[0] = duplicateSlotForCreation(pSlot1);
		creationsElement[1] = duplicateSlotForCreation(pSlot2);
		creationsElement[2] = duplicateSlotForCreation(pSlot3);
		
		setQuality(pSlot1.getMolt().getQuality(), pSlot2.getMolt().getQuality(),  pSlot3.getMolt().getQuality());
		
		setNature(pSlot1.getMolt().getNature(), pSlot2.getMolt().getNature(),  pSlot3.getMolt().getNature());
		
		setCarac(quality, pSlot1.getMolt().getType(), pSlot1.getMolt().getQuality(), pSlot2.getMolt().getType(), pSlot2.getMolt().getQuality(), pSlot3.getMolt().getType(), pSlot3.getMolt().getQuality(), (short)pArmeType);
		
		
		// Each part adds (type+1)·10^(nature-1), so its nature picks the decimal place. For
		// example, types 0,1,2 with natures 1,1,2 give 1 + 2 + 30 = 33.
		patternAndNatureId = (int)((pSlot1.getMolt().getType()+1) * Mathf.Pow(10, (pSlot1.getMolt().getNature()-1)) + (pSlot2.getMolt().getType()+1) * Mathf.Pow(10, (pSlot2.getMolt().getNature()-1))+ (pSlot3.getMolt().getType()+1) * Mathf.Pow(10, (pSlot3.getMolt().getNature()-1)));		
	}
	
	public void setQuality(short pQuality1, short pQuality2, short pQuality3)
	{
		// Plain sum of the three qualities, for example 10 + 12 + 8 = 30.
		this.quality = (short) (pQuality1 + pQuality2 + pQuality3);
	}
	
	public void setNature(short pNature1, short pNature2, short pNature3)
	{
		short minNature = pNature1;
		if(pNature2 < minNature){ minNature = pNature2; }
		if(pNature3 < minNature){ minNature = pNature3; }
		this.nature = minNature;
	}
	
	public void setCarac(short pQuality, short pType1, short pQuality1, short pType2, short pQuality2, short pType3, short pQuality3, short pArmeType)
	{
		string[] curWeaponCarac;
		// If the weapon name has no entry in the database, all three stats keep their current
		// values.
		if(WeaponsDataBase.Instance.weaponsCarac.TryGetValue(Constants.WEAPONS_NAMES[pArmeType], out curWeaponCarac))
		{
			//Attention Bidouille pour avoir un minimum sur les Weapons
			damage = (short)((pQuality/3) + getCaracModificator(pType1, pQuality1, pType2, pQuality2, pType3, pQuality3, curWeaponCarac[1], curWeaponCarac[2]));
			// Each stat is quality/3 with integer division, plus part bonuses. Columns 1-2, 3-4
			// and 5-6 hold the part name and multiplier for damage, speed and defense. With
			// quality 30 and one matching part of quality 12 at multiplier 0.5, the stat is 10 + 6
			// = 16.
			speed = (short)((pQuality/3) + getCaracModificator(pType1, pQuality1, pType2, pQuality2, pType3, pQuality3, curWeaponCarac[3], curWeaponCarac[4]));
			defense  = (short)((pQuality/3) + getCaracModificator(pType1, pQuality1, pType2, pQuality2, pType3, pQuality3, curWeaponCarac[5], curWeaponCarac[6]));			
		}		
	}
	
	private GameObject duplicateSlotForCreation(Slot pSlot)
	{
		// Builds a hidden UI sprite that copies the slot's molt, at the slot's position. display
		// shows it, flies it into the item, then destroys it.
		GameObject newSlot = new GameObject();
		newSlot.AddComponent<SpriteRenderer>();
		newSlot.GetComponent<SpriteRenderer>().renderer.enabled = false;
		newSlot.GetComponent<SpriteRenderer>().sprite = pSlot.getMolt().GetComponent<SpriteRenderer>().sprite;
		newSlot.GetComponent<SpriteRenderer>().renderer.sortingLayerName = "UI";
		newSlot.GetComponent<SpriteRenderer>().renderer.sortingOrder = 1;
		newSlot.transform.position = pSlot.transform.position;
		return newSlot;
	}
	
	public void initFromSave(short pWeaponId, short pQuality, short pNature1, short pNature2, short pNature3, short pDamage, short pSpeed, short pDefense)
	{
		weaponId = pWeaponId;
		
		quality = pQuality;
		
		// Only the lowest nature is kept, as in setNature. The three part natures themselves are
		// not stored here.
		nature = (short)Mathf.Min(pNature1, pNature2, pNature3);
		
		damage = pDamage;
		speed = pSpeed;
		defense = pDefense;
	}
	
	public void setType(short pType)
	{
		weaponId = pType;
	}
	
	public short getType()
	{
		return weaponId;
	}
	
	public short getNature()
	{
		return nature;
	}
	
	public NpcWantedWeapon getNpcWantedWeapon()
	{
		// A snapshot of type, lowest nature, magic and gem that an Npc can compare against what it
		// wants.
		return new NpcWantedWeapon(weaponId, nature, magic, gem);
	}
	
	public short getGem()
	{
		return gem;
	}

	public void addGem(short pGem)
	{
		// Adds to the current count. On a fresh item from JSON this is the same as setting it.
		this.gem += pGem;
		mustDisplayGem();
	}
	
	public void setGem(short pGem)
	{
		gem = pGem;
		mustDisplayGem();
	}

	public short getQuality()
	{
		return quality;
	}
	
	public short getDamage()
	{
		return damage;
	}
	
	public short getSpeed()
	{
		return speed;
	}
	
	public short getDefense()
	{
		return defense;
	}
	
	public void setInitPosition(Vector3 pPosition){
		initPosition = pPosition;
	}
	
	
	public int getCaracModificator(short pType1, short pQuality1, short pType2, short pQuality2, short pType3, short pQuality3, string pPartString, string pMultiplicator){
		int returnValue = 0;
		// An empty or single-space multiplier means the stat gets no part bonus; any other text
		// must parse as a float written with a dot, whatever the phone's locale, or Parse throws.
		if(pMultiplicator != null && pMultiplicator != string.Empty && pMultiplicator != " "){
			float multiplicator = float.Parse(pMultiplicator, System.Globalization.CultureInfo.InvariantCulture);
			// Each of the three parts adds its bonus independently, so two parts of the matching
			// type count twice.
			returnValue += getAdditionnalModificator(pType1, pQuality1, pPartString, multiplicator);
			returnValue += getAdditionnalModificator(pType2, pQuality2, pPartString, multiplicator);
			returnValue += getAdditionnalModificator(pType3, pQuality3, pPartString, multiplicator);
		}		
		return returnValue;	
	}
	
	public int getAdditionnalModificator(short pMoltType, short pQuality, string pPartString, float pMultiplicatorValue){
		int returnValue = 0;
		// A part counts only if its molt name equals the column's part name. The product is
		// truncated toward zero when cast to int.
		if(pPartString == Constants.MOLT_NAMES[pMoltType]){
			returnValue = (int)(pMultiplicatorValue * pQuality);
		}
		return returnValue;
	}
	
	public int getPrice(){
		// Example: gem 0, stats 5+6+7 and quality 30 give 0 + 18 + 3^(30/15) = 18 + 9 = 27.
		// Dividing by 15F keeps the fraction, so quality 22 gives 3^1.47 ≈ 5.
		return gem * Constants.GEM_GOLD + (damage + speed + defense) + (int) Mathf.Pow(3, quality /15F);
	}
	
	public void createAndAppear(float pDelay){
		disappear();		
		transform.localScale = new Vector3(0, 0, 1);
		// A zero-length scale tween serves as a timer. Its onStart calls display after pDelay -
		// 0.4 seconds, while the item is still scaled to zero.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.0F, "y", 0.0F, "time", 0.0F, "delay", pDelay - 0.4F, "onStart", "display"));
	}
	
	public void display(){
		
		if(creationsElement != null){
			GameObject slotToDisplay;
			for(int i = 0; i < 3; i++){
				slotToDisplay = creationsElement[i];
						
					if(slotToDisplay != null)
					{
						
						slotToDisplay.GetComponent<SpriteRenderer>().renderer.enabled = true;
						slotToDisplay.transform.localScale = new Vector3(1, 1, 1);
						
						// Each copy rises 2 units over 0.8 s with a punch. It reaches the item at
						// 0.8 s, shrinks from 0.7 s and is destroyed at 1 s.
						iTween.MoveAdd(slotToDisplay, iTween.Hash("y", 2.0F,
			                                       "time", 0.8F, "easeType", "easeOutExpo"));

						iTween.PunchScale(slotToDisplay.gameObject, 
						    iTween.Hash("x", 1.0F, "y", 1.0F,
									"time", 0.5F));
																	  
						
						iTween.MoveTo(slotToDisplay, iTween.Hash("position",  
						                                   gameObject.transform.position, 
						                                     "time", 0.2F, 
						                                     "delay", 0.8f));			
						
						iTween.ScaleTo(slotToDisplay, iTween.Hash("x", 0.1F, "y", 0.1F, "delay", 0.7F, "time", 0.3F, "easeType", "easeInBack"));
						
						Destroy(slotToDisplay, 1);
						
					}
			}
			game.playSoundDelay(SoundManager.SOUND_ID.MERGE_PIECES, 0.1F);
			// At 0.4 s, during the rise, the copies swap their molt sprites for the finished
			// parts, so the pieces seem to change in flight.
			StartCoroutine(waitAndChangeMoltToParts());
		}
		
		part1.renderer.enabled = true;
		part2.renderer.enabled = true;
		part3.renderer.enabled = true;
		
		// Applies the legendary look with effects if legendaryId was set before the item appeared.
		// Nothing happens for -1.
		makeMeLegendary(legendaryId, true);
		
		ParticleSystem createWeaponParticle = game.board.createWeaponParticle;
		createWeaponParticle.transform.position = transform.position;
		createWeaponParticle.Play();
		
		// The item grows from zero to half scale after 1 s, when the copies have merged in, and
		// the board gives a small punch at the same moment.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.5F, "y", 0.5F, "time", 0.3F, "delay", 1.0f,  "easeType", "easeOutBack"));
		iTween.PunchScale(game.board.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f,
									"time", 0.4F, "delay", 1f));
	}
	
	public void setLegendary()
	{
		// Only stores the id from the database. The legendary look is applied later, when display
		// calls makeMeLegendary.
		legendaryId = LegendaryWeaponDataBase.Instance.getLegendaryWeapondId(this);
	}
	
	public void setLegendary(short pLegendaryId, bool pCreateFx)
	{
		legendaryId = pLegendaryId;
		makeMeLegendary(pLegendaryId, pCreateFx);
	}
		
	private void makeMeLegendary(short pLegendaryId, bool pCreateFX)
	{
		if(pLegendaryId != -1)
		{
			// A single legendary sprite replaces the three-part look. part1 is centred and the
			// other two parts are hidden.
			part1.sprite = SpriteInResourcesManager.Instance.getLegendaryWeapon(pLegendaryId);
			part2.renderer.enabled = false;
			part3.renderer.enabled = false;
			part1.transform.localPosition = new Vector3(0, 0, 0);
			if(pCreateFX)
			{
				ParticleSystem[] tabFx = game.board.legendaryWeaponsParticle;
				for(int i = 0; i < tabFx.Length; i++)
				{
					
					ParticleSystem fx = Instantiate(tabFx[i]) as ParticleSystem;
					fx.transform.parent = transform;
					// Each legendary effect is stacked one unit higher than the one before.
					fx.transform.localPosition = new Vector3(0, 0 + i * 1, 0);					
					
				}
			}
			if(magicFX != null)
			{
				// Legendary items never show magic effects or gems, matching the isLegendary
				// checks in mustDisplayGem and mustDisplayMagic.
				Destroy(magicFX.gameObject);
			}
			gemSprite.gameObject.SetActive(false);
		}

	}	
	
	public IEnumerator waitAndChangeMoltToParts(){
		yield return new WaitForSeconds(0.4f);
		if(creationsElement != null){
			if(creationsElement[0] != null){
				creationsElement[0].GetComponent<SpriteRenderer>().sprite = part1.sprite;
				creationsElement[1].GetComponent<SpriteRenderer>().sprite = part2.sprite;
				creationsElement[2].GetComponent<SpriteRenderer>().sprite = part3.sprite;
			}
		}	
		// The gem appears with the finished parts, 0.4 s into display.
		if(gem > 0 && !isLegendary())
		{
			gemSprite.renderer.enabled = true;
		}
	}
	
	
	public void disappear(){
		part1.renderer.enabled = false;
		part2.renderer.enabled = false;
		part3.renderer.enabled = false;
		gemSprite.renderer.enabled = false;
	}
	
	public void displayInPopup(){
		part1.renderer.sortingLayerName = "UI";
		part2.renderer.sortingLayerName = "UI";
		part3.renderer.sortingLayerName = "UI";	
		// Raises each piece 6 sorting steps so the item draws above the popup's own UI sprites.
		part1.renderer.sortingOrder += 6;
		part2.renderer.sortingOrder += 6;
		part3.renderer.sortingOrder += 6;	
		if(gemSprite !=null)
		{
			mustDisplayGem();
			gemSprite.transform.renderer.sortingLayerName = "UI";
			gemSprite.renderer.sortingOrder += 6;
		}		
		mustDisplayMagic();
		if(magicFX != null)
		{
			// Uses the sortingLayer and order fields directly instead of setSortingLayerName, so
			// the trail order also moves up by 6.
			magicFX.GetComponent<TrailSortingLayer>().sortingLayer = "UI";
			magicFX.GetComponent<TrailSortingLayer>().order += 6;
		}
		transform.localScale = new Vector3(1, 1, 1);
		
		// Without a collider, Unity sends no mouse events, so the popup copy cannot be dragged,
		// tapped or dropped.
		Destroy(rigidbody2D);
		Destroy(GetComponent<BoxCollider2D>());
	}
	
	/// <summary>
	/// Same popup setup as displayInPopup, but only 2 steps up and drawn as a black silhouette.
	/// </summary>
	public void displayInPopupAsShadow(){
		part1.renderer.sortingLayerName = "UI";
		part2.renderer.sortingLayerName = "UI";
		part3.renderer.sortingLayerName = "UI";	
		part1.renderer.sortingOrder += 2;
		part2.renderer.sortingOrder += 2;
		part3.renderer.sortingOrder += 2;
		transform.localScale = new Vector3(1, 1, 1);
		Destroy(rigidbody2D);
		Destroy(GetComponent<BoxCollider2D>());
		paintInBlack();
	}
	
	public void paintInBlack(){
		// Turns the three parts black. The gem and the magic effect are destroyed, so the
		// silhouette carries neither.
		part1.GetComponent<SpriteRenderer>().color = Color.black;
		part2.GetComponent<SpriteRenderer>().color = Color.black;
		part3.GetComponent<SpriteRenderer>().color = Color.black;	
		if(gemSprite != null)
		{
			Destroy(gemSprite.gameObject);
		}
		if(magicFX != null)
		{
			Destroy(magicFX.gameObject);
		}
	}
	
	public short getMagic(){
		return magic;
	}
	
	public void setMagic(short pMagic)
	{
		magic = pMagic;
		mustDisplayMagic();
		// Adds the full value to the stats, since the stats grow by the amount passed in.
		updateCaracFromMagic(pMagic);
	}	
	
	public void setMagicType(short pMagicType)
	{
		magicType = pMagicType;

	}
	
	public short getMagicType()
	{
		return magicType;		
	}

	public void addMagic(short pMagic)
	{
		if(pMagic > 0)
		{
			if(magic == 0){
				// The first magic added rolls a type from 1 to MAGIC_TYPE_NUMBER inclusive,
				// because the upper bound of the integer Random.Range is exclusive. Later
				// additions keep that type.
				magicType = (short)UnityEngine.Random.Range(1, Constants.MAGIC_TYPE_NUMBER + 1);
			}
			magic += pMagic;		
			mustDisplayMagic();
			
			// Only the increment is applied. For example, adding 2 to an item of magic type 3
			// raises speed by 6.
			updateCaracFromMagic(pMagic);
		}
	}
	
	void updateCaracFromMagic(short pMagic){
		if(pMagic > 0)
		{
			// Type 1 adds the amount to all three stats; types 2, 3 and 4 add three times the
			// amount to damage, speed or defense. Any other type, including 0, changes nothing.
			switch(magicType)
			{
			case 1:
				defense += pMagic;
				speed += pMagic;
				damage += pMagic;
				break;
			case 2:
				damage += (short)(pMagic*3);
				break;
			case 3:
				speed += (short)(pMagic*3);
				break;
			case 4:
				defense += (short)(pMagic*3);
				break;
			default:
				break;
		    }
		}
	}
	
	public void setNaturePart1(Sprite pSprite, short pNature)
	{
		part1.sprite = pSprite;
		naturePart1 = pNature;
		
	}
	
	public void setNaturePart2(Sprite pSprite, short pNature)
	{
		part2.sprite = pSprite;
		naturePart2 = pNature;
	}
	
	public void setNaturePart3(Sprite pSprite, short pNature)
	{
		part3.sprite = pSprite;
		naturePart3 = pNature;
	}
	
	public short getNaturePart1()
	{
		return naturePart1;
	}
	
	public short getNaturePart2()
	{
		return naturePart2;
	}
	
	public short getNaturePart3()
	{
		return naturePart3;
	}
	
	public short getMaxNature()
	{
		// The highest part nature, whereas getNature returns the lowest.
		return (short) Mathf.Max(naturePart1, naturePart2, naturePart3);
	}
	
	public JSONNode getJSONNode(){
		
		// Writes the same keys that createWeapon(JSONNode) reads. The lowest nature is not stored;
		// it is rebuilt from natP1..natP3.
		JSONNode rJSONNode = JSON.Parse("{}");			
		rJSONNode["type"].AsInt = (int)Constants.OBJECT_TYPE.WEAPON;				
		rJSONNode["id"].AsInt = getType();				
		rJSONNode["qlty"].AsInt = getQuality();							
		rJSONNode["magicType"].AsInt = getMagicType();														
		rJSONNode["magic"].AsInt = getMagic();															
		rJSONNode["gem"].AsInt = getGem();																		
		rJSONNode["dsct"].AsBool = isDiscount();																
		rJSONNode["natP1"].AsInt = getNaturePart1();								
		rJSONNode["natP2"].AsInt = getNaturePart2();						
		rJSONNode["natP3"].AsInt = getNaturePart3();															
		rJSONNode["speed"].AsInt = getSpeed();															
		rJSONNode["damage"].AsInt = getDamage();																
		rJSONNode["defense"].AsInt = getDefense();
		rJSONNode["legendary"].AsInt = legendaryId;		
		
		return rJSONNode;
		
	}	
	
	public static Weapon createWeapon(JSONNode pJsonNode){
		// Returns null for a null node or one that serializes as an empty JSON string.
		if(pJsonNode != null && pJsonNode.ToString() != "\"\"")
		{
			short initNature1 = (short)pJsonNode["natP1"].AsInt;
			short initNature2 = (short)pJsonNode["natP2"].AsInt;
			short initNature3 = (short)pJsonNode["natP3"].AsInt;
			Weapon newWeapon = createWeapon((short)pJsonNode["id"].AsInt, initNature1, initNature2, initNature3);
						
			// Restores the saved stats as they are. They already include any magic bonus, so they
			// are not recomputed from the database.
			newWeapon.initFromSave((short)pJsonNode["id"].AsInt, (short)pJsonNode["qlty"].AsInt, initNature1, initNature2, initNature3, (short)pJsonNode["damage"].AsInt, (short)pJsonNode["speed"].AsInt, (short)pJsonNode["defense"].AsInt);
			
			newWeapon.addGem((short) pJsonNode["gem"].AsInt);
			// setMagic runs while magicType is still 0, so updateCaracFromMagic changes nothing
			// and the restored stats are not raised again. Start builds the magic effect once the
			// type is set.
			newWeapon.setMagic((short) pJsonNode["magic"].AsInt);
			newWeapon.setMagicType((short) pJsonNode["magicType"].AsInt);
			newWeapon.setDiscount(pJsonNode["dsct"].AsBool);
			// A saved -1 leaves the item non-legendary, because makeMeLegendary ignores -1.
			newWeapon.setLegendary((short) pJsonNode["legendary"].AsInt, true);
			return newWeapon;
		}

		return null;
	}
	
	public static Weapon createWeapon(short pWeaponId, short pNature1, short pNature2, short pNature3){		
		Game game = Camera.main.GetComponent<Game>();
		// Picks the prefab by weapon id. Any unknown id falls back to the stick prefab. The Weapon
		// component of the new instance is returned.
		switch(pWeaponId){
			case (short)Constants.WEAPON_ID.SWORD: 			
				Sword pNewSword = Instantiate(game.board.swordPrefab) as Sword;
				pNewSword.setNature(pNature1, pNature2, pNature3);
				return pNewSword.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.ARMOR:
				Armor pNewArmor = Instantiate(game.board.armorPrefab) as Armor;
				pNewArmor.setNature(pNature1, pNature2, pNature3);
				return pNewArmor.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.SHIELD:
				Shield pNewShield = Instantiate(game.board.shieldPrefab) as Shield;
				pNewShield.setNature(pNature1, pNature2, pNature3);
				return pNewShield.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.MACE:
				Mace pNewMace = Instantiate(game.board.macePrefab) as Mace;
				pNewMace.setNature(pNature1, pNature2, pNature3);
				return pNewMace.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.AXE:
				Axe pNewAxe = Instantiate(game.board.axePrefab) as Axe;
				pNewAxe.setNature(pNature1, pNature2, pNature3);
				return pNewAxe.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.CLAW:
				Claw newClaw = Instantiate(game.board.clawPrefab) as Claw;
				newClaw.setNature(pNature1, pNature2, pNature3);
				return newClaw.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.SHIELDBLADE:
				ShieldBlade newShieldBlade = Instantiate(game.board.shieldBladePrefab) as ShieldBlade;
				newShieldBlade.setNature(pNature1, pNature2, pNature3);
				return newShieldBlade.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.SHOVEL:
				Shovel pNewShovel = Instantiate(game.board.shovelPrefab) as Shovel;
				pNewShovel.setNature(pNature1, pNature2, pNature3);
				return pNewShovel.GetComponent<Weapon>();
			case (short)Constants.WEAPON_ID.SPEAR:
				Spear newSpear = Instantiate(game.board.spearPrefab) as Spear;
				newSpear.setNature(pNature1, pNature2, pNature3);
				return newSpear.GetComponent<Weapon>();
			default:
				Stick pNewDefaultStick = Instantiate(game.board.stickPrefab) as Stick;
				pNewDefaultStick.setNature(pNature1, pNature2, pNature3);
		return pNewDefaultStick.GetComponent<Weapon>();
		}
	}
	
	/// <summary>
	/// Same prefab choice as createWeapon, but with a single nature through setNatureForPres, for
	/// presentation images.
	/// </summary>
	public static Weapon createWeaponImage(short pWeaponId, short pNature){		
		
		Game game = Camera.main.GetComponent<Game>();
		switch(pWeaponId){
		case (short)Constants.WEAPON_ID.SWORD: 			
			Sword pNewSword = Instantiate(game.board.swordPrefab) as Sword;
			pNewSword.setNatureForPres(pNature);
			return pNewSword.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.ARMOR:
			Armor pNewArmor = Instantiate(game.board.armorPrefab) as Armor;
			pNewArmor.setNatureForPres(pNature);
			return pNewArmor.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.SHIELD:
			Shield pNewShield = Instantiate(game.board.shieldPrefab) as Shield;
			pNewShield.setNatureForPres(pNature);
			return pNewShield.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.MACE:
			Mace pNewMace = Instantiate(game.board.macePrefab) as Mace;
			pNewMace.setNatureForPres(pNature);
			return pNewMace.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.AXE:
			Axe pNewAxe = Instantiate(game.board.axePrefab) as Axe;
			pNewAxe.setNatureForPres(pNature);
			return pNewAxe.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.CLAW:
			Claw newClaw = Instantiate(game.board.clawPrefab) as Claw;
			newClaw.setNatureForPres(pNature);
			return newClaw.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.SHIELDBLADE:
			ShieldBlade newShieldBlade = Instantiate(game.board.shieldBladePrefab) as ShieldBlade;
			newShieldBlade.setNatureForPres(pNature);
			return newShieldBlade.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.SHOVEL:
			Shovel pNewShovel = Instantiate(game.board.shovelPrefab) as Shovel;
			pNewShovel.setNatureForPres(pNature);
			return pNewShovel.GetComponent<Weapon>();
		case (short)Constants.WEAPON_ID.SPEAR:
			Spear newSpear = Instantiate(game.board.spearPrefab) as Spear;
			newSpear.setNatureForPres(pNature);
			return newSpear.GetComponent<Weapon>();
		default:
			Stick pNewDefaultStick = Instantiate(game.board.stickPrefab) as Stick;
			pNewDefaultStick.setNatureForPres(pNature);
		return pNewDefaultStick.GetComponent<Weapon>();
		}
	}
	
	public string getName(){
		if(legendaryId != -1)
		{
			return LanguageManager.Instance.getStringArray("legendary_weapons_names[]", legendaryId);
		}
		// Name table rows hold one entry per nature name for each type. The column is the quality
		// tier, so type 2 with quality 50 reads index 2·NATURE_NAMES.Length + 2.
		string weaponName = LanguageManager.Instance.getStringArray("weapon_names[]", (getType() * Constants.NATURE_NAMES.Length) + getNameIndex(quality));
		if(getMagic() > 0)
		{
			// Four magic levels per type, capped at 3. For example, magic 25 of type 2 reads index
			// (2-1)·4 + 2 = 6.
			int indexMagicLevel = magic / 10;
			if(indexMagicLevel > 3)
			{
				indexMagicLevel = 3;
			}
			weaponName += " " + LanguageManager.Instance.getStringArray("weapon_magic_names[]", ((getMagicType() - 1) * 4) + indexMagicLevel);
		}
		
		if(gem > 0)
		{
			// One gem level per 5 gems, capped at 3. For example, gem 12 gives level 2.
			int gemLevel = gem / 5;
			if(gemLevel > 3)
			{
				gemLevel = 3;
			}
			weaponName += " " + LanguageManager.Instance.getStringArray("weapon_gem_names[]", gemLevel);
		}
		return weaponName;
	}
	
	public int getNameIndex(short pQuality){
		// Six quality tiers about 21 wide: below 22 is 0, and 106 or more is 5. For example,
		// quality 50 is tier 2.
		if(pQuality < 22){
			return 0;
		}else if(pQuality < 43){
			return 1;
		}else if(pQuality < 64){
			return 2;
		}else if(pQuality < 85){
			return 3;
		}else if(pQuality < 106){
			return 4;
		}else{
			return 5;
		}
	}
	
	public void playSellAnimation(){
		// Pauses the game and stops any running tween, such as goBack's move. The item grows by
		// 0.2 while spinning a full turn over 0.5 s, then shrinks to zero.
		game.pauseGame();
		iTween.Stop(gameObject);
		iTween.ScaleAdd(gameObject, iTween.Hash("x", 0.2F,
                                       "y", 0.2F, "time", 0.5F));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.0F,
                                       "y", 0.0F, "time", 0.3F, "delay", 0.5F));
		
		iTween.RotateAdd(gameObject, iTween.Hash("y", 360.0F,
                                       "time", 0.5F, "easeType", "easeOutBack"));
		
		// After 1 s the game resumes, unless the recap screen is showing by then.
		Invoke("resumeGame", 1);
	}
	private void resumeGame()
	{
		if(!game.isDuringRecap())
		{
			game.resumeGame();
		}
	}
	
	public static string getWeaponStatName(short pStatValue)
	{
		// Any value other than DAMAGE or SPEED returns the defense label.
		switch (pStatValue)
		{
			case (short)WEAPON_MODIFICATORS_STATS.DAMAGE:
			return LanguageManager.Instance.getString("attack");
			case (short)WEAPON_MODIFICATORS_STATS.SPEED:
				return LanguageManager.Instance.getString("speed");
			default:
				return LanguageManager.Instance.getString("defense");
		}
	}
	
	public bool isLegendary(){
		return legendaryId > -1;
	}

	public short getLegendaryId(){
		return legendaryId;
	}		
}
