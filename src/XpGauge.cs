/*
 * Animates the blacksmith's experience bar. A filled bar shows the XP already reached within the
 * level, and a second bar grows from its end each frame toward a target, saving each step to
 * Blacksmith. Callers raise the target with addValue. Reaching the level's top runs levelUp, which
 * updates the texts, emblem and village button marks and freezes the gauge. reInit then restarts
 * the gauge on the next level's range.
 */
using UnityEngine;
using System.Collections;

public class XpGauge : MonoBehaviour {
    public SpriteRenderer barFilled;
	public SpriteRenderer barCurrent;
	public SpriteRenderer gaugeBg;
	public IncrementalText levelText;
	public TextMesh blackSmithRank;
	public TextMesh skillGemText;
    public TextMesh currentXp;

    public Transform FXCurrentValue;

    public SpriteRenderer emblem;
    public SpriteRenderer[] stars;

    public Transform FXEmblemLight, FXEmblemLightRay;
    public Transform FXFireWorks;

	/// <summary>
	/// initValue is where barFilled ends; barCurrent's growth is measured from it, not from
	/// minValue.
	/// </summary>
	private int initValue;
	private int currentValue;
	private int minValue;
	private int maxValue;
	private int targetValue;
	private float maxWidth;
	private float initBarFilledWidth;
	
	private bool duringLevelUp;

	private Game game;
	
	void Awake() {
		game = Camera.main.GetComponent<Game>();	
		firstInit();

        if (FXEmblemLight != null) {
            FXEmblemLight.gameObject.SetActive(false);
            FXEmblemLightRay.gameObject.SetActive(false);
        }
	}
	
	public void firstInit() {		
		if (skillGemText != null)
			skillGemText.gameObject.SetActive(false);
		
		levelText.setTextDirect(Blacksmith.Instance.getLevel());
		blackSmithRank.text = Blacksmith.Instance.getRank();
		
		// This is the full gauge width, and it must be measured before init scales barFilled
		// against it.
		maxWidth = gaugeBg.sprite.texture.width*gaugeBg.transform.localScale.x*0.1f;
		
		short lvl = Blacksmith.Instance.getLevel();
		// init divides by this width, so it is set before init is called.
		initBarFilledWidth = barFilled.sprite.texture.width*barFilled.transform.localScale.x;
		init(Blacksmith.Instance.getXpMinForLevel(lvl),Blacksmith.Instance.getXp(),Blacksmith.Instance.getXpMaxForLevel(lvl));
        hideFx();
	}
	
	/// <summary>
	/// Starts with the target equal to the current XP, so nothing animates until addValue raises
	/// it.
	/// </summary>
	public void init(int pMinValue, int pInitValue, int pMaxValue) {
		init(pMinValue,pInitValue,pMaxValue,pInitValue);
	}
	
	public void init(int pMinValue, int pInitValue, int pMaxValue, int pTargetValue) {
		initValue = pInitValue;
		minValue = pMinValue;
		maxValue = pMaxValue;
		currentValue = initValue;
		targetValue = pTargetValue;
		
		// Example: min 100, init 150 and max 200 give 0.5, so barFilled spans half of maxWidth.
		float fillRatio = ((float)(initValue-pMinValue))/((float)(maxValue-pMinValue));
		
		// A zero-width level range would turn the ratio into a float division by zero, so the bar
		// is shown full instead.
		if ((maxValue-pMinValue) == 0) {
			fillRatio = 1;
		}
		
		float barFillWidthValue = (maxWidth)*fillRatio;
		barFilled.transform.localScale = new Vector3(barFillWidthValue/initBarFilledWidth,1,1);
		barCurrent.renderer.enabled = false;
		// Places barCurrent after barFilled's scaled length; it stays hidden until Update grows
		// it.
		barCurrent.transform.localPosition = new Vector3(barFilled.transform.localPosition.x+barFilled.transform.localScale.x*initBarFilledWidth*0.1f,barFilled.transform.localPosition.y,barFilled.transform.localPosition.z);

        if (currentXp != null) {
            // Shows the target, not the animated value, so the label jumps to the final XP at
            // once.
            currentXp.text = targetValue.ToString() + "/" + maxValue.ToString();
        }

        if (FXCurrentValue != null) {
            float currentBarImageWidth = barCurrent.sprite.texture.width * barCurrent.transform.localScale.x;
            FXCurrentValue.transform.setXLocalPosition(barCurrent.transform.localPosition.x + currentBarImageWidth * 0.01f);
        }
		
		levelText.setTextDirect(Blacksmith.Instance.getLevel());
		blackSmithRank.text = Blacksmith.Instance.getRank();

        initEmblem(Blacksmith.Instance.getLevel());
	}
	
    /// <summary>
    /// Only the target moves here; Update does the animating and the saving of XP.
    /// </summary>
    public void addValue(int pValueToAdd) {
        targetValue+=pValueToAdd;
        game.playSound(SoundManager.SOUND_ID.XP_GAUGE);
    }
    	
	// Update is called once per frame
	void Update () {
		// Steps only while no level-up is pending, the target is above the current value, and the
		// level's top is not yet reached.
		if (!duringLevelUp && targetValue > currentValue && currentValue < maxValue) {
			barCurrent.transform.localPosition = new Vector3(barFilled.transform.localPosition.x+barFilled.transform.localScale.x*initBarFilledWidth*0.1f,barFilled.transform.localPosition.y,barFilled.transform.localPosition.z);
			// The step is about one bar width unit of XP per frame. For a range of 500 and
			// maxWidth 10 the step is 50, reduced to what is left to reach the target or the
			// level's top, and never less than 1.
			int multFactor = (int)((maxValue-minValue)/maxWidth);
            if (currentValue + multFactor > Mathf.Min(targetValue, maxValue)) {
                multFactor = Mathf.Min(targetValue, maxValue) - currentValue;
			}
            if (multFactor<1) {
                multFactor = 1;
			}

			currentValue+=multFactor;

            // Each step is saved to Blacksmith as it is drawn, so the stored XP follows
            // currentValue.
            Blacksmith.Instance.addXp(multFactor);
			
			// Measured from initValue, so barCurrent shows only the gain since the last init. With
			// min 100, init 150, max 200 and current 170, the ratio is 0.4.
			float fillRatio = ((float)(currentValue-initValue))/((float)(maxValue-minValue));
			
			float currentBarFillWidthValue = (maxWidth)*fillRatio;
            barCurrent.transform.localScale = new Vector3(currentBarFillWidthValue / initBarFilledWidth, 1, 1);
			
			barCurrent.renderer.enabled = true;

            // The FX marker follows barCurrent as it grows.
            if (FXCurrentValue != null) {
                float currentBarImageWidth = barCurrent.sprite.texture.width * barCurrent.transform.localScale.x;
                FXCurrentValue.transform.setXLocalPosition(barCurrent.transform.localPosition.x + currentBarImageWidth * 0.01f);
            }

            if (currentXp != null) {
                currentXp.text = targetValue.ToString() + "/" + maxValue.ToString();
            }
			
			// reInit restarts the gauge on the next level's range after 3 s and keeps targetValue,
			// so the XP beyond maxValue is counted there.
			if (currentValue >= maxValue) {
				levelUp();
				StartCoroutine(reInit());
			}
		}
	}
	
	/// <summary>
	/// Sets duringLevelUp to pause Update, which reInit later clears. Raises the level in
	/// Blacksmith, animates the level and rank texts, refreshes the academy gem and the emblem, and
	/// sets tutorial events and button marks.
	/// </summary>
	private void levelUp() {
		duringLevelUp = true;
        Blacksmith.Instance.levelUp();
        levelText.setTextDirect(Blacksmith.Instance.getLevel());
		iTween.ScaleFrom(levelText.gameObject,iTween.Hash("y",0f,"time",1f,"easeType","easeOutElastic"));
        blackSmithRank.text = Blacksmith.Instance.getRank();
        iTween.ScaleFrom(blackSmithRank.gameObject, iTween.Hash("y", 0f, "time", 1f, "easeType", "easeOutElastic"));
		game.playSound(SoundManager.SOUND_ID.LEVEL_UP);
		
		// update gem on academy if available
		game.updateGemOnAcademy();

        short level = Blacksmith.Instance.getLevel();

        updateEmblem(level);

        if (level == TutorialManager.LEVEL_FOR_UNLOCK_ACADEMY)
        {
            game.TutoEventToShow="buy_competence_mineral";
            game.village.btAcademy.displayExclamationMark(true);
        }
		
		//magic
		if (level == TutorialManager.LEVEL_FOR_UNLOCK_MAGIC) {
			game.village.btAcademy.displayExclamationMark(true);		
			game.TutoEventToShow = "buy_competence_magic";
		}
		
		//quest
		if ( level == TutorialManager.LEVEL_FOR_UNLOCK_QUEST) {
			game.questPanel.createNewQuests();
			game.village.btQuest.displayExclamationMark(true);
		}
		
        // These four calls settle every button's mark. Each stays lit only when the new level
        // equals its own unlock level, and at any other level all four are cleared, including
        // marks set just above.
        game.village.btAcademy.displayExclamationMark(level == TutorialManager.LEVEL_FOR_UNLOCK_ACADEMY || level == TutorialManager.LEVEL_FOR_UNLOCK_MAGIC);
        game.village.btStats.displayExclamationMark(level == TutorialManager.LEVEL_FOR_UNLOCK_STAT);
        game.village.btShop.displayExclamationMark(level == TutorialManager.LEVEL_FOR_UNLOCK_SHOP);
		game.village.btQuest.displayExclamationMark(level == TutorialManager.LEVEL_FOR_UNLOCK_QUEST );
		
	}
	
	public IEnumerator reInit() {
		// The gauge stays frozen for these 3 s.
		yield return new WaitForSeconds(3);
		
		short lvl = Blacksmith.Instance.getLevel();
		// This local shadows the field. Passing the level's minimum as both min and init draws the
		// new level's bar empty.
		int initValue = Blacksmith.Instance.getXpMinForLevel(lvl);

		init(initValue,initValue,Blacksmith.Instance.getXpMaxForLevel(lvl),targetValue);

		// Cleared only after init, so Update resumes on the new range.
		duringLevelUp = false;

		game.displayPopupRewardStoneComp(1, LanguageManager.Instance.getString(
            "level_up"));
	}

    public void initEmblem(short pLevel) {
        // Example: level 7 gives 2 stars and emblem index 1, and level 12 gives 2 stars and emblem
        // index 2. The loop needs at least five star renderers.
        int starCount = getNbStarFromLevel(pLevel);


        for (int i = 0; i < 5; i++) {
			stars[i].gameObject.SetActive ( (i<starCount) );
		}
		
        emblem.sprite = Camera.main.GetComponent<TileSpriteManager>().emblemsIcon[getEmblemIndex(pLevel)];
        hideFx();
    }

    private int getNbStarFromLevel(short pLevel) {
        return pLevel % 5;
    }

    private int getEmblemIndex(short pLevel) {
        return pLevel / 5;
    }

    public void updateEmblem(short pLevel) {
        // The star just earned is at index (level−1) % 5. Reaching level 8 lights index 2, making
        // three stars, which matches 8 % 5 = 3 in initEmblem.
        int starIndex  = getNbStarFromLevel((short)(pLevel-1));

        SpriteRenderer currentStar = stars[starIndex];
		currentStar.gameObject.SetActive (true);

        iTween.ScaleFrom(currentStar.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "easeType", "easeOutBack"));

        if (FXEmblemLight != null) {
            FXEmblemLight.gameObject.SetActive(true);
            FXEmblemLightRay.gameObject.SetActive(true);

            if (FXFireWorks != null) {
                Destroy(FXFireWorks.gameObject, 1);
            }

            iTween.RotateAdd(FXEmblemLightRay.gameObject, iTween.Hash("z", 360f, "time", 10f, "loopType", "loop", "easeType", "linear"));
            iTween.ScaleTo(FXEmblemLight.gameObject, iTween.Hash("x",0f,"y",0f, "time", 1.5f, "easeType", "easeInBack"));
        }
	
		// Every fifth level completes a row. At level 10 the fifth star lights, the emblem
		// switches to index 2, and all stars are hidden 0.6 s later, just after the emblem's 0.5 s
		// delayed pop starts.
		if (getNbStarFromLevel(pLevel) == 0 ) {
			emblem.sprite = Camera.main.GetComponent<TileSpriteManager>().emblemsIcon[getEmblemIndex(pLevel)];
			iTween.ScaleFrom(emblem.gameObject,iTween.Hash("x",0f,"y",0f,"time",0.5f,"easeType","easeOutBack","delay",0.5f));
			Invoke ("hideAllStars",0.6f);
		}
    }

    /// <summary>
    /// Assumes FXEmblemLightRay is set whenever FXEmblemLight is.
    /// </summary>
    public void hideFx() {
		if (FXEmblemLight != null){
       		 FXEmblemLight.gameObject.SetActive(false);
            FXEmblemLightRay.gameObject.SetActive(false);
		}
    }
	
	/// <summary>
	/// Called by name through Invoke from updateEmblem.
	/// </summary>
	private void hideAllStars() {
			
		for (int i=0;i<5;i++) {
			stars[i].gameObject.SetActive(false);
		}
	}
}
