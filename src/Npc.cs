using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/* Classe Npc
  Cette classe defini le comportement d'un client classique
  Il est également le père des enfants Adventurer et BossNpc
*/

public class Npc : MonoBehaviour
{
	/* Définie si il s'agit d'un héro classique
	 * Ca définie egalemnt l'affichage de sa quête
	 */
	public bool isHero;
	
	/* Définie si il s'agit d'un boss
	 * Ca définie egalemnt l'affichage de sa quête
	 */
	public bool isBoss;
		 
	/* Définie si il s'agit d'un aventurier
	 * Ca définie egalemnt l'affichage de sa quête2
	 * Ca influence également sa sortie du village
	 */
	public bool isAdventurer;
		

	/* Identifiant du client dans la base de donnée statique*/
	private short id; 
	private string name;
	
	/* Définie si le client est en récupertation de son arrivé
	 * Ca empeche de pouvoir lui montrer sa quête en bloquant le clic sur lui
	 */
	private bool isMoving; 
	
	/* Définie si le client est en ffin de vie
	*/
	private bool hasLeft;
	
	/* Définie si client a recu son item 
	*/
	private bool hasAcceptedWeapon;
	
	/* Définie si la boîte à dialogue est affiché
	*/
	private bool isDisplayingBigBubble;
	
	/* Pour les animations
	*/
	protected Animator animator; 

	/* Quete de l'npc
	 */
	private NpcWantedWeapon npcWantedWeapon; 
	/* Quete affichée dans la bulle au dessus de sa tête
	 */
	private BubbleWeapon bubbleWeapon; 
	/* index de la quete affichée dans la bubble
	 */
	private short bubbleWeaponDisplayedIndex;
	
	/* Indicateur de défficulté pour lui
	*/
	private short difficultyModifier;
	
	/* Référence au script principal
	*/
	private Game game;
	
	/* Définie le taux de satisfaction du joueur de 0 à 10
	 * en fonction de l'état de la conversation
	 * cet indicateur donnera la reccompense d'or à la fin de la conversation.
	 */
	private short satisfaction;
	
	/* La position de ce client dans la file d'attente
	*/ 
	private Vector3 positionInBoard;
	
	/* Pour le style des clients dans le plateau
	*/ 
	private Vector3 scaleInBoard;

	/* La coordonnée X de destination.
	 * Lorsque le client n'est pas en train de bouger, 
	 * c'est sa position sur la board en X
	 */
	private float targetXPosition;
	private short nbTurn = -1; //nb turn attente
	private short adventurerStat = -1;
	
	
	void Awake()	{
		animator = GetComponent<Animator>();	
		game = Camera.main.GetComponent<Game>();
		targetXPosition = transform.position.x;
	}
	void Start () {	}
		
	public short getId()
	{	return id;}
	
	/* Initialise le npc
	 * Ca inclu le text de sa quête
	 */
	public void init (short pId, short pDifficulty, NpcWantedWeapon wantedWeapon, short pWeaponAdventurerStat)
	{
		id = pId;
		difficultyModifier = pDifficulty;
		name = LanguageManager.Instance.getStringArray("heros_names[]", id);
		satisfaction = (short)Blacksmith.Instance.getNbNpcSatisfied(id); 
		// In the tutorial, NPC 19 cannot be clicked and gets no bubble or turn count.
		if(!game.session.hasDoneTuto() && id == Constants.TUTO_HERO_ID){
			GetComponent<BoxCollider2D>().enabled = false;
		}else
		if (isHero && !game.isDuringRecap())
		{
			if (isBoss && id == Constants.BOSS_HOBBIT) {
				
				bubbleWeapon = Instantiate(game.bubbleWeaponPrefab) as BubbleWeapon;
				bubbleWeapon.init(game.board.sausagePrefab.GetComponent<Sausage>().cookedSprite);
				bubbleWeapon.transform.parent = transform;		
				bubbleWeapon.transform.localPosition = new Vector3(0.0f, 0.2f, 0);
				bubbleWeapon.turnValue.text ="-1";
				// The sausage count is filled only when the bubble holds none, so a positive
				// quantity already there is kept.
				if (bubbleWeapon.getQte()<=0) {
					bubbleWeapon.setQte(game.session.getNbSaussagesForHobbit());
				}
				bubbleWeapon.setDisplay(true);
				
			} else {
				if (wantedWeapon != null)
				{
					NpcWantedWeapon newWantedWeapon = wantedWeapon;
					npcWantedWeapon = newWantedWeapon;
					bubbleWeapon = Instantiate(game.bubbleWeaponPrefab) as BubbleWeapon;
					bubbleWeapon.init(newWantedWeapon);
					bubbleWeapon.transform.parent = transform;		
					bubbleWeapon.transform.localPosition = new Vector3(0.0f, 0.2f, 0);
					if (!isBoss)
					{
					
						nbTurn = Blacksmith.Instance.getNumberOfWaitingHeroTurn(wantedWeapon.nature);
						
						if (Blacksmith.Instance.isBoosterWaitingUp()) {
							// Booster adds half the base wait, truncated: 7 turns become 7 + 3 =
							// 10. addTurn also plays the "good" animation.
							addTurn((short)(Constants.BOOSTER_WAITING_TURN*nbTurn));
						}
								
						bubbleWeapon.updateTurn(nbTurn);
					} else {
						bubbleWeapon.turnValue.text ="-1";
					}
					bubbleWeapon.setDisplay(true);
				}
			} 
			
		} else if (isAdventurer && !game.isDuringRecap())
		{
			GetComponent<Adventurer>().setWantedWeaponStat(pWeaponAdventurerStat);
			bubbleWeapon = Instantiate(game.bubbleWeaponPrefab) as BubbleWeapon;
			bubbleWeapon.init(GetComponent<Adventurer>().getCaracSprite(pWeaponAdventurerStat));
			bubbleWeapon.transform.parent = transform;		
			bubbleWeapon.transform.localPosition = new Vector3(0.0f, 0.2f, 0);
			bubbleWeapon.qteValue.text = "1";
			bubbleWeapon.turnValue.text ="-1";
			bubbleWeapon.setDisplay(true);
			adventurerStat = pWeaponAdventurerStat;
		}
		// Every NPC is left inactive after init, whatever branch ran. Callers must activate it
		// before it can move or animate.
		gameObject.SetActive(false);
	}
	
	/* Initialise le npc
	 * Ca inclu le text de sa quête
	 */
	public void init (short pId, short pDifficulty)
	{
		id = pId;
		difficultyModifier = pDifficulty;
		
		if( id == Constants.ADVENTURER_ID){
			// NPC 23 is an adventurer asking for a random stat from 0 to 2. Ids 0 and 1 get no
			// weapon request.
			init(pId, pDifficulty, null, (short)Random.Range(0,3));
		}else if (id>1){
			
			init (pId, pDifficulty, createWatendWeapon(), 0);
		}else{
			
			init(pId, pDifficulty, null, 0);
		}
	}
	
	/* Décrement le nombre de tours d'attente du client
	 */
	public bool decrementTurn()
	{
		return decrementTurn(1);
	}
	
	public bool decrementTurn(short pNbTurn)
	{
		if (isHero)
		{
			nbTurn -= pNbTurn;
			if (bubbleWeapon != null)
				bubbleWeapon.updateTurn(nbTurn);
			// Only non-boss heroes leave when their turns run out. A boss keeps counting down past
			// zero.
			if (nbTurn <= 0 && !isBoss)
			{
				playAnim("bad");
				hideBubbleWeapon();
				hasLeft = true;
				return true;	
			}
			// Dragon (id 20) fires when nbTurn % 20 is 2 or -2. Bosses never leave on turn count,
			// so nbTurn can go negative, and Abs keeps the trigger working there.
			if(id==Constants.BOSS_DRAGON && Mathf.Abs(nbTurn%20) == 2){
				// le dragon crache du feu
				playAnim("attack");
				short column = (short)Random.Range(0, game.board.getColumnNumber());
				GetComponent<BossDragon>().spitsFire(game.board.getSlot(column).transform.position.x+0.5f);
				StartCoroutine(waitAndBurnAllSlotsWithSomething(column));	
				game.playSound(SoundManager.SOUND_ID.DRAGON_FIRE);
			}
			
		}
		
		return false;	
	}
	
	private IEnumerator waitAndBurnAllSlotsWithSomething(short pColumn){
		yield return new WaitForSeconds(0.5f);
		game.board.burnOneColumn(pColumn);
	}

	public short getNbTurn()
	{
		return nbTurn;
	}
	
	public void addTurn(short pTurnToAdd)
	{
		nbTurn += pTurnToAdd;
		playAnim("good");
	}
	
	public void setNbTurn(short pTurn)
	{	
		if (bubbleWeapon != null)
		{
			nbTurn = pTurn;
			bubbleWeapon.updateTurn(nbTurn);		
		}
	}

	public bool hasLeftFromSession()
	{
		return hasLeft;
	}

	public void hideBubbleWeapon()
	{
		if (bubbleWeapon != null)
		{
			TransformUtils.setDisplay(bubbleWeapon.transform, false);		
		}
	}

	public void displayBubbleWeapon(bool pDisplay)
	{
		if (bubbleWeapon != null)
		{
			bubbleWeapon.setDisplay(pDisplay);		
		}
	}
	
	private NpcWantedWeapon createWatendWeapon()
	{	
		
		string[] heroCarac;
		HerosDataBase.Instance.herosCarac.TryGetValue(id.ToString(), out heroCarac);
		
		List<int> weapons = new List<int>();
		
		for (int i=8; i<12; i++){
			
			// Columns 8 to 11 of the hero data list the accepted weapon names. Blank entries are
			// skipped. If none remain, the weapon id stays 0.
			if (heroCarac[i] != null && heroCarac[i] != string.Empty && heroCarac[i] != " "){
				weapons.Add(Constants.GET_WEAPON_ID_FROM_NAME(heroCarac[i]));
			}
		}
		short weaponDemande = 0;
		
		if (weapons.Count > 0)
			weaponDemande = (short)weapons[Random.Range(0,weapons.Count)];
		
		int sessionId = Camera.main.GetComponent<Game>().session.getId();
		
		short natureDemand = (short)Constants.GET_NATURE_ID_FROM_NAME(heroCarac[3]);

		// From session 50 on, a non-boss asks one nature level higher, capped so it never rises
		// above 5.
		if (sessionId >= 50 && natureDemand < 5
			
			&& !isBoss)
		{
			natureDemand++;
		}
		
		// Limite la qualité de l'arme demandée selon l'avancement dans le village.
		int natureMax = Mathf.Min(natureDemand, sessionId);

		// Int Random.Range excludes the upper bound. With natureDemand 4 and session 60 the result
		// is 1 to 4. On session 2 it is at most 2.
		short naturePreference = (short)UnityEngine.Random.Range(1, natureMax+1);
		
		// Déboquage de la magie selon l'avancement.			
		int magicMax = int.Parse(heroCarac[4]);
		int gemMax = int.Parse(heroCarac[5]);
		
		if (!isBoss && sessionId > 50){
			// Session 60 gives nbLevel (60-50)/5+1 = 3, so magic rises by 6 and gem by 3. A zero
			// maximum stays zero. At exactly session 50 nature is raised but these are not.
			int nbLevel = (sessionId - 50)/5 + 1;
			if (magicMax>0)
				magicMax += nbLevel*2;
			if (gemMax>0)
				gemMax += nbLevel;
		}
		// Bounds are exclusive and also capped by sessionId, so session 1 always yields 0 magic
		// and 0 gem.
		short magicPreference = (short)UnityEngine.Random.Range(0, Mathf.Min(magicMax + 1, sessionId));
		short gemPreference = (short)UnityEngine.Random.Range(0, Mathf.Min(gemMax + 1, sessionId));

		if (isBoss)
			naturePreference = natureDemand;
		
		return new NpcWantedWeapon(weaponDemande, naturePreference, magicPreference, gemPreference);
	}
	
	private void OnMouseUpAsButton()
	{
		if (!hasAcceptedWeapon) {
			Game game = Camera.main.GetComponent<Game>();
			
			if(game.session.hasDoneTuto() || id != Constants.TUTO_HERO_ID){
				if (game.isDiplayingMyWeaponPopup(this)) {				
					game.hideBubbleWeaponPopup(this);
				}else if(!game.isDiplayingPopup()){
					game.displayBubbleWeaponPopup(this, npcWantedWeapon);
				}
			}
		}
	}
	
	public bool moveTo (float pXPosition, bool pMustDestroy)
	{
		return moveTo(pXPosition, 0, pMustDestroy);
	}
	
	public bool moveTo (float pXPosition, float pDelay, bool pMustDestroy)
	{
		// Clears the flag set by moveGodTo or leaveGod, so a later god move is no longer blocked.
		isMoving = false;
		// Nothing happens and false is returned when already at the target x. In that case no
		// position update or destroy is scheduled.
		if(pXPosition != transform.position.x){
			iTween.MoveTo( gameObject, iTween.Hash("x", pXPosition, "time", 1.0f, "delay", pDelay));
			
			if(gameObject.activeSelf){
				// The coroutine only starts on an active object. When inactive, the tween still
				// runs but the NPC is neither destroyed nor repositioned.
				StartCoroutine (waitAndUpdatePosition(pDelay+0.1f, pMustDestroy));	
			}
			return true;
		}
		return false;
	}
	
	private IEnumerator waitAndUpdatePosition(float pDelay, bool pMustDestroy){
		yield return new WaitForSeconds(pDelay);
		
		if(pMustDestroy){
			game.session.destroyDisplayedNpc(this);
		}
		game.session.updateNpcsPosition();

	}

	void Update () {	}
	
	public bool moveGodTo(float pXPosition, float pDelay){
		
		// isMoving blocks overlapping god tweens. The fade's onComplete calls stopMoving to
		// release it.
		if( !isMoving )
		if (Mathf.Abs(pXPosition-transform.position.x) > 0.01f)
		{
			isMoving = true;
			iTween.MoveTo ( gameObject, iTween.Hash("x", pXPosition, "time", 0.01f, "delay", pDelay));
			iTween.FadeFrom ( gameObject, iTween.Hash("a", 0, "time", 2.0f, "delay", pDelay, "onComplete", "stopMoving"));
			return true;
		}
		return false;
	}
	
	public bool leaveGod(float pXPosition, float pDelay){
	
		if( !isMoving )
		if (Mathf.Abs(pXPosition-transform.position.x) > 0.01f)
		{
			isMoving = true;
			iTween.FadeTo ( gameObject, iTween.Hash("a", 0.0f, "time", 1.5f, "delay", pDelay, "onComplete", "stopMoving"));
			// Destruction is scheduled at pDelay, before the 1.5 s fade finishes.
			StartCoroutine (waitAndUpdatePosition(pDelay, true));
			return true;
		}
		return false;
	}
	
	public void leave (){
		leave(true);
	}
	
	public void leave (bool pIsHappy)
	{
		if (bubbleWeapon != null) {
			TransformUtils.setDisplay(bubbleWeapon.transform, false);
		}
		Debug.Log("leave "+pIsHappy);
		Session session = game.session;
		session.leaveNpc (this, pIsHappy);
		
		if (!session.hasDoneTuto ()) {
			// Leaving an NPC advances the tutorial in states 10, 11 and 15. States 13 and 14 jump
			// straight to 16.
			if(session.getCurrentTutoState()==10 || session.getCurrentTutoState()==11 || session.getCurrentTutoState()==15){
				session.updateAndCheckTuto();		
			}else if(session.getCurrentTutoState()==13 || session.getCurrentTutoState()==14){
				session.setCurrentTutoState(16);
				session.checkAndDisplayTuto();		
			}
		}
		
		if (!pIsHappy) {
			addSatisfaction(Constants.SATISFACTION_BAD);
			game.playSound(SoundManager.SOUND_ID.NPC_LEAVE_BAD);
			displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_leave_bad"));
		}else  if (isBoss) {
			addSatisfaction(1);
		}
	}
	
	public short getDifficultyModifier()
	{
		return difficultyModifier;
	}
	
	public void setDifficultyModifier(short pDiff){
		difficultyModifier = pDiff;
	}

	public void stopMoving()
	{
		isMoving = false;
		game.bubbleManager.displayAllLittleBubbles (true);
		game.session.updateNpcsPosition();
	}
	
	private void validWeapon(NpcWantedWeapon pWeapon)
	{
		npcWantedWeapon = null;
		playAnim("good");
		leave();		
	}

	/*  Colore les sprites du GameObject avec la couleur mise en paramètre
	 * les sprites des objets enfants sont colorés les premiers
	 * les sprites du GameObject sont colorés ensuite au cas où il aurait des enfants
	 */
	public void colorAllSprites(Color pColor)
	{
		if (GetComponent<SpriteRenderer>() != null)
		{
			GetComponent<SpriteRenderer>().color = pColor;	
		}
		foreach (Transform child in transform)
		{
			// Bubble sprites keep their colour.
			if (child.GetComponent<SpriteRenderer>() != null && child.GetComponent<BubbleWeapon>() == null)
			{
				child.GetComponent<SpriteRenderer>().color = pColor;
			}
		}
	}
	
	// Indique la récompense en fonction de l'arme qu'il a reçu. 
	public int getGoldReward()
	{
		// Integer maths truncates at each step. For nature 2, magic 3 and gem 1 the difficulty is
		// 24, then 24*10/100 = 2, and with satisfaction 4 that gives 2*20 = 40 gold. Any
		// difficulty under 10 gives 0.
		return getCommandDifficulty()*10/100*getGoldRewardfromSatisfaction(satisfaction);
	}

	public int getGoldRewardfromSatisfaction(int pSatisfaction)
	{
		short GOLD_PER_SATISFACTION = 5;
		return GOLD_PER_SATISFACTION*pSatisfaction;
	}
	
	public int getCommandDifficulty ()
	{
		short NATURE_GOLD_MODIFIER = 10;
		short MAGIC_GOLD_MODIFIER = 1;
		short GEM_GOLD_MODIFIER = 1;
		return (getFirstNpcWantedWeapon().nature*NATURE_GOLD_MODIFIER+getFirstNpcWantedWeapon().magic*MAGIC_GOLD_MODIFIER+getFirstNpcWantedWeapon().gem*GEM_GOLD_MODIFIER);
	}
	
	// Ajout ou retire satisfaction du npc entre 0 et 10
	public void addSatisfaction(short pSatisfaction){
		satisfaction += pSatisfaction;
		
		if (satisfaction < 0)
			satisfaction = 0;
		if (satisfaction > Constants.SATISFACTION_MAX)
			satisfaction = Constants.SATISFACTION_MAX;
		
		// Blacksmith receives the raw delta even when the local value was clamped at 0 or 10.
		Blacksmith.Instance.addSatisfaction(id, pSatisfaction);
	}

	//Un npc accepte une arme à la fin de son tour
	private void sellWeapon (Weapon pWeapon)
	{
		hasAcceptedWeapon = true;
		Blacksmith.Instance.nbHeroHappy++;
		float addTimeAppear = 0f;
		int gold = 10;
		int score = 0;
		game.playSound(SoundManager.SOUND_ID.SELL_SUCCESS);
		if(isAdventurer){
			GetComponent<Adventurer>().setWeaponStatValue(pWeapon);
			game.session.setLastWeaponSell(pWeapon.getJSONNode());
			game.session.setLastWeaponCaracAdventurer(GetComponent<Adventurer>().getWantedWeaponStat());
		}
		gold = pWeapon.getPrice();
		if (pWeapon.isDiscount()) {
			// Discount halves the price with truncation: 35 becomes 17. Score is ten times that,
			// 170, then 255 after session 50. Gold gets the blacksmith modifier only after the
			// score is taken.
			gold = gold / 2;
		}
		score =  gold*10;
		if(game.session.getId()>50){
			score = (int)(score*1.5f);
		}
		
		if (pWeapon.isLegendary() && !isAdventurer) {
			game.displaySatisfactionMessage(LanguageManager.Instance.getString("legendary_weapon_message"), 1 , addTimeAppear);
			addTimeAppear+=1;

			addSatisfaction(1);
			game.playSound(SoundManager.SOUND_ID.LEGENDARY_MESSAGE);
		}
			
		if (isHero)
		{
			// Bonus +1 si l'arme est livrée rapidement
			if ( nbTurn >= Blacksmith.Instance.getNumberOfWaitingHeroTurn(getFirstNpcWantedWeapon().nature) -10 && !isAdventurer)
			{
				game.displaySatisfactionMessage(LanguageManager.Instance.getString("fast_weapon_message"), 1 , addTimeAppear);
				addTimeAppear+=1;

				addSatisfaction(1);
				game.playSound(SoundManager.SOUND_ID.SUPER_FAST);
			}
			
			// Bonus si on on son demandée
			short exceedPreference  = pWeapon.getNpcWantedWeapon().exceedPreference(getFirstNpcWantedWeapon());
			if (exceedPreference > 0) {
				game.displaySatisfactionMessage(LanguageManager.Instance.getString("over_excepectation_message"), exceedPreference, addTimeAppear);
				addTimeAppear+=1;

				addSatisfaction(exceedPreference);
				game.playSound(SoundManager.SOUND_ID.OVER_EXPECTATION);
				displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_thanks_great"));
			}else{
				displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_thanks"));
			}
		}else{
				displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_thanks"));
		}

		game.addToScore(score, new Vector3(transform.position.x-1.0f, transform.position.y, transform.position.z));
		
		gold = Blacksmith.Instance.getGoldWithModificator(gold);
		game.addGold(gold, transform.position);
		
		Blacksmith.Instance.sellWeapon(pWeapon, gold, this);
	}

	public string getName()
	{
		return name;
	}

	public bool acceptWeapon (Weapon pWeapon)
	{
		// A non-hero that is not moving accepts any weapon, with no check against a request.
		if ( !isHero && !isMoving  )
		{
			Debug.Log("acceptWeapon ");
			playAnim("good");
			sellWeapon(pWeapon);
			leave();
			return true;
		}
		else if (npcWantedWeapon != null)
		{
			// && binds tighter than ||. A weapon is accepted on an exact match, or when it has the
			// same type id and is either legendary or discounted. The discount case does not apply
			// to a boss.
			if (pWeapon.getNpcWantedWeapon().compare(npcWantedWeapon)
				|| ((pWeapon.isDiscount() && !isBoss) || pWeapon.isLegendary())
				&& pWeapon.getNpcWantedWeapon().id == npcWantedWeapon.id) {
				sellWeapon(pWeapon);
				validWeapon(npcWantedWeapon);
				return true;
			}else{
				playAnim("bad");
				game.playSound(SoundManager.SOUND_ID.SELL_FAIL);
				// Only the first failing criterion is reported, in the order type, quality, magic,
				// gem.
				if (pWeapon.getNpcWantedWeapon().id != npcWantedWeapon.id) {
					displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_bad_type"));
				} else if (!pWeapon.getNpcWantedWeapon().getNatureValid(npcWantedWeapon)) {
					displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_bad_quality"));
				} else if (!pWeapon.getNpcWantedWeapon().getMagicValid(npcWantedWeapon)) {
					displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_bad_magic"));
				} else {
					displayDynamicTextBubbleMessage(LanguageManager.Instance.getString("message_bad_gem"));
				}	
			}
		}
	
		return false;
	}

	public void displayDynamicTextBubbleMessage (string pMessage)
	{
		if(Blacksmith.Instance.HasDoneTuto){
			if (isBoss || isAdventurer) {
				game.bubbleManager.displayBubbleText(pMessage, 0, 1);
			} else {
				game.bubbleManager.displayBubbleText(pMessage, 0, this);
			}
		}
	}



	public NpcWantedWeapon getFirstNpcWantedWeapon()
	{
		return npcWantedWeapon;
	}


	/* Méthode simplifiée pour l'affichage d'une animation spécifique
	*/
	public void playAnim(string pAnim){
		if(animator!=null){
			animator.SetBool(pAnim, true);
			
			// The reset coroutine needs an active object. When inactive, the bool stays true.
			if(gameObject.activeSelf){
				StartCoroutine (waitAndSetBoolToAnim (pAnim, false, 0.5f));	
			}
		}
	}
	
	public void playAnim (string pAnim, float pDelay)
	{
		if(animator!=null){
			// Both coroutines start now. The flag is set after pDelay and cleared 0.5 s later.
			StartCoroutine (waitAndSetBoolToAnim (pAnim, true, pDelay));
			StartCoroutine (waitAndSetBoolToAnim (pAnim, false, pDelay+0.5f));
			
		}
	}
	
	/*  Decal la layer de sprite renderer à la nouvelle profondeur
	 * sauf sprite du village
	 */
	public void decalSortingLayer(string pName, int pOrder)
	{
		foreach (Transform child in transform)
		{
			SpriteRenderer childSpriteRenderer = child.GetComponent<SpriteRenderer>();
			if (childSpriteRenderer != null)
			{
				// Only Npc* and UI layers move. sortingOrder is added to, so repeated calls
				// accumulate.
				if (childSpriteRenderer.sortingLayerName.Contains("Npc") || childSpriteRenderer.sortingLayerName == "UI")
				{
					child.GetComponent<SpriteRenderer>().sortingLayerName=  pName;
					child.GetComponent<SpriteRenderer>().sortingOrder += ( pOrder);
				}
			}
		}
	}

	private IEnumerator waitAndSetBoolToAnim (String pAnim, bool pValue, float pDelay)
	{		
		yield return new WaitForSeconds(pDelay);
		animator.SetBool(pAnim, pValue);	
	}
	
	public short getAdventurerStat(){
		return adventurerStat;
	}
	
	public BubbleWeapon getBubbleWeapon(){
		return bubbleWeapon;
	}
	
	public Vector3 ScaleInBoard {
		get {
			return scaleInBoard;
		}
		set {
			scaleInBoard = value;
		}
	}
	
	public Vector3 PositionInBoard {
		get {
			return positionInBoard;
		}
		set {
			positionInBoard = value;
		}
	}
	
	public void decalLayer(int pIndex){
		foreach (Transform child in transform)
		{
			SpriteRenderer childSpriteRenderer = child.GetComponent<SpriteRenderer>();
			if (childSpriteRenderer != null && childSpriteRenderer.sortingLayerName.Contains("Npc"))
			{
				// Index 0 maps to the plain "Npc" layer, others to "Npc1", "Npc2" and so on.
				if (pIndex == 0) {
				
					child.GetComponent<SpriteRenderer>().sortingLayerName=  "Npc";
				
				} else {
					child.GetComponent<SpriteRenderer>().sortingLayerName=  "Npc"+pIndex;
				}
			}
		}
	}
}
