/*
 * Turns a clickable chest into a reward. A click on a closed chest calls openLock, which runs open
 * and then knocks the lock off with physics. open picks the sound and item types from the slot
 * count, the session boss and the adventurer quest level. Each spawned element goes into the
 * player's inventory and is kept in listOfItems, so moveItemsTo can later fly the items away.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chest : MonoBehaviour
{
	public Sprite mOpenSprite;
	public Sprite mCloseSprite;
	
	public Sprite mOpenLockSprite;
	public Sprite mCloseLockSprite;
	
	/// <summary>
	/// Item type used for single-slot chests; a value of 1 also selects the plain reward sound
	/// instead of the boss one.
	/// </summary>
	public int mType;
	
	public SpriteRenderer mLock;
	
	public Transform[] itemsPosition;
	
	public ParticleSystem appearsParticles;
	
	private bool isOpen;
	
	private List<Element> listOfItems;
	
	private short mNumberOfLocks;
	
	void Awake()
	{
	}
	
	public void open() {
		
		Game game = Camera.main.GetComponent<Game>();
		
		isOpen = true;
		
		listOfItems = new List<Element>();
		
		// Fewer than two slots means one reward in slot 0. Otherwise up to five slots are filled,
		// and indices beyond itemsPosition.Length are skipped by the guards in createItem and
		// createItemWithId.
		if(itemsPosition.Length < 2) {
			if(mType == 1) {
				game.playSound(SoundManager.SOUND_ID.CHEST_REWARD);
			}else {
				game.playSound(SoundManager.SOUND_ID.CHEST_REWARD_BOSS);
			}
			if (game.session.getBossId() == Constants.BOSS_GOD) {
				createItemWithId(0, 0, 5);
			} else {
				createItem(0, 0);
			}
		}
		else
		{
			game.playSound(SoundManager.SOUND_ID.CHEST_REWARD_ADVENTURER);
			if (game.session.getBossId() == Constants.BOSS_GOD) {
				createRandomItems(0, 5, 2);
			} else  if(Blacksmith.Instance.getAdventurerQuestLevel() <= 2)
			{
				createRandomItems(0, 4, 1);
				createRandomItems(4, 5, 2);
			} else if (Blacksmith.Instance.getAdventurerQuestLevel() <= 5)
			{
				createRandomItems(0, 3, 1);
				createRandomItems(3, 5, 2);
			} else if (Blacksmith.Instance.getAdventurerQuestLevel() <= 8)
			{
				createRandomItems(0, 2, 1);
				createRandomItems(2, 5, 2);
			} else if (Blacksmith.Instance.getAdventurerQuestLevel() <= 12)
			{
				createRandomItems(0, 1, 1);
				createRandomItems(1, 5, 2);
			} else
			{
				createRandomItems(0, 5, 2);
			}
		}
		
		
		// Removing the collider stops further clicks, since OnMouseUpAsButton needs one to fire.
		Destroy(gameObject.GetComponent<BoxCollider2D>());
		
		GetComponent<SpriteRenderer>().sprite = mOpenSprite;
				
		iTween.PunchScale(gameObject, iTween.Hash("x", -0.5f, "y", -0.5f, "time", 0.5f));
		
		if(appearsParticles != null)
		{
			appearsParticles.Play();	
		}
		
		//If in Dialog

		PopupReward popupReward = transform.parent.GetComponent<PopupReward>();
		// Only a chest placed under a PopupReward reveals that popup's OK button.
		if (popupReward != null)
			popupReward.buttonOk.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fills slots pFirst up to pLast - 1 and staggers each by index / 5 seconds, so slot 3 appears
	/// after 0.6 s.
	/// </summary>
	private void createRandomItems(int pFirst, int pLast, short pItemType)
	{
		for(int i=pFirst;i < pLast;i++)
		{
			createItem(i, i/5.0f, pItemType);
		}
	}

	public void setDisplay(bool pDisplay)
	{
		if(pDisplay)
		{
			iTween.MoveFrom(gameObject, iTween.Hash("y", 20f , "time", 0.5f, "easeType", "EaseOutBounce"));
		}

		gameObject.transform.setDisplay(pDisplay);
	}
		
	
	void OnMouseUpAsButton()
	{
		if(!isOpen)
		{
			openLock();
		}
	}
	
	/// <summary>
	/// Must run after open, which creates listOfItems. Every item curves through (3, 1, 0) to
	/// pPosition, starts shrinking at 0.7 s and is destroyed at 1.5 s.
	/// </summary>
	public void moveItemsTo(Vector3 pPosition)
	{
		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(3f, 1f, 0);
		path[1] = pPosition;
		
		foreach(Element element in listOfItems)
		{
			iTween.MoveTo(element.gameObject, iTween.Hash("path", path , "time", Random.Range(0.8f, 1.3f), "delay", 0.2f));
			iTween.ScaleTo(element.gameObject, iTween.Hash("x", 0f ,"y",0f, "time", 0.3f, "delay", .7f));
			Destroy(element.gameObject, 1.5f);
		}
	}
	
	private void createItem(int pIndex, float pDelay)
	{
		createItem(pIndex, pDelay, (short)mType);
	}

	private void createItem(int pIndex, float pDelay, short pItemType)
	{
		if(pIndex < itemsPosition.Length)
		{
			// Integer Random.Range gives 0 to 999, and together with the item type this roll picks
			// the item id.
			int lId = ItemsDataBase.Instance.getItemFromIdPercent((short)Random.Range(0, 1000), pItemType);
			createItemWithId(pIndex, pDelay, lId);
		}
	}


	private void createItemWithId(int pIndex, float pDelay, int pItemID)
	{

		if (pIndex < itemsPosition.Length)
		{
			Game game = Camera.main.GetComponent<Game>();
			Element element = Camera.main.GetComponent<ItemManager>().getNewItem(pItemID);
			element.transform.parent = transform;
			
			// Items start at the chest's centre with zero scale, then spring out to their slot
			// once pDelay has passed.
			element.transform.localPosition = new Vector3(0, 0, 0);
			element.transform.localScale = new Vector3(0, 0, 1);
			element.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
			element.GetComponent<SpriteRenderer>().sortingOrder = 4;
			
			element.collider2D.enabled = true;
			
			iTween.Stop(element.gameObject);
			iTween.ScaleTo(element.gameObject, iTween.Hash("x", 1f ,"y",1f, "time", 0.3f, "easeType", "spring", "delay", pDelay));
			iTween.MoveTo(element.gameObject,  iTween.Hash("x", itemsPosition[pIndex].position.x ,"y", itemsPosition[pIndex].position.y, "time", 0.3f, "delay", pDelay, "easeType", "spring"));
			listOfItems.Add(element);
			game.getInventory().addQte(element.transform, 1);

			game.playSoundDelay(SoundManager.SOUND_ID.POPUP_REWARD, pDelay);
		}
	}

	public bool IsOpen() {
		return isOpen;
	}
	
	/// <summary>
	/// open runs first. The lock then gets a light Rigidbody2D and a random upward push and spin so
	/// it tumbles away.
	/// </summary>
	public void openLock() {
		open();
		mLock.sprite = mOpenLockSprite;
		
		iTween.ScaleFrom(mLock.gameObject, iTween.Hash("x" , 2f, "y", 2f , "time", 0.2f, "easeType", "spring"));
		
		mLock.gameObject.AddComponent<Rigidbody2D>();
		mLock.GetComponent<Rigidbody2D>().mass = 0.1f;
		mLock.GetComponent<Rigidbody2D>().drag = 0f;
		mLock.GetComponent<Rigidbody2D>().AddForce( new Vector2(Random.Range(-10f, 10f), Random.Range(5f, 10f)));
		mLock.GetComponent<Rigidbody2D>().AddTorque( Random.Range(-1000f, 1000f));
	}
}
