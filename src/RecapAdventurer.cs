/*
 * Plays the adventurer quest recap: if the session sold a weapon, it builds an enemy list from the
 * quest pattern for the current quest level, slides the adventurer and enemies in, then fights
 * each enemy in turn with three timed hits against the adventurer's gauge. Timing runs on Invoke
 * and coroutines, so the methods chain: attackCurrentNmi waits for the gauge, attackNmi schedules
 * the hits and waitAndMove, which either knocks out the enemy and attacks the next or ends the
 * game. Getting past the last enemy wins the quest; a dead gauge or no sold weapon loses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RecapAdventurer : MonoBehaviour {


	/// <summary>
	/// Makes gameOver run only once, however many paths reach it.
	/// </summary>
	private bool mIsOver;
	/// <summary>
	/// Set by the first hit that finds the gauge dead, so hits already scheduled after it do
	/// nothing.
	/// </summary>
	private bool mAdventurerIsDead;
	public TextMesh recapTitle;
	public ParticleSystem fxDamages;

	public Transform adventurerTransform;
	public AdventurerGauge adventureGauge;
	public TextMesh questLogLabel;
	public TextMesh weaponName;
	public Transform weaponPosition;
	public SpriteRenderer weaponIconCarac;
	public IncrementalText weaponCaracValue;
	public TextMesh weaponCaracName;
	public TextMesh damage;
	Weapon weapon;
	public Button btNext;
	/// <summary>
	/// Index into both nmisList and nmis for the enemy being fought.
	/// </summary>
	short currentNmiId;
	public Sprite[] allWeaponIconCarac;
	public Sprite[] allNmis;
	public SpriteRenderer[] nmis;
	public AdventurerWin adventurerWin;
	/// <summary>
	/// Enemy types, 1-based, one entry per enemy; stays null when no weapon was sold.
	/// </summary>
	List<short> nmisList;

	Game game;

	/// <summary>
	/// Runs inside Instantiate, before the caller's init, so enemies and the Next button start
	/// hidden.
	/// </summary>
	void Awake() {
		game = Camera.main.GetComponent<Game>();
		foreach(SpriteRenderer sprite in nmis) {
			sprite.renderer.enabled = false;	
		}
		btNext.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// When init is called in the same frame as Instantiate, Start runs after it, so the log is
	/// emptied before the first attack writes to it.
	/// </summary>
	void Start () {
		questLogLabel.text = string.Empty;
	}
	

	public void init(Session pSession)
	{
		recapTitle.text = LanguageManager.Instance.getString("adventure_title") + Blacksmith.Instance.getAdventurerQuestLevel();
		if(pSession.getLastWeaponSell() != null)
		{
			weapon =Weapon.createWeapon(pSession.getLastWeaponSell());
			weapon.transform.parent = transform;
			weapon.transform.localScale = new Vector3(1,1,1);
			weapon.transform.localPosition = weaponPosition.localPosition;
			weaponName.text = weapon.getName();
			iTween.PunchScale(weapon.gameObject, iTween.Hash("x", 4f, "y",4f,"time" ,1.3f,"easeType", "easeOutBack"));
			weaponIconCarac.sprite = allWeaponIconCarac[pSession.getLastWeaponCaracAdventurer()];
			weaponCaracName.text =  Weapon.getWeaponStatName(pSession.getLastWeaponCaracAdventurer());
			damage.gameObject.SetActive(false);

			// One gauge init per finished NPC, each 2 s later, with a fixed minimum of 10.
			foreach( KeyValuePair<short, short> kp  in pSession.getListOfFinishNpc())
			{
				StartCoroutine(waitAndInitGauge(2.0f,10, kp.Value)); 
			}
			 
			nmisList = new List<short>();
			string[] nmisCarac = AdventurerQuestsPatternDataBase.Instance.getAdventurerQuestsDataValue(Blacksmith.Instance.getAdventurerQuestLevel());
			int nmisCaracLength = nmisCarac.Length;
			int nmiComposition=0;


			// Index 0 of the pattern row is skipped; entry i is how many enemies of type i to add.
			// Example: a row {x, 2, 0, 1} gives nmisList {1, 1, 3}.
			for(int i=1; i < nmisCaracLength; i++ )
			{
				nmiComposition = int.Parse(nmisCarac[i]);
				for(int j=0; j < nmiComposition;j++)
				{ 
					nmisList.Add((short)i);
				}
			}

			displayAllNmis();

			currentNmiId = 0;
			iTween.MoveFrom(adventurerTransform.gameObject,iTween.Hash("x", -8,"time" ,0.5f,"delay",1f, "easeType", "linear"));
			game.playSoundDelay(SoundManager.SOUND_ID.LAUNCH_TILE,1.2f);
			// The first attack waits until the slide-in tweens are done.
			Invoke("attackCurrentNmi",3.0f);
		}
		else
		{
			gameOver();
			btNext.gameObject.SetActive(true);
		}
	}


	void attackCurrentNmi(){
		if(!adventureGauge.IsDuringInit())
		{
			attackNmi(currentNmiId);
		}
		else{
			// Polls every second until the gauge has finished its init.
			Invoke("attackCurrentNmi",1.0f);
		}
	}

	void displayAllNmis()
	{
		// Needs nmis to hold at least as many renderers as nmisList has entries.
		int nbNmis = nmisList.Count;
		for(int i=0; i < nbNmis; i++ )
		{
			SpriteRenderer currentNmi = nmis[i];
			currentNmi.renderer.enabled = true;
			currentNmi.sprite = allNmis[nmisList[i] -1];
			// Staggered arrivals: enemy 0 at 1.5 s, enemy 1 at 1.7 s and so on, each with a sound
			// 0.2 s later.
			float time = i * 0.2f + 1.5f;
			iTween.MoveFrom(currentNmi.gameObject,iTween.Hash("x", 10,"time" ,0.5f,"delay",time, "easeType", "linear"));
			game.playSoundDelay(SoundManager.SOUND_ID.LAUNCH_TILE,time + 0.2f);
		}
	}
	
	void attackNmi(short pNmiIndex)
	{
		if(pNmiIndex < nmisList.Count)
		{

			displayText(LanguageManager.Instance.getStringArray("adventurer_quest[]",nmisList[pNmiIndex]));
			
			SpriteRenderer currentNmi = nmis[pNmiIndex]; 
			
			// The damage range comes from the database row for the enemy type minus one, columns 1
			// and 2.
			string[] dataNmi =  AdventurerQuestsDataBase.Instance.getAdventurerQuestsDataValue( nmisList[pNmiIndex] - 1  );
			int damageMin = int.Parse(dataNmi[1]);
			int damageMax = int.Parse(dataNmi[2]);	

			float delayAttack = 0.3f;
			float delayBetweenHits = 0.6f;

			iTween.Stop(adventurerTransform.gameObject);
			iTween.MoveTo(adventurerTransform.gameObject, iTween.Hash("x", currentNmi.transform.position.x - 0.2f, "time", 0.3f, "delay", delayAttack));
			// The int overload of UnityEngine.Random.Range excludes the maximum, so each hit is
			// damageMin to damageMax - 1. With these delays the hits land at 0.9, 1.5 and 2.1 s,
			// and waitAndMove runs at 2.4 s.
			StartCoroutine(waitAndAddDamage(delayBetweenHits + delayAttack,(short)UnityEngine.Random.Range(damageMin,damageMax )));
			StartCoroutine(waitAndAddDamage((delayBetweenHits * 2)+ delayAttack,(short)UnityEngine.Random.Range(damageMin,damageMax )));
			StartCoroutine(waitAndAddDamage((delayBetweenHits * 3)+ delayAttack,(short)UnityEngine.Random.Range(damageMin,damageMax )));
			
			StartCoroutine(waitAndMove( delayBetweenHits * 3.5f + delayAttack));
		}
		else
		{
			// Reached once currentNmiId has passed the last enemy.
			openLastChest();
		}
	}

	void openLastChest()
	{
		CancelInvoke("checkAttacked");
		iTween.Stop(adventurerTransform.gameObject);
		displayText(LanguageManager.Instance.getString("adventurer_quest_completed"));
		iTween.MoveTo(adventurerTransform.gameObject, iTween.Hash("x",10f,"time", 2f));
		// A win raises the quest level and marks the session's adventurer quest as done.
		Blacksmith.Instance.incrementeAdventurerQuestLevel();
		game.session.AdventurerQuestDone = true;
		game.playSound(SoundManager.SOUND_ID.SELL_SUCCESS);
		Invoke("gameWin",0.5f);
		btNext.gameObject.SetActive(true);
	}

	void gameWin()
	{
		adventurerWin.init(true);
	}
	
	IEnumerator waitAndInitGauge(float pDelay, short pMin, short pMax) {
		yield return new WaitForSeconds(pDelay);
		adventureGauge.init(pMin,pMax);
		weaponCaracValue.setText(pMax);
	}

	IEnumerator waitAndMove(float pDelay) {
		yield return new WaitForSeconds(pDelay);
		// The gauge is checked again after the three hits; if the adventurer survived, this enemy
		// is knocked out and the next one attacked.
		if(adventureGauge.isAlive())
		{
			killCurrentNmi();
			currentNmiId ++;
			attackNmi(currentNmiId);
		}
		else
		{
			gameOver();
		}
	}

	void killAdventurer()
	{ 
		iTween.Stop(adventurerTransform.gameObject);
		CancelInvoke("checkAttacked");
		iTween.RotateTo(adventurerTransform.gameObject, iTween.Hash("z", 90.0f, "time", 0.5f, "easeType", "easeOutElastic"));
		// A Rigidbody2D pushed up and to the left throws the adventurer off screen; fixedAngle
		// stops it spinning.
		adventurerTransform.gameObject.AddComponent<Rigidbody2D>();
		Rigidbody2D r = adventurerTransform.gameObject.GetComponent<Rigidbody2D>();
		r.mass = 0.1f;
		r.drag = 0.0f;
		r.fixedAngle = true;
		r.AddForce(new Vector2(Random.Range(-20f,-10f), Random.Range(20f,30f)));
		btNext.gameObject.SetActive(true);
		game.session.AdventurerQuestDone=false;
	}

	void killCurrentNmi()
	{ 
		SpriteRenderer currentNmi = nmis[currentNmiId];
		iTween.Stop(currentNmi.transform.gameObject);
		currentNmi.transform.gameObject.AddComponent<Rigidbody2D>();
		Rigidbody2D r = currentNmi.transform.gameObject.GetComponent<Rigidbody2D>();
		r.mass = 0.1f;
		r.drag = 0.0f;
		r.AddForce(new Vector2(Random.Range(10f,20f), Random.Range(40f,50f)));
		r.AddTorque(Random.Range(-100f,100f));
		game.playSound(SoundManager.SOUND_ID.OVER_EXPECTATION,3.0f );
		// The enemy fades out 2 s after being thrown.
		iTween.FadeTo (currentNmi.gameObject, iTween.Hash ("alpha", 0f, "time", 0.3f, "delay", 2f));
	}

	IEnumerator waitAndAddDamage(float pDelay, short pDamage) {
		yield return new WaitForSeconds(pDelay);
		if(adventureGauge.isAlive())
		{
			adventureGauge.addDamage(pDamage);
			damage.text = "-"+pDamage;

			displayDamage();
			
			string textDamage = LanguageManager.Instance.getString("adventurer_damaged");
			textDamage = textDamage.Replace("@",pDamage.ToString());
			displayText(textDamage);
			game.playSound(SoundManager.SOUND_ID.ADVENTURER_HIT);
		}
		else if(!mAdventurerIsDead)
		{
			mAdventurerIsDead = true;
			CancelInvoke("waitAndAddDamage");
			displayDamage();
			game.playSound(SoundManager.SOUND_ID.SELL_FAIL);
			gameOver();
		}
	}

	void gameOver(){
		if(!mIsOver)
		{
			killAdventurer();
			game.playSound(SoundManager.SOUND_ID.ADVENTURER_HIT);
			// nmisList is null when init found no sold weapon, and then no failure line is shown.
			if( nmisList != null)
			{
				displayText(LanguageManager.Instance.getStringArray("adventurer_quest_failed[]",nmisList[currentNmiId]));
			}
			mIsOver = true;
			Invoke("displayLose",1.0f);
		}
	}

	void displayLose(){
		adventurerWin.init(false);
	}

	void displayText(string pText)
	{
		// The newest text goes on top of the log.
		string textToDisplay = TextUtilsTQ.formatString(pText,160,3)+"\n"+questLogLabel.text;
		questLogLabel.text =  supLogLine(textToDisplay);
	}

	string supLogLine(string pText){
		int nbLines= TextUtilsTQ.countLines(pText);
		// Drops the bottom line and checks again until at most 12 lines remain; a 14-line log
		// loses two.
		if(nbLines > 12){
			int index = pText.LastIndexOf("\n");
			pText = pText.Substring(0,index);
			return supLogLine(pText);
		}
		return pText;
	}

	void displayDamage(){
		damage.gameObject.SetActive(true);
		// Moves the damage label one unit above the adventurer, restarts its fade and rise tweens,
		// and punches the weapon, the adventurer and the current enemy, so weapon must already
		// exist.
		damage.transform.position = adventurerTransform.position;
		damage.transform.setXYPositions(adventurerTransform.position.x, adventurerTransform.position.y + 1.0f);
		iTween.Stop(damage.gameObject);
		iTween.FadeTo(damage.gameObject, iTween.Hash("amount",1.0f,"time", 0.1f));
		iTween.MoveBy(damage.gameObject, iTween.Hash("y", 0.3f, "time" ,1.5f, "delay", 0.05f));
		iTween.FadeTo(damage.gameObject, iTween.Hash("amount",0.0f,"time", 1.5f, "delay",0.3f));
		iTween.PunchScale(damage.gameObject, iTween.Hash("x", 0.2f, "y",0.2f , "time" ,0.5f));
		iTween.PunchScale(weapon.gameObject, iTween.Hash("x", -0.5f, "y",-0.5f , "time" ,0.3f));
		iTween.PunchPosition(adventurerTransform.gameObject, iTween.Hash("x", -0.5f,  "time" ,0.3f));
		iTween.PunchPosition(nmis[currentNmiId].gameObject, iTween.Hash("x", 0.5f,  "time" ,0.3f));
		fxDamages.Play();
	}


	/// <summary>
	/// Hands the session back to Game, which closes this recap.
	/// </summary>
	public void setIsOver()
	{
		game.hideRecapAdventurer(game.session);
	}

}
