/*
 * Shows a legendary weapon's recipe: three pattern icons plus optional magic, gem, time and season
 * parts read from LegendaryWeaponDataBase. It also animates the discovery of a single part. init
 * must run first because it fills partsPresentInRecipe, whose seven slots hold the three patterns,
 * then magic, gem, time and season. diplayRecipeParts and getNewPartIndex compare a caller's
 * known-part flags against these slots, while Update keeps easing the background toward the colour
 * set by changeBGColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class LegendaryRecipe : MonoBehaviour {
	
	public SpriteRenderer[] patternIcons;
	public SpriteRenderer timeIcon;
	public SpriteRenderer magicIcon;
	public SpriteRenderer seasonIcon;
	public SpriteRenderer gemIcon;
	public TextMesh magicValue;
	public TextMesh gemValue;
	
	//SHADOW LEGENDARY
	public Sprite emptyPart;
	public TextMesh numberOfPartsValue;
	public SpriteRenderer shadow;
	
	//ANIMATION
	public Transform RecipeTransform;
	public Transform discoverTransform;
	public SpriteRenderer discoverSpriteRenderer;
	public TextMesh discoverText;
	public TextMesh discoverDescText;
	
	public SpriteRenderer background;
	/// <summary>
	/// Target colour for Update's easing; Awake makes it transparent white whenever a background
	/// exists.
	/// </summary>
	public Color targetBackgroundColor;
	public float duration = 4.0F;
	
	public ParticleSystem fireWorks;
	
	//PRIVATE
	private List<Vector3> freeTransformPositions;
	private short recipPartUnlocked = -1;
	private short legendaryId;
	private bool[] partsPresentInRecipe;
	private bool isDiscover;
	
	void Awake() {
		if(background != null) {
			targetBackgroundColor = new Color(1,1,1,0);
		}
		
		if(fireWorks != null) {
			fireWorks.gameObject.SetActive(false);
		}
	}
	
	void Update() {
		if(background != null) {
			// With duration 4 the factor rises from 0 to 1 over four seconds and falls back. Each
			// frame lerps from the current colour, so the speed of the blend changes over time.
			float lerp = Mathf.PingPong(Time.time, duration) / duration;
			background.color = Color.Lerp(background.color, targetBackgroundColor, lerp);
		}
	}
	
	public void changeBGColor(Color pColor) {
		targetBackgroundColor = pColor;
	}
	
	public void init(short pLegendaryId) {
		
		Sprite[] patterns = LegendaryWeaponDataBase.Instance.getRecipePatternFromId(pLegendaryId);
		partsPresentInRecipe = new bool[Constants.LEGENDARY_RECIPE_SIZE];
		
		legendaryId = pLegendaryId;
		for(int i=0;i < 3;i++) {
			patternIcons[i].sprite = patterns[i];
			partsPresentInRecipe[i] =  true;
		}
		
		// Free slots for the optional icons, in the order magic, gem, time, season. Each present
		// icon takes the first free slot, so the shown icons pack from the magic position; with no
		// magic, a present gem moves into magic's place.
		freeTransformPositions = new List<Vector3>();
		freeTransformPositions.Add(magicIcon.transform.localPosition);
		freeTransformPositions.Add(gemIcon.transform.localPosition);
		freeTransformPositions.Add(timeIcon.transform.localPosition);
		freeTransformPositions.Add(seasonIcon.transform.localPosition);
		
		string[] values = LegendaryWeaponDataBase.Instance.getValues(pLegendaryId);
		
		// Magic reads column 5 and keeps its own position, so it only removes the first slot.
		int magicValueInt = int.Parse(values[5]);
		if(magicValueInt > 0) {
			magicValue.text = magicValueInt.ToString();
			freeTransformPositions.RemoveAt(0);
			partsPresentInRecipe[3] = true;
		} else {
			magicIcon.gameObject.SetActive(false);
			partsPresentInRecipe[3] = false;
		}
		
		int gemValueInt = int.Parse(values[4]);
		if(gemValueInt > 0) {
			gemValue.text = gemValueInt.ToString();
			gemIcon.transform.localPosition = freeTransformPositions[0];
			freeTransformPositions.RemoveAt(0);
			partsPresentInRecipe[4] = true;
		} else {
			gemIcon.gameObject.SetActive(false);
			partsPresentInRecipe[4] = false;
		}
		
		int timeValueInt = int.Parse(values[6]);
		if(timeValueInt > 0) {
			timeIcon.sprite = SpriteInResourcesManager.Instance.getIconLegendaryTime(timeValueInt);
			timeIcon.transform.localPosition = freeTransformPositions[0];
			freeTransformPositions.RemoveAt(0);
			partsPresentInRecipe[5] = true;
		} else {
			timeIcon.gameObject.SetActive(false);
			partsPresentInRecipe[5] = false;
		}
		
		int seasonValueInt = int.Parse(values[7]);
		if(seasonValueInt > 0) {
			seasonIcon.sprite = SpriteInResourcesManager.Instance.getIconLegendarySeason(seasonValueInt);
			seasonIcon.transform.localPosition = freeTransformPositions[0];
			freeTransformPositions.RemoveAt(0);
			partsPresentInRecipe[6] = true;
		} else {
			seasonIcon.gameObject.SetActive(false);
			partsPresentInRecipe[6] = false;
		}
		
		changeBGColor(new Color(0,0,0,0.9f));
	}
	
	/// <summary>
	/// Counts the same columns as init and does not need init to have run: magic 2, gem 0, time 1,
	/// season 0 gives 3 + 2 = 5.
	/// </summary>
	public int getNumberOfRecipeParts(short pLegendaryId) {
		int partNumber = 3; // basic parts
		string[] values = LegendaryWeaponDataBase.Instance.getValues(pLegendaryId);
		
		int magicValueInt = int.Parse(values[5]);
		if(magicValueInt > 0) {
			partNumber++;
		}
		
		int gemValueInt = int.Parse(values[4]);
		if(gemValueInt > 0) {
			partNumber++;
		}
		
		int timeValueInt = int.Parse(values[6]);
		if(timeValueInt > 0) {
			partNumber++;
		}
		
		int seasonValueInt = int.Parse(values[7]);
		if(seasonValueInt > 0) {
			partNumber++;
		}
		
		return partNumber;
	}
	
	/// <summary>
	/// pBoolArray must hold at least LEGENDARY_RECIPE_SIZE entries; every true entry among them
	/// counts.
	/// </summary>
	public int getNumberOfPartsKnown(bool[] pBoolArray) {
		int number = 0;
		for(int i=0;i < Constants.LEGENDARY_RECIPE_SIZE;i++) {
			if(pBoolArray[i]) {
				number++;
			}
		}
		
		return number;
	}
	
	public void diplayRecipeParts(bool[] pBoolArray) {
		int i = 0;
		// After this loop i is 3, and the steps below walk i through 3 to 6 for magic, gem, time
		// and season.
		for(i=0; i < 3;i++) {
			if(!pBoolArray[i]) {
				patternIcons[i].sprite = emptyPart;
			}
		}
		
		if(partsPresentInRecipe[i]) {
			// An unknown magic or gem part also hides its number text.
			if(!pBoolArray[i]) {
				magicIcon.sprite = emptyPart;
				magicValue.gameObject.SetActive(false);
			}
		}
		i++;
		if(partsPresentInRecipe[i]) {
			if(!pBoolArray[i]) {
				gemIcon.sprite = emptyPart;
				gemValue.gameObject.SetActive(false);
			}
		}
		i++;
		if(partsPresentInRecipe[i]) {
			if(!pBoolArray[i]) {
				timeIcon.sprite = emptyPart;
			}
		}
		i++;
		if(partsPresentInRecipe[i]) {
			if(!pBoolArray[i]) {
				seasonIcon.sprite = emptyPart;
			}
		}
		
		RecipeTransform.gameObject.SetActive(true);
		discoverTransform.gameObject.SetActive(false);
		changeBGColor(new Color(0,0,0,0.9f));
		
		// The recipe counts as fully unlocked only when the known flags match the present flags at
		// every index. A known flag for an absent part therefore also blocks it.
		bool allUnlocked = true;
		for(short j=0; j < Constants.LEGENDARY_RECIPE_SIZE; j++){
			if(partsPresentInRecipe[j] != pBoolArray[j]) {
				allUnlocked = false;
				break;
			}
		}
		
		if(allUnlocked) {
			Blacksmith.Instance.unlockAllRecip(legendaryId);
		}
	}
	
	/// <summary>
	/// Candidates are parts that are in the recipe and that pPartUnlock still marks unknown. The
	/// first one after shuffling is returned, or -1 when none remain.
	/// </summary>
	public short getNewPartIndex(bool[] pPartUnlock) {
		List<short> candidateList = new List<short>();
		for(short i=0; i < Constants.LEGENDARY_RECIPE_SIZE; i++) {
			if(!pPartUnlock[i] && partsPresentInRecipe[i]) {
				candidateList.Add(i);
			}
		}
		
		if(candidateList.Count > 0) {
			candidateList.Shuffle();
			return candidateList[0];
		} else {
			return -1;
		}
	}
	
	public void displayDiscoverPart(short pIndexOfThePart) {
		
		RecipeTransform.gameObject.SetActive(false);
		discoverTransform.gameObject.SetActive(true);
		
		recipPartUnlocked = pIndexOfThePart;
		// Once set, isDiscover stays true within this class, so OnMouseUpAsButton no longer closes
		// the popup.
		isDiscover = true;

		switch(pIndexOfThePart)
		{
			case 0 :
			case 1 :
			case 2 :
				discoverSpriteRenderer.sprite = patternIcons[pIndexOfThePart].sprite;
				break;
			case 3 :
				discoverSpriteRenderer.sprite = magicIcon.sprite;
				discoverText.text = magicValue.text;
				break;
			case 4 :
				discoverSpriteRenderer.sprite = gemIcon.sprite;
				discoverText.text = gemValue.text;
				discoverText.transform.localPosition = gemValue.transform.localPosition;
				break;
			case 5 :
				discoverSpriteRenderer.sprite = timeIcon.sprite;
				break;
			case 6 :
				discoverSpriteRenderer.sprite = seasonIcon.sprite;
				break;
		}

		// Only the magic and gem parts carry a number to show.
		discoverText.gameObject.SetActive(pIndexOfThePart == 3 || pIndexOfThePart == 4);
		
		// Timeline: the text fades in over 0.5 s, and from 0.5 s the sprite grows, rises 2 units
		// and shakes until 5 s. At 2 s the sprite flies to the village stats button and shrinks
		// while the text fades out.
		iTween.FadeFrom(discoverDescText.gameObject, iTween.Hash("a", 0, "time", 0.5f));
		
		iTween.ScaleFrom(discoverSpriteRenderer.gameObject, iTween.Hash("x", 0, "y", 0, "time", 1f, "delay", 0.5f));
		iTween.MoveAdd(discoverSpriteRenderer.gameObject, iTween.Hash("y", 2f, "time", 0.5f, "delay", 0.5f));
		iTween.ShakePosition(discoverSpriteRenderer.gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "time", 4f, "delay", 1f));
		iTween.MoveTo(discoverSpriteRenderer.gameObject, iTween.Hash("position", Game.Instance.village.btStats.transform.position, "time", 0.2f, "delay", 2f));
		iTween.ScaleTo(discoverSpriteRenderer.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.3f , "delay", 2f));
		
		iTween.FadeTo(discoverDescText.gameObject, iTween.Hash("a", 0, "time" ,1f, "delay", 2f));
		
		Game.Instance.playSoundDelay(SoundManager.SOUND_ID.MINERAL_COMBO_1, 0.5f);
		Game.Instance.playSoundDelay(SoundManager.SOUND_ID.POPUP_OBJECTS, 1.8f);
		
		changeBGColor(new Color(0,0,0,0.9f));
	}
	
	public void displayDiscoverRecipeFloating() {
		iTween.ScaleTo(discoverSpriteRenderer.gameObject, iTween.Hash("x", 1, "y",1, "time", 0.1f));
		iTween.MoveTo(discoverSpriteRenderer.gameObject, iTween.Hash("x", 0f, "y",0f, "time", 0.2f));
	}
	
	public void displayFX(Vector3 pPosition) {
		fireWorks.gameObject.SetActive(true);
		fireWorks.transform.position = pPosition;
		fireWorks.Play();
	}

	public void displayRecipNbText(short pLegendaryId, short pNbParts, short pNbRecip) {

		// Clamps the shown count, so 5 known parts of a 4-part recipe reads 4/4.
		if (pNbParts > pNbRecip) pNbParts = pNbRecip; // cannot be superior ! 

		shadow.sprite = SpriteInResourcesManager.Instance.getLegendaryWeapon(pLegendaryId);
		numberOfPartsValue.text = pNbParts.ToString() + "/" + pNbRecip.ToString();
	}
	
	void OnMouseUpAsButton() {
		// Closes only while this popup is the game's current one and no discovery has been shown.
		if(!isDiscover && Game.Instance.currentPopup == transform) {
			gameObject.SetActive(false);
			Game.Instance.currentPopup = null;
		}
	}
}
