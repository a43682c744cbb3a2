/*
 * Owns one full-screen overlay sprite used for fades and dimmed backgrounds, and instantiates each
 * menu screen prefab, keeping the latest in currentScreen. Every fade sizes the overlay to the
 * screen, raises its sorting order and schedules a hide with Invoke; the hide fades alpha to 0,
 * and desactiveBG then restores the default order and turns the overlay off. displayRecap picks
 * the adventurer recap when the session's finished NPCs include the adventurer.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {

	public Recap recapPrefab;
	public RecapAdventurer recapAdventurerPrefab;
	public Stats statsPrefab;
	public Academy academyPrefab;
	public FullAdView fullAdView;
	public Bank bankView;
	public Transform optionsPrefab;
	public Transform victoryPrefab;
	public Transform gameoverPrefab;
	Transform currentScreen;
	public SpriteRenderer oneXoneSprite;
	int defaultBGOrder;

	void Awake(){
		// Read before any fade raises the order, so desactiveBG can restore it.
		defaultBGOrder = oneXoneSprite.sortingOrder;
	}

	void Start()
	{
		// Parented to the camera so the overlay follows the view; hideBG then fades it out and
		// turns it off after 0.3 s.
		oneXoneSprite.transform.parent = Camera.main.transform;
		hideBG();
	}


	public void displayBlackFade(float pDuration, float speed)
	{
		// The overlay is stretched to the screen size times 100 and anchored at the top-left
		// border.
		oneXoneSprite.transform.setXYScale(TuesdayCamera.getScreenWidth() * 100,TuesdayCamera.getScreenHeight()* 100);
		oneXoneSprite.transform.setXYLocalPositions(TuesdayCamera.getXLeftBorder(), TuesdayCamera.getYTopBorder());
		oneXoneSprite.color = new Color(0,0,0,1.0f);
		// The colour is already opaque, so this tween keeps it at full alpha.
		iTween.FadeTo(oneXoneSprite.gameObject, iTween.Hash("alpha",1.0f,"time", speed , "delay",0.001f));
		oneXoneSprite.sortingOrder = 10; 
		oneXoneSprite.gameObject.SetActive(true);
 		// Example: pDuration 1 starts the 0.3 s fade-out at 1.3 s, so the overlay is off at 1.6 s.
 		Invoke("hideBG", 0.3f + pDuration);
	}
	public void displayColorFade(float pDuration, float speed, Color pColor)
	{
		oneXoneSprite.transform.setXYScale(TuesdayCamera.getScreenWidth() * 100,TuesdayCamera.getScreenHeight()* 100);
		oneXoneSprite.transform.setXYLocalPositions(TuesdayCamera.getXLeftBorder(), TuesdayCamera.getYTopBorder());
		oneXoneSprite.color = pColor;
		oneXoneSprite.sortingOrder = 10; 
		oneXoneSprite.gameObject.SetActive(true);
		// Shows the colour at once, holds it for 1.5 s plus pDuration, then fades it out over 4 s.
		Invoke("hideBGLongDuration", 1.5f + pDuration);
	}
	public void displayBlackFade(float pDuration)
	{
		displayBlackFade(pDuration, 0.3f);

	}

	public void hideBGLongDuration()
	{
		iTween.FadeTo(oneXoneSprite.gameObject, iTween.Hash("alpha",0.0f,"time", 4.0f));
		Invoke("desactiveBG", 4.0f);
	}

	public void hideBG()
	{
		hideBG(0.3f);
	}
	public void hideBG(float pDuration)
	{
		iTween.FadeTo(oneXoneSprite.gameObject, iTween.Hash("alpha",0.0f,"time", pDuration));
		Invoke("desactiveBG", pDuration);
	}
	public void hideBG(float pDuration, float pDelay)
	{
		iTween.FadeTo(oneXoneSprite.gameObject, iTween.Hash("alpha",0.0f,"time", pDuration, "delay",pDelay));
		Invoke("desactiveBG", pDuration + pDelay);
	}
	void desactiveBG()
	{
		oneXoneSprite.sortingOrder = defaultBGOrder;
		iTween.Stop(oneXoneSprite.gameObject);
		oneXoneSprite.gameObject.SetActive(false);
	}
	public void displayBlackTransparentBG()
	{
		// A hide still pending from an earlier fade would turn this background off.
		CancelInvoke();
		oneXoneSprite.transform.setXYScale(TuesdayCamera.getScreenWidth() * 100,TuesdayCamera.getScreenHeight()* 100);
		oneXoneSprite.transform.setXYLocalPositions(TuesdayCamera.getXLeftBorder(), TuesdayCamera.getYTopBorder());
		// Unlike the fades, this stays at the default order and schedules no hide.
		oneXoneSprite.sortingOrder = defaultBGOrder; 
		oneXoneSprite.color = new Color(0,0,0,0.7f);
		iTween.FadeTo(oneXoneSprite.gameObject, iTween.Hash("alpha",1.0f,"time", 0.3f));
		oneXoneSprite.gameObject.SetActive(true);
	}

	public void displayWhiteFlashTransparentBG()
	{
		// Order 50 draws the flash above the fade order of 10; hideBG removes it after 0.5 s.
		oneXoneSprite.sortingOrder = 50; 
		oneXoneSprite.transform.setXYScale(TuesdayCamera.getScreenWidth() * 100,TuesdayCamera.getScreenHeight()* 100);
		oneXoneSprite.transform.setXYLocalPositions(TuesdayCamera.getXLeftBorder(), TuesdayCamera.getYTopBorder());
		oneXoneSprite.color = new Color(1,1,1,0.8f);
		iTween.FadeTo(oneXoneSprite.gameObject, iTween.Hash("alpha",1.0f,"time", 0.05f));
		oneXoneSprite.gameObject.SetActive(true);
		Invoke("hideBG",0.5f);

	}

	public void displayFullAdView()
	{
		FullAdView screen = Instantiate(fullAdView) as FullAdView;
		currentScreen = screen.transform;
	}

	public void displayBank()
	{
		Bank screen = Instantiate(bankView) as Bank;
		currentScreen = screen.transform;
	}

	public void displayOptions()
	{
		Transform screen = Instantiate(optionsPrefab) as Transform;
		currentScreen = screen.transform;
	}
	
	public void displayVictory()
	{
		Transform screen = Instantiate(victoryPrefab) as Transform;
		currentScreen = screen.transform;
	}
 
	public void displayGameOver()
	{
		Transform screen = Instantiate(gameoverPrefab) as Transform;
		currentScreen = screen.transform;
	}

	public void displayRecap(Session pSession)
	{
		if(pSession.getListOfFinishNpc().ContainsKey(Constants.ADVENTURER_ID))
		{
			displayRecapAdventurer(pSession);
		}
		else
		{
			displayRegularRecap(pSession);
		}
	}


	public void displayRegularRecap(Session pSession)
	{
		Recap screen = Instantiate(recapPrefab) as Recap;
		screen.init(pSession);
		currentScreen = screen.transform;
		Camera.main.GetComponent<Game>().musicManager.playMenuMusic();
	}

	public void displayRecapAdventurer(Session pSession)
	{
		RecapAdventurer screen = Instantiate(recapAdventurerPrefab) as RecapAdventurer;
		screen.init(pSession);
		currentScreen = screen.transform;
		Camera.main.GetComponent<Game>().musicManager.playBossMusic();
	}

	public void displayStats()
	{
		Stats screen = Instantiate(statsPrefab) as Stats;
		currentScreen = screen.transform;
	}

	public void displayAcademy()
	{
		Academy screen = Instantiate(academyPrefab) as Academy;
		currentScreen = screen.transform;
		screen.init();
	}

	public Transform getCurrentScreen()
	{
		return currentScreen;
	}

	public void hideCurrentScreen()
	{
		// The reference is not cleared, but Unity's overloaded == treats a destroyed object as
		// null, so isVillageDisplayed reports true once it is gone.
		if(currentScreen != null)
		{
			Destroy(currentScreen.gameObject);
		}
	}


	public bool isVillageDisplayed()
	{
		// True when there is no screen, or when the current screen has a Village component.
		return currentScreen == null || currentScreen.GetComponent<Village>() != null;
	}
}
