/*
 * Shows one shared speech bubble pointing at a queued NPC. Game events such as a hero arriving, a
 * queue move, a new weapon or nightfall trigger it by chance, and so does a roll in Update every
 * two seconds. canDisplayDynamicBubble allows only one bubble at a time and none while a popup is
 * open or village mode is on. While the bubble shows, the little bubbles over customers are
 * hidden. hideBubbleText schedules a shrink tween whose completion calls desactiveBubble, which
 * clears the flag and brings the little bubbles back.
 */
using UnityEngine;

public class BubbleManager : MonoBehaviour {

	/// <summary>
	/// Starting bound for the roll in updateRandomSentence, so the first roll after a reset has
	/// about a 2 in 299 chance of a message.
	/// </summary>
	private const int maxRandomSentence = 300;

	public DynamicTextBubble dynamicBubblePrefab;

	private DynamicTextBubble dynamicBubble;
	private Game game;

	/// <summary>
	/// Set when a bubble opens and cleared by desactiveBubble or hideAllBubbles; it blocks a second
	/// bubble.
	/// </summary>
	private bool displayDynamicBubble = false;
	/// <summary>
	/// Remembers whether little bubbles are shown, so showing them again calls the session only
	/// when they were hidden.
	/// </summary>
	private bool displayLittleBubble = true;

	private int riskOfRandomSentence;
	private float lastMessageTime;

	void Awake()
	{
		game = Camera.main.GetComponent<Game>();
		// A single instance, reused for every message and hidden until needed.
		dynamicBubble = Instantiate(dynamicBubblePrefab) as DynamicTextBubble;
		dynamicBubble.gameObject.SetActive(false);
		riskOfRandomSentence = maxRandomSentence;
		lastMessageTime = Time.time;
	}

	public void aNewHeroArrive(Npc pNpc)
	{
		// Only regular customers greet, with a 1 in 5 chance.
		if(!pNpc.isBoss && !pNpc.isAdventurer && Random.Range(0 , 5) == 0)
			displayBubbleText(LanguageManager.Instance.getString("message_hello"), 2f, pNpc);

	}

	public void aNewMoveInList(Npc pNpc)
	{
		if(!pNpc.isBoss && !pNpc.isAdventurer && Random.Range(0 , 10) == 0)
			displayBubbleText(LanguageManager.Instance.getString("message_queue_up"), 1.5f , pNpc);
	}

	public void newWeaponCreated(Weapon pWeapon)
	{
		// Only weapons priced 100 or more can trigger this, with a 1 in 10 chance, spoken by a
		// random NPC.
		if(pWeapon.getPrice() >= 100 && Random.Range(0 ,10) == 0)
			displayBubbleText(LanguageManager.Instance.getString("message_great_weapon") , 1f , game.session.getRandomNpcPosition());
	}

    public void nightFall()
    {
        if(!game.gameIsPaused())
		{
			if(Random.Range(0, 2) == 0)
			displayBubbleText(LanguageManager.Instance.getString("message_night") , 0.5f , game.session.getRandomNpcPosition());
		}
    }

	void Update()
	{
		float t = Time.time - lastMessageTime;
		
		// Rolls once every two seconds rather than every frame, so the bound falls by one per two
		// seconds.
		if( t > 2.0f )
		{
			lastMessageTime = Time.time;
			updateRandomSentence();
		}
		
	}

	public void updateRandomSentence()
	{
		// The bound falls by one each try, down to 1, so a sentence grows more likely until one
		// fires and resets it to 300.
		if(riskOfRandomSentence > 1)
			riskOfRandomSentence--;
		// The roll and the decrement happen even in the inventory or while paused, so after a long
		// pause the bound is low and a message comes soon. Example: at bound 2 only 0 or 1 can
		// come up, and both show a message.
		int tRand = Random.Range(0 ,riskOfRandomSentence);

		
		if(!game.isInInventory() && !game.gameIsPaused())
		{
			if(tRand == 0)
			{
				displayBubbleText(LanguageManager.Instance.getStringArray("message_random[]" , Random.Range(0 , Constants.NUMBER_OF_RANDOM_BUBBLE_MESSAGE)) , 0f , game.session.getRandomNpcPosition());
				riskOfRandomSentence = maxRandomSentence;
			}
			else if(tRand == 1)
			{
				riskOfRandomSentence = maxRandomSentence;
				// With a weather effect, fall and winter get rain or snow lines. Every other case
				// uses the season line indexed by season id minus one.
				if(game.session.isWeatherEffect())
				{
					if(game.session.getSeasonId() == Constants.SEASON_ID_FALL)
						displayBubbleText(LanguageManager.Instance.getString("message_rain"), 0f , game.session.getRandomNpcPosition());
					else if(game.session.getSeasonId() == Constants.SEASON_ID_WINTER)
						displayBubbleText(LanguageManager.Instance.getString("message_snow"), 0f , game.session.getRandomNpcPosition());
					else
						displayBubbleText(LanguageManager.Instance.getStringArray("message_season[]", game.session.getSeasonId() - 1) , 0f , game.session.getRandomNpcPosition());
				}
				else
					displayBubbleText(LanguageManager.Instance.getStringArray("message_season[]", game.session.getSeasonId() - 1) , 0f , game.session.getRandomNpcPosition());
			}
		}
	}

	public void displayBubbleText(string pText , float pDelay , Npc pNpc)
	{
		displayBubbleText(pText , pDelay , game.session.getNpcPositionInQueue(pNpc));
	}
	
	public void displayBubbleText(string pText , float pDelay , int pPosition)
	{
		// A position of -1 is rejected, so nothing is shown for it.
		if(canDisplayDynamicBubble() && pPosition != -1)
		{
			dynamicBubble.init(pText);
			
			displayBubbleText(pDelay , pPosition);
			
			// Time on screen grows with text length. A 20-character text with a 1 s delay starts
			// shrinking after 1 + 20 × 0.1 = 3 s.
			hideBubbleText(pDelay + (pText.Length * 0.1f));
		}
	}
	
	
	private void displayBubbleText(float pDelay , int pPosition)
	{
		displayAllLittleBubbles(false);
		
		displayDynamicBubble = true;
		
		// The bubble follows the camera horizontally at a fixed offset, and the arrow marks the
		// queue position.
		dynamicBubble.transform.setXPosition(Camera.main.transform.position.x + 0.2903205f);
		
		dynamicBubble.displayArrow(pPosition);
		
		// The bubble grows from zero height, and the popup sound uses the same delay plus 0.02 s
		// so the two match.
		iTween.ScaleFrom(dynamicBubble.gameObject ,
		              iTween.Hash(  "y" , 0f,
		                            "time" , 0.3f,
		                            "delay" , pDelay + 0.02f,
		                            "easeType" , "easeOutBack"));
		
		dynamicBubble.gameObject.SetActive(true);		
		
		game.playSoundDelay(SoundManager.SOUND_ID.POPUP_TEXTS , pDelay + 0.02f);
	}
	
	
	private void hideBubbleText(float pDelay)
	{
		// The onComplete name must match desactiveBubble on this object; otherwise the flag never
		// clears and no further bubble can show.
		iTween.ScaleTo(dynamicBubble.gameObject,
            iTween.Hash(  "y" , 0f,
	                        "time" , 0.3f,
	                        "delay" , pDelay,
	                        "easeType" , "easeInBack",
	                        "onComplete" , "desactiveBubble",
	                        "onCompleteTarget" , this.gameObject));
	}
	
	public void desactiveBubble()
	{  
		displayDynamicBubble = false;
		
		// Restores full scale after the shrink tween, so the next grow starts from normal size.
		dynamicBubble.transform.setXYScale( 1 , 1);
		
		dynamicBubble.gameObject.SetActive(false);
		
		displayAllLittleBubbles(true);
	}
	
	public void hideAllBubbles()
	{
		// Unlike desactiveBubble, this leaves the little bubbles hidden.
		dynamicBubble.transform.setXYScale( 1 , 1);
		
		dynamicBubble.gameObject.SetActive(false);
		
		displayAllLittleBubbles(false);
		
		displayDynamicBubble = false;
	}
	
	public bool canDisplayDynamicBubble()
	{
		return !displayDynamicBubble && game.currentPopup == null && !game.getVillageMode();
	}

	
	//desactive les petites bulles au dessus de la tête des clients
	public void displayAllLittleBubbles(bool pValue)
	{
		// Hiding always goes through to the session. Showing goes through only if they were
		// hidden.
		if(!pValue || !displayLittleBubble)
		{
			game.session.displayAllBubble(pValue);
		}
		
		displayLittleBubble = pValue;
	}
	
	public void displayAllLittleBubblesDirect()
	{
		// Forces the little bubbles on and drops the dynamic bubble at once, with no tween.
		game.session.displayAllBubble(true);
		displayLittleBubble = true;

		dynamicBubble.gameObject.SetActive(false);
		displayDynamicBubble = false;
	}
}
