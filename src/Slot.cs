/*
 * A board cell that holds at most one element Transform and carries three statuses: a burn
 * countdown, a frozen flag and a magic flag. A click, or a drag held past 0.4 s, launches the
 * gun's current mineral into a free cell. The element is attached 0.3 s later, which starts a
 * fusion check on the board and advances the game turn. Burn turns tick down through updateTurn,
 * and the slot's sprite, overlay and counter text follow each status change. Elements leave
 * through destroyElement or the animated variants, which clear the reference at once and remove
 * the object after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slot : MonoBehaviour
{
	/// <summary>
	/// Counter shown over a burnt slot. Awake hides it, and it stays hidden until the count is 5 or
	/// less or a flash shows it.
	/// </summary>
	public TextMesh burnTurnTxt;

	private Transform element;
	private short index;
	/// <summary>
	/// True from a launch until addElement or a removal runs, which blocks a second launch during
	/// the 0.3 s flight.
	/// </summary>
	private bool isAddingElement;
	/// <summary>
	/// Turns of burn left, where 0 means not burnt. isFree treats any positive value as blocking.
	/// </summary>
	private short burnTurn;
	private bool magic;
	private bool freeze;
	private bool isActive = true;
	private SpriteRenderer burnSprite;
	private ParticleSystem magicParticleSystem;
	private Game game;

	/// <summary>
	/// Time.time of the press, or of the last drag launch, used to time the 0.4 s hold.
	/// </summary>
	private float clickDownTime;

	void Awake ()
	{
		game = Camera.main.GetComponent<Game> ();
		burnTurnTxt.gameObject.SetActive (false);
	}

	public void init (short pIndex)
	{
		index = pIndex;
		isAddingElement = false;
		burnTurn = 0;
	}
	
	/// <summary>
	/// An inactive slot is drawn at 20% alpha with its collider disabled, and setting it active
	/// restores full color and the collider.
	/// </summary>
	public bool IsActive {
		get {
			return isActive;
		}
		set {
			isActive = value;
			if (!isActive) {
				GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0.2f);
				GetComponent<BoxCollider2D>().enabled = false;
			} else {
				GetComponent<SpriteRenderer> ().color = Color.white;
				GetComponent<BoxCollider2D>().enabled = true;
			}
		}
	}
	private void OnMouseDown ()
	{
		if (!game.gameIsPaused ()) {
			clickDownTime = Time.time;
		}
	}

	/// <summary>
	/// While the pointer drags over a free slot, the gun turns toward this slot each frame. Once
	/// the press has lasted over 0.4 s it launches and restarts the timer; before that the gun only
	/// gets a short punch.
	/// </summary>
	private void OnMouseDrag ()
	{
		if (isFree () && !game.gameIsPaused ()) {
			float diff = Time.time - clickDownTime;
			game.board.mineralGun.rotateGun.transform.rotation = MineralGun.lookat (game.board.mineralGun.rotateGun.transform.position, transform.position, Vector3.right);
			
			if (diff > 0.4f) {
				launchMineral ();
				clickDownTime = Time.time;
			} else {
				iTween.PunchPosition (game.board.mineralGun.rotateGun.gameObject, iTween.Hash ("x", 0.5f, "time", 0.1f));
			}
		}
	}

	private void playLoadHeavyMineralSound ()
	{
		game.playSound (SoundManager.SOUND_ID.LOAD_HEAVY_MINERAL, UnityEngine.Random.Range (0.8f, 1f));
	}
	/// <summary>
	/// A click launches only minerals of nature 0 or 1 unless the booster is on. A heavier one
	/// instead shows the can't-launch animation and a hold message, provided the gun allows
	/// launching.
	/// </summary>
	private void OnMouseUpAsButton ()
	{
		if (isActive && !game.gameIsPaused () && !game.duringTransition) {
			Mineral currentMineral = game.board.mineralGun.getCurrentMineral ();
			if (currentMineral != null && (currentMineral.getNature () < 2 || Blacksmith.Instance.isBoosterMineral ())) {
				launchMineral ();
			
			} else if (game.board.mineralGun.isLaunchEnable ()) {
				game.board.mineralGun.displayCantLaunchAnim ();
				game.board.displayHoldMessage (transform.position, currentMineral);
				
			}
			// The current slot is cleared whatever the launch outcome.
			game.setCurrentSlot (null);
			// An empty burnt slot flashes its remaining turns, while a frozen empty one only shows
			// the unavailable effect.
			if (isBurnt () && isEmpty ()) {
				displayBurnNumberFlash ();
				displayUnvailableFX ();
			} else if (isFrozen () && isEmpty ()) {
				displayUnvailableFX ();
			}
		} else if (!isActive && !game.session.hasDoneTuto ()) {
			displayUnvailableFX ();
			
		}
	}

	private void displayUnvailableFX ()
	{
		game.board.displaySlotNotAvailable (this);		
	}

	/// <summary>
	/// The count stays up for values of 5 or less, matching updateColorBurn. Above 5 it shrinks
	/// away after a 1.5 s delay.
	/// </summary>
	private void displayBurnNumberFlash ()
	{
		burnTurnTxt.gameObject.SetActive (true);
		iTween.Stop (burnTurnTxt.gameObject);
		burnTurnTxt.transform.setXYScale (0.1f, 0.1f);
		burnTurnTxt.text = burnTurn.ToString ();
		iTween.ShakePosition (burnTurnTxt.gameObject, iTween.Hash ("x", 0.07f, "time", 0.5f));
		if (burnTurn > 5) {
			iTween.ScaleTo (burnTurnTxt.gameObject, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", 0.5f, "delay", 1.5f));
		}
	}


	/// <summary>
	/// Every guard must pass, the gun must hold a mineral and no fusion may be running. The state
	/// is saved for undo before anything moves.
	/// </summary>
	private void launchMineral ()
	{
		if (isActive && !game.gameIsPaused () && !isAddingElement && isFree () && game.board.mineralGun.isLaunchEnable () && game.currentPopup == null) {
			Mineral currentMineral = game.board.mineralGun.getCurrentMineral ();
			if (currentMineral != null && !game.board.isDuringFusion ()) {
				game.saveForUndo ();
				// Heavier minerals squash the slot harder: nature 2 gives a punch of -1.0 on x and
				// y. Natures above 1 also punch the whole board.
				float punchScale = -currentMineral.getNature () * 0.5f;
				iTween.PunchScale (gameObject, iTween.Hash ("x", punchScale, "y", punchScale, "time", 0.5f));
				if (currentMineral.getNature () > 1) {
					iTween.PunchScale (game.board.gameObject, iTween.Hash ("x", -0.1f, "y", -0.1f, "time", 0.5f, "delay", 0.05f));
				}
				game.board.mineralGun.launchMineral (transform.position);
				// Set before the coroutine starts, so further clicks or drags are ignored until
				// addElement clears it.
				isAddingElement = true;
				StartCoroutine (WaitAndAddElement (currentMineral.transform));
			}
		}
		
	}

	/// <summary>
	/// Waits for the 0.3 s flight, attaches the element, then advances the game turn.
	/// </summary>
	public IEnumerator WaitAndAddElement (Transform pElement)
	{
		yield return new WaitForSeconds (0.3f);
		addElement (pElement);	
		game.updateTurn ();

	}

	/// <summary>
	/// Places an element without the launch side effects. It stops running tweens, and unlike
	/// addElement it leaves rotation, isAddingElement and magic alone and starts no fusion check.
	/// </summary>
	public void addElementDirect (Transform pElement)
	{
		iTween.Stop (pElement.gameObject);
		element = pElement;
		element.parent = transform;
		element.position = new Vector3 (transform.position.x, transform.position.y, -1);
		element.localScale = new Vector3 (1, 1, 1);
		element.collider2D.enabled = true;
		SpriteRenderer elementSprite = element.GetComponent<SpriteRenderer> ();
		if (elementSprite != null) {
			elementSprite.sortingLayerName = "Elements";
			elementSprite.sortingOrder = 1;
		}
		TrailRenderer elementTrail = element.GetComponent<TrailRenderer> ();
		if (elementTrail != null) {
			elementTrail.enabled = false;
		}
	}

	/// <summary>
	/// Parents the element to the slot and resets its scale and rotation. With pSetPosition it also
	/// moves the element onto the slot at z -1, in front of the slot. The sprite goes on the
	/// Elements layer and any trail is turned off.
	/// </summary>
	public void addElement (Transform pElement, bool pSetPosition)
	{
		element = pElement;
		element.parent = transform;
		element.rotation = Quaternion.identity;
		if (pSetPosition) {
			element.position = new Vector3 (transform.position.x, transform.position.y, -1);
		}
		element.localScale = new Vector3 (1, 1, 1);
		element.collider2D.enabled = true;
		isAddingElement = false;
		SpriteRenderer elementSprite = element.GetComponent<SpriteRenderer> ();
		if (elementSprite != null) {
			elementSprite.sortingLayerName = "Elements";
			elementSprite.sortingOrder = 1;
		}
		if (element.GetComponent<TrailRenderer> () != null) {
			element.GetComponent<TrailRenderer> ().enabled = false;
		}

		// A magic slot gives one point of magic to an Element placed in it.
		if (isMagic () && pElement.GetComponent<Element> () != null) {
			pElement.GetComponent<Element> ().addMagic (1);
		}

		// Every placement ends by asking the board to check for a fusion from this slot.
		StartCoroutine (game.board.waitForNextFusion (this, 0));
	}

	public void addElement (Transform pElement)
	{
		addElement (pElement, true);
	}

	public void addElementWithoutPosition (Transform pElement)
	{
		addElement (pElement, false);
	}

	public bool isBurnt ()
	{
		return this.burnTurn > 0;
	}

	public int getBurnTurn ()
	{
		return burnTurn;
	}

	/// <summary>
	/// Burns for the number of turns the Blacksmith gives, without a forced refresh.
	/// </summary>
	public void burn ()
	{
		setBurn (Blacksmith.Instance.getNumberOfBurnTurn (), false);
	}

	/// <summary>
	/// The first positive burn creates the overlay, refreshes its color and plays the burn effect.
	/// Later positive calls with the overlay present only store the count, unless pForceUpdate is
	/// set. A count of 0 or less clears the burn, and the board's defrost check runs in every case.
	/// </summary>
	public void setBurn (short pNbTurn, bool pForceUpdate)
	{
		this.burnTurn = pNbTurn;
		if (burnSprite == null && pNbTurn > 0) {
			burnSprite = Instantiate (game.board.slotBurn) as SpriteRenderer;
			burnSprite.transform.parent = transform;
			burnSprite.transform.localPosition = new Vector3 (0, 0, 0);
			updateColorBurn ();
			// Against the hobbit boss, an empty slot that catches fire gets a sausage, which is
			// placed before its init runs.
			if (isEmpty () && game.session.getBossId () == Constants.BOSS_HOBBIT) {
					Sausage sausage = (Instantiate (game.board.sausagePrefab) as Sausage);
					addElement (sausage.transform);
					sausage.init (game.session.getNpcPosition (0));
			}
			game.board.displayBurnGFX (this);
		} else if (pForceUpdate && pNbTurn > 0) {
			updateColorBurn ();
		} else if (pNbTurn <= 0) {
			deburn ();
		}
		game.board.defrozAfterBurn (this);
	}

	/// <summary>
	/// Called once per turn. A count that reaches 0 clears the burn; otherwise the overlay fades to
	/// the new count. An unburnt slot is left unchanged.
	/// </summary>
	public void updateTurn ()
	{
		if (burnTurn > 0) {
			burnTurn--;
			if (burnTurn == 0) {
				deburn ();				
			} else if (burnSprite != null) {
				updateColorBurn ();
				
			}
		}	
	}

	private void updateColorBurn ()
	{
		// Alpha is (burnTurn + 10) divided by the total burn turns. With 20 total and 10 left it
		// is 20/20 = 1; with 2 left it is 12/20 = 0.6.
		burnSprite.color = new Color (1, 1, 1, (float)(this.burnTurn + 10) / Blacksmith.Instance.getNumberOfBurnTurn ());
		// The counter only shows in the last 5 turns.
		if (burnTurn <= 5 && burnTurn > 0) {
			burnTurnTxt.gameObject.SetActive (true);
			burnTurnTxt.transform.setXYScale (0.1f, 0.1f);
			iTween.PunchScale (burnTurnTxt.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 0.3f));
			burnTurnTxt.text = burnTurn.ToString ();
		} else {
			burnTurnTxt.gameObject.SetActive (false);
		}
	}

	public void deburn ()
	{
		this.burnTurn = 0;
		if (burnSprite != null) {
			burnSprite.color = new Color (1, 1, 1, 1f);
			iTween.ScaleTo (burnSprite.gameObject, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", 0.5f, "delay", 0.3f));
			// Destroy runs 0.5 s later so the 0.3 s delay and the shrink tween can play first. The
			// overlay's GameObject goes, and the slot lets go of it at once, so a new burn makes a
			// new overlay.
			Destroy (burnSprite.gameObject, 0.5f);
			burnSprite = null;
			game.board.displaySlotBurntDisapear (this);	
			game.playSound (SoundManager.SOUND_ID.COOL_DOWN);		
		}
		burnTurnTxt.gameObject.SetActive (false);
	}

	public bool isMagic ()
	{
		return magic;
	}

	/// <summary>
	/// Acts only when the flag changes. Turning magic on spawns a particle system at the slot, and
	/// turning it off destroys that system.
	/// </summary>
	public void setMagic (bool pMagic)
	{
		if (this.magic != pMagic) {
			this.magic = pMagic;
			updateDisplay ();
			if (magic) {
				magicParticleSystem = Instantiate (game.board.magicParticleSystem) as ParticleSystem;
				magicParticleSystem.transform.position = transform.position;
			} else {
				Destroy (magicParticleSystem.gameObject);
			}
		}
	}

	public bool isFrozen ()
	{
		return this.freeze;
	}

	/// <summary>
	/// A burnt slot can't be frozen, but unfreezing is always allowed. Sounds and the frost effect
	/// play only when the flag actually changes.
	/// </summary>
	public void setFreeze (bool pValue)
	{
		if (!pValue || !isBurnt()) {
			if (freeze && !pValue) {
				game.board.displaySlotFrostDisapear (this);	
				game.playSound (SoundManager.SOUND_ID.UNFREEZE);
			}
			if(!freeze && pValue){
				game.playSound (SoundManager.SOUND_ID.FREEZE);
			}
			this.freeze = pValue;
			updateDisplay ();
		}
	}

	/// <summary>
	/// Sprite index: 0 plain, 1 frozen, 2 magic, 3 magic and frozen. Magic slots draw one sorting
	/// order higher.
	/// </summary>
	private void updateDisplay ()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();
		
		if (this.magic) {
			if (freeze) {
				spriteRenderer.sprite = Camera.main.GetComponent<TileSpriteManager> ().slots [3];
			} else {
				spriteRenderer.sprite = Camera.main.GetComponent<TileSpriteManager> ().slots [2];
			}
			spriteRenderer.sortingOrder = 1;
		} else {
			if (freeze) {
				spriteRenderer.sprite = Camera.main.GetComponent<TileSpriteManager> ().slots [1];
			} else {
				spriteRenderer.sprite = Camera.main.GetComponent<TileSpriteManager> ().slots [0];
			}
			spriteRenderer.sortingOrder = 0;
		}	
	}

	/// <summary>
	/// getMineralNature returns -1 when the slot holds no Mineral.
	/// </summary>
	public bool isMineral ()
	{
		return !(getMineralNature () == -1);
	}

	public bool isWeapon ()
	{
		return (getWeapon () != null);
	}

	public Weapon getWeapon ()
	{
		if (element != null) {
			return element.GetComponent<Weapon> ();
		}
		return null;
	}

	public short getMineralNature ()
	{
		if (getMineral () != null) {
			return getMineral ().getNature ();
		}
		
		return -1;
	}

	public Mineral getMineral ()
	{
		if (element != null) {
			return element.GetComponent<Mineral> ();
		}
		return null;
	}

	public Molt getMolt ()
	{
		if (element != null) {
			return element.GetComponent<Molt> ();
		}
		return null;
	}

	public Gem getGem ()
	{
		if (element != null) {
			return element.GetComponent<Gem> ();
		}
		return null;
	}

	public void removeElement ()
	{
		element = null;
		isAddingElement = false;
	}

	/// <summary>
	/// As a side effect, this snaps any held element back onto the slot at z -1. Free means empty,
	/// not burnt and not frozen.
	/// </summary>
	public bool isFree ()
	{
		if (element != null) {
			element.position = new Vector3 (transform.position.x, transform.position.y, -1);
		}
		return (isEmpty () && !isBurnt () && !freeze);
	}

	public bool isEmpty ()
	{
		return element == null;
	}

	public Transform getElement ()
	{
		return element;
	}

	public short getIndex ()
	{
		return index;
	}

	public void destroyElement ()
	{
		destroyElement (0, false);
	}

	public void destroyElement (bool pForUndo)
	{
		destroyElement (0, pForUndo);
	}

	public void destroyElement (float pDelay)
	{
		destroyElement (pDelay, false);
	}

	/// <summary>
	/// The null check covers an object destroyed during the wait. Minerals have their magic reset
	/// to 0 and go back through the pool manager; other objects are destroyed.
	/// </summary>
	private IEnumerator waitAndDestroyElement (GameObject pGameObject, float pDelay)
	{
		yield return new WaitForSeconds (pDelay);
		if (pGameObject != null) {
			if (pGameObject.GetComponent<Mineral>()) {
				pGameObject.GetComponent<Element> ().setMagic (0);
				GameObjectPoolManager.Destroy(pGameObject);
				
			} else {
				
				Destroy (pGameObject);
			}
		}
	}

	/// <summary>
	/// The reference is cleared at once, so the slot reads empty while the object lingers for
	/// pDelay. Against the hobbit boss a burnt slot is refilled with a sausage, unless this is an
	/// undo.
	/// </summary>
	public void destroyElement (float pDelay, bool pForUndo)
	{
		if (element != null) {
			StartCoroutine (waitAndDestroyElement (element.gameObject, pDelay));
			element = null;
			isAddingElement = false;
			if (isBurnt () && !pForUndo && game.session.getBossId () == Constants.BOSS_HOBBIT) {
					Sausage sausage = (Instantiate (game.board.sausagePrefab) as Sausage);
					addElement (sausage.transform);
					sausage.init (game.session.getNpcPosition (0));
			}
		}
	}

	/// <summary>
	/// Throws the element off with a light Rigidbody2D, a random upward force and spin, and removes
	/// it after 1 s.
	/// </summary>
	public void destroyElementWithAnimation ()
	{
		if (element != null) {
			element.gameObject.AddComponent<Rigidbody2D> ();
			element.GetComponent<Rigidbody2D> ().mass = 0.1f;
			element.GetComponent<Rigidbody2D> ().drag = 0;
			element.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (UnityEngine.Random.Range (-10f, 10f), UnityEngine.Random.Range (5f, 10f)));
			element.GetComponent<Rigidbody2D> ().AddTorque (UnityEngine.Random.Range (-1000f, 1000f));
			StartCoroutine (waitAndDestroyElement (element.gameObject, 1));
			element = null;
			isAddingElement = false;
		}	
	}

	/// <summary>
	/// Sends the element along a path through (3, 1) to pPosition, shrinks it from 0.7 s and
	/// removes it after 1 s. The slot state is reset even when it was already empty.
	/// </summary>
	public void destroyElementWithAnimation (Vector3 pPosition)
	{
		if (element != null) {			
			Vector3[] path = new Vector3[2];
			path [0] = new Vector3 (3f, 1f, 0);
			path [1] = pPosition;
			iTween.MoveTo (element.gameObject, iTween.Hash ("path", path, "time", UnityEngine.Random.Range (0.8f, 1.3f), "delay", 0.2f));
			iTween.ScaleTo (element.gameObject, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", 0.3f, "delay", 0.7f));
			StartCoroutine (waitAndDestroyElement (element.gameObject, 1));


		}	
		element = null;
		isAddingElement = false;
	}
}
