/*
 * Runs a 6-column by 5-line grid of thirty slots stored row by row, restores and saves their
 * contents and states as JSON through PlayerInfo, and applies board-wide turn effects such as
 * burn, freeze, magic and weather. Placing a mineral or mold starts the fusion chain:
 * checkMineralFusion merges same-nature minerals and re-checks itself through waitForNextFusion,
 * while checkMoltFusion fills a mold from nearby minerals and then hands over to weaponFusion,
 * which assembles weapons from three molds. The duringFusion and duringCreateWeapon flags cover
 * these steps, and the game-over check waits on duringFusion. Neighbour lookups go through
 * getSlotAbove, getSlotBelow, getSlotLeft and getSlotRight on the index line * 6 + column.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour whose public fields are prefab and scene references that Unity serializes and
/// shows in the Inspector; the private fields hold the grid and the fusion state.
/// </summary>
public class Board : MonoBehaviour {

    private const short numberOfLine = 5;
    private const short numberOfColumn = 6;
    /// <summary>
    /// 5 lines times 6 columns gives 30 slots, so valid indices run from 0 to 29.
    /// </summary>
    private const short numberOfSlots= numberOfColumn * numberOfLine;

	public Slot SlotPrefab;
	public Gem gemPrefab;
	public Transform sparksPrefab;
	public Sword swordPrefab;
	public Armor armorPrefab;
	public Axe axePrefab;
	public Claw clawPrefab;
	public Mace macePrefab;
	public Shield shieldPrefab;
	public ShieldBlade shieldBladePrefab;
	public Shovel shovelPrefab;
	public Spear spearPrefab;
	public Stick stickPrefab;
	public SpriteRenderer slotBurn;
	public buttonInventory btInventory;
	public buttonBetInfo btBetInfo;
	public MineralGun mineralGun;
	public SlotMolds slotMolds;
	public ParticleSystem magicParticleSystem;
	public Sausage sausagePrefab;
	public WaterDrop waterDrop;
	public ParticleSystem[] legendaryWeaponsParticle;
	public ParticleSystem createWeaponParticle;
	public ParticleSystem[] magicWeaponParticles;
	public ParticleSystem useObjectParticles;
	public ParticleSystem useSpellParticles;
	public ParticleSystem usePotionParticles;
	public CloudGFX cloudGfxPrefab;
	public ParticleSystem slotBurnDisapearPrefab;
	public ParticleSystem slotFrostDisapearPrefab;
	public ParticleSystem feedBackFusionPrefab;
	public ParticleSystem feedBackHit;
	public ParticleSystem slotNotAvailablePrefab;
	public ParticleSystem[] createMoltParticle;
	public Color[] colorByMineralNature;
	public SpriteRenderer cursor;
	public Sprite[] bgLevel;
	public HoldMessage holdMessage;

	/// <summary>
	/// Row-major grid filled in Awake: index = line * numberOfColumn + column, so every neighbour
	/// helper below depends on this layout.
	/// </summary>
	private Slot[] slots;	
	/// <summary>
	/// True while a mineral, mold or empty-mold fusion is being resolved; updateTurnAllSlots and
	/// checkGameOver skip the game-over test while it is set.
	/// </summary>
	private bool duringFusion;
	/// <summary>
	/// Set when weaponFusion produces at least one weapon and cleared by waitAndDisplayCombo once
	/// the last weapon's delay has passed; exposed through isDuringCreateWeapon.
	/// </summary>
	private bool duringCreateWeapon;
	private Game game;
	private bool duringDrag;
	/// <summary>
	/// Pool of reusable fusion particle systems, picked by consecutive-fusion count in
	/// checkMineralFusion.
	/// </summary>
	private ParticleSystem[] feedbackFusion;



    //intialisation des différents game objects et des slots
	void Awake () {
		// The slot array is built in Awake so that it exists before Start loads the save into it.
		slots = new Slot[numberOfSlots];
		slotsInit ();

		//feedback prefabs init
		feedbackFusion = new ParticleSystem[4];
		// Four systems are made, and checkMineralFusion reads feedbackFusion[combo - 1], so combos
		// 1 to 4 each get their own instance.
		for (int i = 0; i < 4; i ++)
		{
			feedbackFusion[i] = Instantiate(feedBackFusionPrefab) as ParticleSystem;
		}
	}
	
    //initialisation du board : get scripts utiles + mise à jour du fond + chargement du board sauvegardé
	void Start () {
		// The Game component is looked up on the main camera; the methods below use it for sound,
		// score, the session and the inventory.
		game = Camera.main.GetComponent<Game>();

		// The HAND_PLATE skill level chooses the board background; at level 0 the sprite is left
		// as it is.
		if(Blacksmith.Instance.getSkillLevel((short)Constants.WORK_ID.HAND_PLATE) > 0)
		{
			updateBoardBG(Blacksmith.Instance.getSkillLevel((short)Constants.WORK_ID.HAND_PLATE));
		}

		// A saved board is restored only once the tutorial is done, so during the tutorial the
		// board starts empty.
		if(game.session.hasDoneTuto())
			fillElementWithSave();
		holdMessage.gameObject.SetActive(false);
		// Clears any slot still selected in Game so that no earlier selection carries into a new
		// board.
		game.setCurrentSlot(null);
	}


	void OnMouseUp(){
	}

	/// <summary>
	/// bgLevel is indexed from 0 while skill levels start at 1: level 1 shows bgLevel[0], level 3
	/// shows bgLevel[2]. Callers must pass at least 1, which Start checks before calling.
	/// </summary>
	public void updateBoardBG(short pSkillLevel){
		GetComponent<SpriteRenderer>().sprite = bgLevel[pSkillLevel - 1];
	}

	private void slotsInit()
	{
		Slot clone;
		short i;

		// Lines run top to bottom and columns left to right, which matches the row-major index
		// computed below.
		for (short line = 0; line < numberOfLine; ++line)
		{
			for (short column = 0; column < numberOfColumn; ++column)
			{
				clone = Instantiate(SlotPrefab) as Slot;
						
				clone.transform.localPosition = new Vector3(-2.625f + 1.05f * column, 2 - 1.05f * line, 0);
				clone.transform.parent = transform;
				i = (short)(line * numberOfColumn + column);
				// The slot keeps this index, and the neighbour helpers and getAllAdjacentSlots
				// read it back through getIndex.
				clone.init(i);
				slots[i] = clone;

			}
		}
	}

    //Chargement du board à partir des données de sauvegarde si il y en a
	public void fillElementWithSave(){
		// A null or empty save string leaves the board as Awake built it.
		if(PlayerInfo.Instance.getBoard() != null && PlayerInfo.Instance.getBoard() != string.Empty)
		{
			// The save holds board.elements[i] (one node per slot, with a type), the parallel
			// arrays board.slotsBurn, board.slotsMagic and board.freeze, and an optional
			// board.inventoryBt, all written by saveBoard.
			SimpleJSON.JSONNode boardJson = SimpleJSON.JSON.Parse(PlayerInfo.Instance.getBoard());

			for(int i=0 ; i < numberOfSlots ; i++)
			{
				// Only the ELEMENT and WEAPON types create an object; saveBoard writes type 0 for
				// an empty slot, so that slot gets no content but its states are still restored
				// below.
				if(boardJson["board"]["elements"][i]["type"].AsInt == (int)Constants.OBJECT_TYPE.ELEMENT)
				{
					Element elementNew = Element.createElement(boardJson["board"]["elements"][i]);
					slots[i].addElementDirect(elementNew.transform);
					if(elementNew.GetComponent<Sausage>() != null)
					{
						// A restored sausage is put straight into its cooked state, using the
						// direct variant rather than the animated one.
						elementNew.GetComponent<Sausage>().cookDirect();
					}
				}
				else
				if(boardJson["board"]["elements"][i]["type"].AsInt == (int)Constants.OBJECT_TYPE.WEAPON)
				{
					Weapon weaponNew = Weapon.createWeapon(boardJson["board"]["elements"][i]);
					slots[i].addElementDirect(weaponNew.transform);
					// Weapons on the board are drawn at half scale; createWeapon and
					// Weapon.createWeapon do not set this scale here, so the loader applies it.
					weaponNew.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				}
					
				// Burn, magic and freeze are restored for all 30 slots, including empty ones.
				slots[i].setBurn((short)boardJson["board"]["slotsBurn"][i].AsInt,false);
				slots[i].setMagic(boardJson["board"]["slotsMagic"][i].AsBool);
				slots[i].setFreeze(boardJson["board"]["freeze"][i].AsBool);
			}

			// The item held by the inventory button is rebuilt the same way and moved onto the
			// button's position.
			if(boardJson["board"]["inventoryBt"]["type"].AsInt == (int)Constants.OBJECT_TYPE.ELEMENT)
			{
				Element elementNew = Element.createElement(boardJson["board"]["inventoryBt"]);
				btInventory.setItem(elementNew.transform);
				elementNew.transform.position = btInventory.transform.position;
			}
			else
			if(boardJson["board"]["inventoryBt"]["type"].AsInt == (int)Constants.OBJECT_TYPE.WEAPON)
			{
				Weapon weaponNew = Weapon.createWeapon(boardJson["board"]["inventoryBt"]);
				btInventory.setItem(weaponNew.transform);
				weaponNew.transform.position = btInventory.transform.position;
				weaponNew.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

			}

		}
	}

    //sauvegarde du board : on sauve les slots ainsi que l'inventaire
	public void saveBoard(){
		
		Slot slotTemp;
		// Parsing "{}" gives an empty root; SimpleJSON creates the nested "board" objects and the
		// indexed arrays when values are assigned through the indexers.
		SimpleJSON.JSONNode boardJson = SimpleJSON.JSON.Parse("{}"); //init root node
		Weapon weaponTemp;
		Element elementTemp;
		
		for(int i=0; i < numberOfSlots ; i++)
		{

			slotTemp = slots[i];
			// The three state arrays are written for every slot so that their indices stay aligned
			// with elements[i] on load.
			boardJson["board"]["slotsBurn"][i].AsInt = slots[i].getBurnTurn();
			boardJson["board"]["slotsMagic"][i].AsBool = slots[i].isMagic();
			boardJson["board"]["freeze"][i].AsBool = slots[i].isFrozen();
			// The weapon is checked first, so a slot holding a weapon is saved as a weapon node
			// and not as a generic element.
			if(slotTemp.getWeapon() != null)
			{
				weaponTemp = slotTemp.getWeapon();
				boardJson["board"]["elements"][i] = weaponTemp.getJSONNode();
			}
			else if(slotTemp.getElement() != null && slotTemp.getElement().GetComponent<Element>() != null)
			{
				elementTemp = slotTemp.getElement().GetComponent<Element>();
				boardJson["board"]["elements"][i] = elementTemp.getJSONNode();
			}
			else
			{
				// Type 0 marks an empty slot; fillElementWithSave creates nothing for it.
				boardJson["board"]["elements"][i]["type"].AsInt = 0;
			}
		}
		
		// When the inventory button holds nothing, no inventoryBt node is written.
		if(btInventory.getItem() != null)
		{
			if(btInventory.getItem().GetComponent<Weapon>() != null)
				boardJson["board"]["inventoryBt"] = btInventory.getItem().GetComponent<Weapon>().getJSONNode();
			else if(btInventory.getItem().GetComponent<Element>() != null)
				boardJson["board"]["inventoryBt"] = btInventory.getItem().GetComponent<Element>().getJSONNode();
			else
				boardJson["board"]["inventoryBt"]["type"].AsInt =0;
		}

		// The whole board is stored as one JSON string in PlayerInfo, the same string
		// fillElementWithSave parses.
		PlayerInfo.Instance.setBoard(boardJson.ToString());		
	}

	//retourne le slot correspondant à l index pIndex
	public Slot getSlot(short pIndex){
		// No bounds check: pIndex must be between 0 and 29.
		return slots[pIndex];
	}

	//retourne le slot correspondant à la ligne et la colonne spécifiées
	public Slot getSlot(short pLine, short pColumn)
	{
		return slots[pLine * numberOfColumn + pColumn];
	}

	//retourne le nombre de slot sur le plateau
	public int getNumberOfSlots(){
		return numberOfSlots;
	}

    // choisi un slot au hasard sur le board et le frozen
	public void freezeRandomSlot(){

		// Only slots not yet frozen are candidates, so an already frozen slot is never chosen
		// again.
		List<Slot> listSlot = new List<Slot>();
		
		for(int i =0 ; i < numberOfSlots ; i++){
			if(slots[i].isFrozen() == false)
				listSlot.Add(slots[i]);
		}
		// Shuffling and then taking the first entry picks one candidate at random.
		ListExtension.Shuffle(listSlot);
		listSlot[0].setFreeze(true);
	}

	//retourne le nombre de minéraux actuellement sur le plateau
	public int nbMineralOnBoard(){
		int nb = 0;
		for(int i=0 ; i < numberOfSlots ; i++)
		{
			// Each count goes through the whole grid and adds one for every slot whose getter
			// returns a non-null object.
			if(slots[i].getMineral() != null)
				nb++;
		}
		return nb;
	}

	//retourne le nombre d'armes actuellement sur le plateau
	public int nbWeaponOnBoard(){
		int nb = 0;
		for(int i=0 ; i < numberOfSlots ; i++)
		{
			if(slots[i].getWeapon() != null)
				nb++;
		}
		return nb;
	}

	//retourn TRUE si il y a au moins un minéral qui correspond au type de nature passé en arg
	public bool oneMineralOnBoard(short pNature){
		for(int i=0 ; i < numberOfSlots ; i++)
		{
			// Stops at the first mineral of the requested nature; only the nature is compared, not
			// magic or other properties.
			if(slots[i].getMineral() != null && slots[i].getMineral().getNature() == pNature)
				return true;
		}
		return false;
	}

	//retourne TRUE si il y a au moins un moule de la nature passer en arg sur le plateau
	public bool oneMoltOnBoard(short pNature){
		for(int i=0 ; i < numberOfSlots ; i++)
		{
			if(slots[i].getMolt() != null && slots[i].getMolt().getNature() == pNature)
				return true;
		}
		return false;
	}

	//retourne le nombre de moules actuellement sur le plateau
	public int nbMoltOnBoard(){
		int nb = 0;
		for(int i=0 ; i < numberOfSlots ; i++)
		{
			if(slots[i].getMolt() != null)
				nb++;
		}
		return nb;
	}

	//retourne le nombre d'objet actuellement sur le plateau
	public int nbElementOnBoard(){
		int nb = 0;
		for(int i=0 ; i < numberOfSlots ; i++)
		{
			if(slots[i].getElement() != null)
				nb++;
		}
		return nb;
	}

    // à jour la magie de chaque slot du tour suivant (effet des gemmes sur les slots adjacents)
	public void reinitMagicSlot(){
		// Without an argument, every magic slot is cleared first and the full quota is spread
		// again.
		reinitMagicSlot(true);
	}

	/// <summary>
	/// With pReinit true, existing magic slots are cleared and counted as candidates; with false
	/// they are kept and count toward the quota, so only the missing ones are added.
	/// </summary>
	public void reinitMagicSlot(bool pReinit){
		int nbMagicSlots = 0;
		int nbSlotsForMagic = 0;
		if(slots != null)
		{
			for(int i =0 ; i < numberOfSlots ; i++)
			{
				if(slots[i].isMagic())
				{
					if(pReinit)
						slots[i].setMagic(false);
					else
						nbMagicSlots++;
				}
				// Runs after the possible clear, so a slot just cleared and still free counts as a
				// candidate again.
				if(!slots[i].isMagic() && slots[i].isFree())
					nbSlotsForMagic++;
			}

			int index;
			Slot slot;
			// The quota comes from Blacksmith.getNumberOfMagicSlots(). Example: quota 3 with 1
			// magic slot already kept adds 2 more, or fewer when fewer free slots are left.
			for(int x = nbMagicSlots; x < Blacksmith.Instance.getNumberOfMagicSlots() && x < nbMagicSlots + nbSlotsForMagic; x++)
			{
				// Picks are random over the whole grid; a pick that is already magic or not free
				// is undone with x--, so the loop runs until the needed number of distinct
				// eligible slots are found.
				index = UnityEngine.Random.Range(0,numberOfSlots);
				slot = slots[index];
				if(!slot.isMagic() && slot.isFree())
				{
					slot.setMagic(true);
					// If the new magic slot holds an element or a weapon, that object gets 1 magic
					// at once.
					if(slot.getElement() != null && slot.getElement().GetComponent<Element>() != null)
					{
						slot.getElement().GetComponent<Element>().addMagic(1);
					}
					else if(slot.getElement() != null && slot.getElement().GetComponent<Weapon>() != null)
					{
						slot.getElement().GetComponent<Weapon>().addMagic(1);
					}
				}
				else
				{
					x--;
				}
			}
		}
	}

    // déburn tous les slots du plateau
	public void deburnAllSlots(){
		// The null checks cover calls made before Awake has built the array.
		if(slots != null)
		{
			for(int i =0 ; i < numberOfSlots ; i++)
			{
				slots[i].deburn();
			}
		}
	}

    // defreeze tous les slots du plateau
	public void defreezeAllSlots(){
		if(slots != null)
		{
			for(int i =0 ; i < numberOfSlots ; i++)
			{
				slots[i].setFreeze(false);
			}
		}
	}

    // retourne TRUE si aucun slot n'est burn sur le pateau
	public bool hasNoBurnSlot(){
		if(slots != null)
		{
			for(int i =0 ; i < numberOfSlots ; i++)
			{
				// Returns false at the first burnt slot; an empty or missing grid reports true.
				if(slots[i].isBurnt())
				{
					return false;
				}
			}
		}
		return true;
	}

    // burn tous les slots du board sauf les slots vides
	public void burnAllSlotsWithSomething(){
		Slot slot;
		for(int i =0 ; i < numberOfSlots ; i++)
		{
			slot = slots[i];
			// Empty slots and slots already burnt are skipped, so each occupied slot is burnt at
			// most once per call.
			if(!slot.isEmpty() && !slot.isBurnt())
			{
				slot.burn();
			}
		}
	}

    // burn une colonne d'etoile
	public void burnOneColumn(short pColumn){
		
		Slot slotTmp;
		for(short line = 0;line < numberOfLine ; line ++){
			slotTmp = getSlot(line,pColumn);
			slotTmp.setBurn((short)(slotTmp.getBurnTurn()+numberOfSlots - (line * numberOfLine)),true);
		}
	}

    // affiche un effet spécial de fumée sur un slot qui a été burn
	public void displayBurnGFX(Slot pSlot){
		// The cloud effect is placed at the slot and told the slot index.
		CloudGFX clone = Instantiate(cloudGfxPrefab, pSlot.transform.position, Quaternion.identity) as CloudGFX;
		clone.displayClouds(pSlot.getIndex());
	}

    // retourene TRUE si le slot a été burnt
	public bool slotIsBurnt(Slot pSlot){
		// A null slot counts as not burnt.
		return pSlot != null && pSlot.isBurnt();
	}

    // destroy toutes les saucisses et les gouttes d'eau
	public void destroyAllSausagesAndDrops(){
		
		if(slots != null)
		{
			Slot slot;
			for(int i=0 ; i<numberOfSlots ; i++)
			{
				slot = slots[i];
				if(!slot.isEmpty())
				{
					// A slot that is not empty is expected to return an element here.
					if(slot.getElement().GetComponent<Sausage>() != null|| slot.getElement().GetComponent<WaterDrop>() != null)
					{
						// The GameObject is destroyed and then the slot's reference is cleared, so
						// the slot reads as empty again.
						UnityEngine.Object.Destroy(slot.getElement().gameObject);
						slot.removeElement();
					}
				}
			}

		}
	}

    // levelup l'ensemble des gems sur le board
	public void levelupAllGems()
	{
		Slot slot;
		for(int i=0 ; i<numberOfSlots ; i++)
		{
			slot = slots[i];
			// Gems already at MINERAL_NATURE_MAX stay as they are; every other gem goes up by
			// exactly one nature.
			if(!slot.isEmpty() && slot.getElement().GetComponent<Gem>() != null)
			{
				Gem gemTmp = slot.getElement().GetComponent<Gem>();
				if(gemTmp.getNature() < Constants.MINERAL_NATURE_MAX){
					gemTmp.setNature((short) (gemTmp.getNature() + 1));
				}
			}
		}
	}

    // collecte toutes les gemmes vers l'inventaire
	public void collectGems(){
		Slot slot;
		for(int i=0 ; i<numberOfSlots ; i++)
		{
			slot = slots[i];
			if(!slot.isEmpty() && slot.getElement().GetComponent<Gem>() != null)
			{
				Gem gemTmp = slot.getElement().GetComponent<Gem>();
				// Each gem adds one unit of its own kind to the inventory and then flies toward
				// the inventory button before it is destroyed.
				game.getInventory().addQte(gemTmp.transform,1);
				slot.destroyElementWithAnimation(btInventory.transform.position);
				// The button's open-wait-close animation runs once for each gem collected.
				btInventory.openWaitAndClose();
			}
		}
	}

    // levelup tous les minéraux
	public void levelupAllMinerals()
	{
		Slot slot;

		for(int i=0 ; i<numberOfSlots ; i++)
		{
			slot = slots[i];
			if(!slot.isEmpty() && slot.getElement().GetComponent<Mineral>() != null)
			{
				Mineral mineralTmp = slot.getElement().GetComponent<Mineral>();
				if(mineralTmp.getNature() < Constants.MINERAL_NATURE_MAX){
					mineralTmp.setNature((short) (mineralTmp.getNature() + 1));
				}
			}
		}
	}

    // destroy tous les elements presents sur le plateau
	public void destroyAllElement(){
		destroyAllElement(false);
	}

	/// <summary>
	/// pForUndo is passed straight to each slot's destroyElement; empty slots are skipped.
	/// </summary>
	public void destroyAllElement(bool pForUndo){
		Slot slot;
		
		for(int i=0 ; i<numberOfSlots ; i++)
		{
			slot = slots[i];
			if(!slot.isEmpty())
			{
				slot.destroyElement(pForUndo);
			}
		}
	}

    // sauvegarde tous les éléments dans l'inventaire
	public void saveAllObjectsInInventory(){
		Slot slot;
		for(int i=0 ; i<numberOfSlots ; i++)
		{
			slot = slots[i];
			if(!slot.isEmpty())
			{
				// Minerals and gems go back into the inventory and animate toward its button; any
				// other content is destroyed with the default animation and not kept.
				if(slot.getMineral() != null || slot.getGem() != null)
				{
					game.getInventory().addQte(slot.getElement().transform,1);
					slot.destroyElementWithAnimation(btInventory.transform.position);
				}
				else
				{
					slot.destroyElementWithAnimation();
				}
			}
		}
	}

	public bool boardIsFull(){
		for(int i=0 ; i<numberOfSlots ; i++)
		{
			// Full means no slot reports isFree; the result is true at the first free slot found.
			if(slots[i].isFree())
			{
				return false;
			}
		}
		return true;
	}

    // box update sur l'ensemble des slots
	public void updateTurnAllSlots(){
		
		Slot slot;
		bool oneSlotFree = false;

		//update du burn on the board
		for(int i =0 ; i < numberOfSlots ; i++){
			slot = slots[i];
			slot.updateTurn();
			if(slot.isFree()){
				oneSlotFree = true;
			}
		}
			
		// Weather only acts when the session enables it, and each season has its own rhythm.
		if(game.session.isWeatherEffect())
		{
			if(game.session.getSeasonId() == (int)Constants.SEASON_IDS.FALL) //FALL
			{
                // Fall drops water on turns where nbTurn % 3 == 1, for example turns 1, 4 and 7.
                if (Mathf.Abs(game.session.getNbTurn() % 3) == 1)
                {
					game.board.addWaterDrop();
				}
			}
			else if(game.session.getSeasonId() == (int)Constants.SEASON_IDS.WINTER) //WINTER
			{
                // Winter freezes one random slot on turns where nbTurn % 20 == 1, for example
                // turns 1, 21 and 41.
                if (Mathf.Abs(game.session.getNbTurn() % 20) == 1)
                {
					game.board.freezeRandomSlot();
				}
			}
		}

		// A full board starts a delayed check rather than ending the game at once, because a
		// running fusion may still free slots.
		if(!oneSlotFree && !duringFusion)
		{
			StartCoroutine(checkGameOver());
		}
	}

    // ajoute une goute d'eau sur un slot choisi au harsard
	public void addWaterDrop () {

		// The target slot is picked from all 30 regardless of its content; the drop is not added
		// to the slot.
		Slot slot = slots[UnityEngine.Random.Range(0, numberOfSlots)];
		WaterDrop clone = Instantiate(waterDrop, slot.transform.position, Quaternion.identity) as WaterDrop;
		clone.init();
		// Removing the slot's burn is the drop's only effect on the board; the rest is animation.
		slot.deburn();
		// The drop falls from 10 units above in 0.2 s, fades out just after, plays its sound at
		// the moment of impact and is destroyed after 1.6 s.
		iTween.MoveFrom(clone.gameObject,iTween.Hash("y",10f,"time",0.2f));
		iTween.FadeTo(clone.gameObject,iTween.Hash("a",0f,"time",0.01f,"delay",0.2f));
		game.playSoundDelay(SoundManager.SOUND_ID.WATER_DROP,0.2f);
        UnityEngine.Object.Destroy(clone.gameObject, 1.6f);
		
	}

    // permet de déplacer les gouttes d'eau d'un slot à un autre
    public void moveWaterDrop()
    {
        List<Slot> listSlot = new List<Slot>();
        List<Slot> listSlotTmp = new List<Slot>();

	    Slot tmp, slotTmp;
		// Slots holding a water drop are collected from the last index to the first, so drops
		// lower on the board move first.
		for(short i = numberOfSlots - 1; i >= 0; i--){
            tmp = slots[i];
            if (!tmp.isEmpty())
            {
                if (tmp.getElement().GetComponent<WaterDrop>() != null)
                {
                    listSlot.Add(tmp);
                }
            }
        }

		int sizeOfListSlot = listSlot.Count;
		// Each drop moves at most once per call, because the list is built before any drop moves.
		for(short j = 0; j < sizeOfListSlot; j++){
            tmp = listSlot[j];
            listSlotTmp = new List<Slot>();
            // Only empty orthogonal neighbours are candidates, in the order below, above, right,
            // left; a drop with none stays where it is.
            slotTmp = this.getSlotBelow(tmp.getIndex());
            if ( slotTmp != null && slotTmp.isEmpty()){
				listSlotTmp.Add(slotTmp);
			}
            slotTmp = this.getSlotAbove(tmp.getIndex());
            if (slotTmp != null && slotTmp.isEmpty())
            {
				listSlotTmp.Add(slotTmp);
			}
            slotTmp = this.getSlotRight(tmp.getIndex());
            if (slotTmp != null && slotTmp.isEmpty())
            {
				listSlotTmp.Add(slotTmp);
			}
            slotTmp = this.getSlotLeft(tmp.getIndex());
            if (slotTmp != null && slotTmp.isEmpty())
            {
				listSlotTmp.Add(slotTmp);
			}

			int sizeOfListSlotTmp = listSlotTmp.Count;
			if(sizeOfListSlotTmp > 0)
			{
				// Random.Range on ints excludes the upper bound, so every candidate has the same
				// chance.
				int ind = UnityEngine.Random.Range(0,sizeOfListSlotTmp);
		        Slot slot = listSlotTmp[ind];		                
                // The drop is added to the new slot before being removed from the old one, and the
                // tweens start from the old slot's position.
                slot.addElement(tmp.getElement());
                iTween.MoveFrom(slot.getElement().gameObject, iTween.Hash("position", tmp.transform.position, "time", 0.5f,"easeType","easeOutCirc"));
                iTween.ScaleFrom(slot.getElement().gameObject, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 0.5f, "easeType", "easeOutElastic"));
                iTween.PunchScale(slot.getElement().gameObject, iTween.Hash("y", 0.2f,  "time", 1f, "delay", 0.3f));
                tmp.removeElement();
                // A drop landing on a burnt slot shrinks away and is destroyed after 1 s, and that
                // slot is emptied at once.
                if (slot.isBurnt())  
                {
                    UnityEngine.Object.Destroy(slot.getElement().gameObject,1);
                    iTween.ScaleTo(slot.getElement().gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "delay", 0.5f));
                    slot.removeElement();
                }
            }
        }
    }

    //verifie s il reste encore au moins un slot libre sur le board
    private IEnumerator checkGameOver(){
		
		// The one-second wait lets fusions started this turn finish before the board is tested
		// again.
		yield return new WaitForSeconds(1);
		
		bool oneSlotFree = false;
		// If a fusion started during the wait, the test is dropped; a later turn update will check
		// again.
		if (!duringFusion) {
			int i = 0;
			while (i < numberOfSlots && !oneSlotFree) {
				if (slots [i].isFree ()) {
					oneSlotFree = true;
				}
				i++;
			}
			if (!oneSlotFree) {
				game.makeGameOver ();
			}
		}
	}

	public void reinitAllSlotsCollider()
	{
		// Clears the drag flag and the current slot in Game.
		duringDrag = false;
		game.setCurrentSlot(null);
	}
	
    // destroy l'ensemble du board quand la parti est perdu
	public void displayBoardGameOver(){
		Transform elementTmp;
		Rigidbody2D rigid;
		// Each element gets a light Rigidbody2D and a random push, sideways between -5 and 5 and
		// upward between 10 and 20, so the pieces scatter under physics.
		for(int i =0 ; i < numberOfSlots ; i++){
			elementTmp = slots[i].getElement();
			if(elementTmp != null)
			{
				elementTmp.gameObject.AddComponent<Rigidbody2D>();
				rigid = elementTmp.transform.gameObject.GetComponent<Rigidbody2D>();
				rigid.mass = 0.1f;
				rigid.drag = 0;
				rigid.AddForce(new Vector2(UnityEngine.Random.Range(-5.0f,5.0f),UnityEngine.Random.Range(10.0f,20.0f)));
			}
		}
	}

  /*****************************
   *   INTERRACTION SLOT       *
   *****************************/ 

   // retourne le slot au dessus du slot en cours
   // retourne NULL si aucun slot est trouvé
	public Slot getSlotAbove(short pIndex)
	{
		// Example: index 9 gives slot 3; indices 0 to 5 are on the top line and return null.
		if(pIndex - numberOfColumn >= 0)
			return slots[pIndex -numberOfColumn]; 
		else
			return null;
	}

   // retourne le slot en dessous du slot en cours et null si aucun slot est trouvé
	public Slot getSlotBelow(short pIndex)
	{
		// Example: index 20 gives slot 26; index 27 would be 33, outside the grid, so it returns
		// null.
		if(pIndex + numberOfColumn < numberOfSlots)
			return slots[pIndex + numberOfColumn]; 
		else
			return null;
	}

   // retourne le slot à droite du slot en cours et null si aucun slot est trouvé
	public Slot getSlotRight(short pIndex)
	{
		// The last column has (index + 1) divisible by 6: index 5 returns null and index 4 returns
		// slot 5, so the lookup never wraps to the next line.
		if( (pIndex + 1 ) % numberOfColumn !=0 )
			return slots[pIndex + 1]; 
		else
			return null;
	}

   // retourne le slot à gauche du slot en cours et null si aucun slot est trouvé
	public Slot getSlotLeft(short pIndex)
	{
		// The first column has index divisible by 6: index 6 returns null and index 7 returns slot
		// 6.
		if( pIndex % numberOfColumn !=0 )
			return slots[pIndex -1]; 
		else
			return null;
	}

   // retourne une liste contenant l ensemble des slots adjacents directement
	public List<Slot> getDirectAjacentSlots(Slot pSlot){
		// Returns up to four slots in the order above, below, left, right; edge and corner slots
		// get fewer.
		List<Slot> listSlot = new List<Slot>();
		short index;
		Slot slotTmp;
		
		index = pSlot.getIndex();
		
		slotTmp = getSlotAbove(index);
		if(slotTmp != null)
			listSlot.Add(slotTmp);
		
		slotTmp = getSlotBelow(index);
		if(slotTmp != null)
			listSlot.Add(slotTmp);
		
		slotTmp = getSlotLeft(index);
		if(slotTmp != null)
			listSlot.Add(slotTmp);
		
		slotTmp = getSlotRight(index);
		if(slotTmp != null)
			listSlot.Add(slotTmp);
		
		return listSlot;
	}

	//recupère l'ensemble des slots adjacents (verticals, horizontals, diagonals)
	private Slot[] getAllAdjacentSlots(Slot pSlot){
		
		short index;
		short indexTmp;
		// Fixed 12-entry layout around pSlot: 0 two above, 1 up-left, 2 above, 3 up-right, 4 two
		// left, 5 left, 6 right, 7 two right, 8 down-left, 9 below, 10 down-right, 11 two below;
		// entries off the board stay null.
		Slot[] listSlots = new Slot[12];
		//haut gauche droite
		index = pSlot.getIndex();
		listSlots[2] = getSlotAbove(index);
		if(listSlots[2] != null)
		{
			indexTmp = listSlots[2].getIndex();
			listSlots[0] = getSlotAbove(indexTmp);
			listSlots[1] = getSlotLeft(indexTmp);
			listSlots[3] = getSlotRight(indexTmp);
		}
		
		//gauche haut et bas
		listSlots[5] = getSlotLeft(index);
		if(listSlots[5] != null)
		{
			indexTmp = listSlots[5].getIndex();
			listSlots[4] = getSlotLeft(indexTmp);
			// Each diagonal can be reached from two sides, so it is still found when one of those
			// side slots is off the board; both routes give the same slot.
			listSlots[1] = getSlotAbove(indexTmp);
			listSlots[8] = getSlotBelow(indexTmp);
		}
		
		//droite haut et bas
		listSlots[6] = getSlotRight(index);
		if(listSlots[6] != null)
		{
			indexTmp = listSlots[6].getIndex();
			listSlots[7] = getSlotRight(indexTmp);
			listSlots[3] = getSlotAbove(indexTmp);
			listSlots[10] = getSlotBelow(indexTmp);
		}
		//bas gauche droite
		listSlots[9] = getSlotBelow(index);
		if(listSlots[9] != null)
		{
			indexTmp = listSlots[9].getIndex();
			listSlots[11] = getSlotBelow(indexTmp);
			listSlots[8] = getSlotLeft(indexTmp);
			listSlots[10] = getSlotRight(indexTmp);
		}

		return listSlots;
	}    

  /*****************************
   *   FUSIONS   MINERAUX      *
   *****************************/ 

	//verifie les fusions possible +  effectue les fusions
	public void checkMineralFusion(Slot pSlot, int pNbConsecutiveFusion) {

		// Mineral fusion is only active once the COOPER_STOVE skill is above 0; otherwise the
		// method does nothing and leaves duringFusion unchanged.
		if(Blacksmith.Instance.getSkillLevel((short)Constants.WORK_ID.COOPER_STOVE) > 0)
		{
			duringFusion = true;
			

			// Works on pSlot's mineral nature and the 12-slot neighbourhood from
			// getAllAdjacentSlots.
			Slot[] listSlotTmp = getAllAdjacentSlots(pSlot);
			short nature = pSlot.getMineralNature();
			int combo = pNbConsecutiveFusion;
			ArrayList adjacentMineralSlots = new ArrayList();
			
			// A side slot is tested first, and the slots beyond and diagonal to it are tested only
			// if that side matches, so only minerals connected through a side count.
			// checkAndAddMineral skips duplicates, so a diagonal shared by two sides counts once.
			if(checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[2],nature)){
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[0],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[1],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[3],nature);
			}
			
			if(checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[9],nature)){
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[11],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[8],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[10],nature);
			}
			
			if(checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[5],nature)){
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[4],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[1],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[8],nature);
			}
			
			if(checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[6],nature)){
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[7],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[3],nature);
				checkAndAddMineral(ref adjacentMineralSlots,ref listSlotTmp[10],nature);
			}
			
			short nbMineral = (short)adjacentMineralSlots.Count;
			// Two or more matching neighbours are needed, and a mineral already at
			// MINERAL_NATURE_MAX never merges.
			if(nbMineral >= 2 && nature < Constants.MINERAL_NATURE_MAX)
			{
				++combo;
				// The mineral in pSlot goes up one nature; nature below still holds the old value
				// for sound and score.
				pSlot.getMineral().setNature((short)(nature+1));
				iTween.Stop (pSlot.getElement().gameObject);
				pSlot.getElement().transform.localScale = new Vector3(1, 1, 1);
				// The punch grows with the old nature: nature 2 gives an amount of 1 on x and y.
				iTween.PunchScale(pSlot.getElement().gameObject, iTween.Hash("amount", new Vector3(nature/2f, nature/2f, 0), "time", 0.3f));
				Blacksmith.Instance.createMineral(pSlot.getMineral());

				foreach(Slot slotIt in adjacentMineralSlots)
				{
					// pSlot's mineral absorbs each merged mineral's magic before that mineral
					// slides in and is destroyed after 0.2 s.
					pSlot.getMineral().addMagic(slotIt.getMineral().getMagic());
					iTween.MoveTo(slotIt.getElement().gameObject,pSlot.transform.position, 0.2f);
					iTween.ScaleTo(slotIt.getElement().gameObject,new Vector3(0.3f,0.3f,0.3f), 0.2f);
					slotIt.destroyElement(0.2f);

				}
				int index;
				// The sound index is the old nature minus 1, capped at 3: nature 1 plays FUSION_0
				// and nature 6 plays FUSION_0 + 3.
				index = nature - 1;
				if(index > 3)
					index = 3;
				
				game.playSound((SoundManager.SOUND_ID)((short)SoundManager.SOUND_ID.FUSION_0+index));

				ParticleSystem prefabTmp;		
				// The first fusion uses feedbackFusion[0] and a chained fourth one uses
				// feedbackFusion[3].
				prefabTmp = feedbackFusion[combo-1];
				prefabTmp.transform.position = pSlot.transform.position;
				prefabTmp.Play();

				// duringFusion stays true here: the coroutine checks pSlot again after 0.1 s, and
				// the chain ends when a check finds fewer than two matches.
				StartCoroutine(waitForNextFusion(pSlot,combo));
				// Score is matches * old nature * combo; example: 3 minerals of nature 2 on the
				// second chained fusion give 3 * 2 * 2 = 12.
				game.addToScore(nbMineral * nature * combo, pSlot.transform.position);
			}
			else
			{
				duringFusion = false;
			}
		}
		
	}

	//vérifie si le slot pSlot est éligeable pour la fusion
	private bool checkAndAddMineral(ref ArrayList pAdjMineralSlot,ref Slot pSlot, short pNature){
		// ref is used only to read the slot; the check adds a slot only if it is non-null, has the
		// given mineral nature and is not in the list yet.
		if( pSlot != null && pSlot.getMineralNature() == pNature && !pAdjMineralSlot.Contains(pSlot)){
			pAdjMineralSlot.Add(pSlot);
			return true;
		}
		return false;
	}

    //vérifie pour l'element du slot pSlot une fusion est possible
	public IEnumerator waitForNextFusion(Slot pSlot, int pNbConsecutiveFusion){
		// The 0.1 s wait lets the merged minerals leave before the next check; the element type
		// chooses which fusion runs next.
		yield return new WaitForSeconds(0.1f);
		
		Transform element;
		
		element = pSlot.getElement();
		if(element != null)
		{
			if(element.GetComponent<Mineral>())
			{
				checkMineralFusion(pSlot, pNbConsecutiveFusion);
			}
			if(element.GetComponent<Molt>())
			{
				checkMoltFusion(pSlot);
			}
		}
	}

  /*****************************
   *       FUSIONS   MOLD      *
   *****************************/ 

  	//verifie les fusions possibles + effectue les fusions
	public void checkMoltFusion(Slot pSlot){

		// The flag is set for the whole call and cleared at its end on both paths.
		duringFusion = true;
		
		Slot[] listSlotTmp = getAllAdjacentSlots(pSlot);
		short minNature = -1;
		short maxNature;
		short nb = 0;

		ArrayList adjacentMineralSlots = new ArrayList();

		// Each side slot is tested against a list of other nearby slots, including the other
		// sides, so any two same-nature minerals next to each other around the mold count. Each
		// call returns the nature of the pair it found, or -1.
		minNature = checkAndAddMineralForMolt(ref adjacentMineralSlots,listSlotTmp[2], new Slot[]{listSlotTmp[0],listSlotTmp[1], listSlotTmp[3],listSlotTmp[5], listSlotTmp[9],listSlotTmp[6]});
		maxNature = checkAndAddMineralForMolt(ref adjacentMineralSlots,listSlotTmp[5], new Slot[]{listSlotTmp[1],listSlotTmp[4],listSlotTmp[8],listSlotTmp[9],listSlotTmp[6]});
		// minNature keeps the highest nature returned by the four groups: pairs of nature 2 and
		// nature 3 give 3.
		minNature = (maxNature > minNature)? maxNature : minNature;
		maxNature = checkAndAddMineralForMolt(ref adjacentMineralSlots,listSlotTmp[9], new Slot[]{listSlotTmp[8],listSlotTmp[11],listSlotTmp[10],listSlotTmp[6]});
		minNature = (maxNature > minNature)? maxNature : minNature;
		maxNature = checkAndAddMineralForMolt(ref adjacentMineralSlots,listSlotTmp[6], new Slot[]{listSlotTmp[3],listSlotTmp[7],listSlotTmp[10]});
		minNature = (maxNature > minNature)? maxNature : minNature;
		
		// The loop walks a copy because removing from the list it enumerates would throw; minerals
		// below the chosen nature are dropped.
		ArrayList savesAdjacentMineralSlot = (ArrayList)adjacentMineralSlots.Clone();
		foreach(Slot it in savesAdjacentMineralSlot){
			if(it.getMineralNature() < minNature){
				adjacentMineralSlots.Remove(it);
			}
		}
		
		if(adjacentMineralSlots.Count > 0)
		{
			foreach (Slot it in adjacentMineralSlots)
			{
				// Each remaining mineral hands its magic to the mold, slides onto it and is
				// destroyed after 0.2 s; nb counts them.
				if(it.getElement() != null)
				{
					pSlot.getMolt().addMagic(it.getMineral().getMagic());
					iTween.MoveTo(it.getElement().gameObject,pSlot.transform.position, 0.15f);
					it.destroyElement(0.2f);
					nb++;
				}
			}
		}

		if(nb > 0){

		    // The mold came either from the mold tray or from the inventory button, and whichever
		    // one supplied it is told that it was placed.
		    if (pSlot.getMolt() == slotMolds.getCurrentMold())
		    {
		     	slotMolds.moltPlaceInBoard();
		    }
		    else
		    {
		     	btInventory.elementPlaceInBoard();
		    }

			// Example: three minerals of nature 3 give nb * minNature = 9 points.
			game.addToScore(nb * minNature, pSlot.transform.position);
			ParticleSystem prefabTmp;		
			// The particle system is chosen by mold type and colored by nature, with
			// colorByMineralNature indexed from nature - 1.
			prefabTmp = createMoltParticle[pSlot.getMolt().getType()];
			prefabTmp.startColor = colorByMineralNature[minNature -1];
	
			prefabTmp.transform.setXYPositions(pSlot.transform.position.x, pSlot.transform.position.y + 0.15f);
			prefabTmp.Play();
			// A gem mold is replaced by a gem of minNature that carries the mold's magic; other
			// molds keep their place, take the nature and a quality from nature and count, and
			// then try to form weapons.
			if(pSlot.getMolt().getType() == Constants.MOLT_GEM_ID)//GEM
			{
				Gem tmpGem = Instantiate(gemPrefab) as Gem;
				tmpGem.setNature( minNature);
				tmpGem.addMagic(pSlot.getMolt().getMagic());
				tmpGem.transform.renderer.sortingLayerName ="Elements";

			    Blacksmith.Instance.createGem(tmpGem);
				pSlot.destroyElement();
				pSlot.addElement(tmpGem.transform);
				game.playSound(SoundManager.SOUND_ID.CREATE_GEM);
			}
			else
			{
				pSlot.getMolt().setNature( minNature);
				game.playSound(SoundManager.SOUND_ID.CREATE_PIECE);
				pSlot.getMolt().setQuality(minNature,nb);
				weaponFusion(pSlot, listSlotTmp);			
			}

			if(BetManager.Instance.isOfType(Constants.BET_TYPE_ID.HEIGHT_MINERAL_IN_MOLTS) == true)
			{
				// Only a fill that uses at least 8 minerals settles this bet type.
				if(nb >= 8)
				{
					BetManager.Instance.setBetValid(true);
				}
			}

		}
		else
		{
			game.playSound(SoundManager.SOUND_ID.MOLD_GOBACK);
			// With no pair found, the mold loses its magic, plays the rejected animation, goes
			// back to its source after 0.5 s and leaves the slot empty.
			pSlot.getMolt().setMagic(0);
			pSlot.getMolt().playBadPlacementAnim();
		    if (pSlot.getMolt() == slotMolds.getCurrentMold())
		    {
		     	slotMolds.goBack(0.5f);
		    }
		    else
		    {
		     	btInventory.goBack(0.5f);
            }
			pSlot.removeElement();
		}
		// duringFusion clears here even when weaponFusion has started weapon animations;
		// duringCreateWeapon covers that later phase.
		duringFusion = false;
	}

    // verifie les fusions possibles pour les moules AYANT UN COLOR MAIS VIDE et effectue l'operation
	public void checkEmptyMoltFusion(Slot pSlot){
		
		duringFusion = true;
		Slot[] listSlotTmp = getAllAdjacentSlots(pSlot);
		// Same side-then-beyond scan as checkMineralFusion, matching molds of the same nature
		// instead of minerals.
		short tmpNature = pSlot.getMolt().getNature();
		ArrayList adjacentEmptyMoltSlots = new ArrayList();
		
		if(checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[2],tmpNature))
		{
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[0],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[1],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[3],tmpNature);
		}
		
		if(checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[9],tmpNature))
		{
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[11],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[8],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[10],tmpNature);
		}
		
		if(checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[5],tmpNature))
		{
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[4],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[1],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[8],tmpNature);
		}
		
		if(checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[6],tmpNature))
		{
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[7],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[3],tmpNature);
			checkAndAddEmptyMolt(ref adjacentEmptyMoltSlots,listSlotTmp[10],tmpNature);
		}
		
		short nbEmptyMolt = (short)adjacentEmptyMoltSlots.Count;
		// Only a mold of nature -1 with at least two matching neighbours merges. It takes their
		// magic, becomes nature 0 and calls itself again; in that call tmpNature is 0, so it
		// reaches the else branch and clears duringFusion, and the chain stops after one merge.
		if(nbEmptyMolt >= 2 && tmpNature == -1)
		{
			// Score equals the number of absorbed molds.
			game.addToScore(nbEmptyMolt, pSlot.transform.position);
			foreach(Slot meltTmp  in adjacentEmptyMoltSlots)
			{
				pSlot.getMolt().addMagic(meltTmp.getMolt().getMagic());
				meltTmp.destroyElement();
			}
			if(tmpNature == -1)
			{
				pSlot.getMolt().setNature((short) (tmpNature + 1));
				Debug.Log("FUSION MOLD"+ tmpNature);
				checkEmptyMoltFusion(pSlot);
			}
		}
		else
		{
			duringFusion = false;
		}
	}

	//vérifie si l'element du slot pSlot est eligeable pour la fusion
	private bool checkAndAddEmptyMolt(ref ArrayList pAdjMolt,Slot pSlot, short pNature )
	{
		// A slot qualifies only if it is non-null, holds a mold of the same nature and is not
		// already listed.
		if( pSlot != null && pSlot.getMolt() != null && pSlot.getMolt().getNature() == pNature && !pAdjMolt.Contains(pSlot))
		{
			pAdjMolt.Add(pSlot);
			return true;
		}
		return false;
	}

	//vérifie si il y a au moins 1 minéral eligeable pour la fusion
	private short checkAndAddMineralForMolt(ref ArrayList pAdjMineralSlot, Slot pSlotToTest, Slot[] slotsAdj ){

		// Returns -1 when the tested slot holds no mineral or no neighbour from slotsAdj shares
		// its nature; otherwise both members of each pair are added once and that nature is
		// returned.
		short minNature = -1;
		short res = -1;
		int nbSlotAdj = slotsAdj.Length;

		if(pSlotToTest != null && pSlotToTest.isMineral())
		{
			minNature = pSlotToTest.getMineralNature();

			for(int i = 0 ; i < nbSlotAdj ; i++)
			{
				if(slotsAdj[i] != null && slotsAdj[i].isMineral() && slotsAdj[i].getMineralNature() == minNature){
					if(!pAdjMineralSlot.Contains(slotsAdj[i]))
						pAdjMineralSlot.Add(slotsAdj[i]);
					if(!pAdjMineralSlot.Contains(pSlotToTest))
					pAdjMineralSlot.Add(pSlotToTest);
					res = minNature;
				}
			}
		}
		return res;
	}


  /*****************************
   *    FUSIONS   WEAPON       *
   *****************************/ 
   
	//lance la procedure de création d'arme si une cobinaison de molds a été trouvée
	private bool weaponFusion(Slot pSlot,Slot[] pSlotTmps)
	{

		// slotFree collects every mold used; the HashSet keeps a mold shared by several weapons
		// only once.
		ArrayList listOfWeapon =  new ArrayList();
		HashSet<Slot> slotFree = new HashSet<Slot>();

		// delay starts one step below zero, so the first weapon appears at 0 s, the second at 1.5
		// s, and so on; after the scan it holds the last weapon's delay.
		float delay = -1.5f;
		float step = 1.5f;
		// Each side mold is combined with pSlot and with every further mold next to it, giving
		// straight lines of three and L shapes.
		if(isAPartOfWeapon(ref pSlotTmps[2]))
		{
			if(isAPartOfWeapon(ref pSlotTmps[1]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[1],pSlotTmps[2], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[3]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[3],pSlotTmps[2], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[0]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[0],pSlotTmps[2], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[5]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[5],pSlotTmps[2], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[6]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[6],pSlotTmps[2], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[9]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[9],pSlotTmps[2], ref slotFree, delay));
			}
		}

		// Pairs already found from the above side are not repeated here, so each pair of side
		// molds forms one weapon.
		if(isAPartOfWeapon(ref pSlotTmps[5]))
		{
			if(isAPartOfWeapon(ref pSlotTmps[1]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[1],pSlotTmps[5], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[4]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[4],pSlotTmps[5], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[8]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[8],pSlotTmps[5], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[6]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[6],pSlotTmps[5], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[9]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[9],pSlotTmps[5], ref slotFree, delay));
			}
		}	
		if(isAPartOfWeapon(ref pSlotTmps[6]))
		{
			if(isAPartOfWeapon(ref pSlotTmps[10]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[10],pSlotTmps[6], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[3]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[3],pSlotTmps[6], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[7]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[7],pSlotTmps[6], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[9]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[9],pSlotTmps[6], ref slotFree, delay));
			}
		}	
		if(isAPartOfWeapon(ref pSlotTmps[9]))
		{
			if(isAPartOfWeapon(ref pSlotTmps[11]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[11],pSlotTmps[9], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[8]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[8],pSlotTmps[9], ref slotFree, delay));
			}
			if(isAPartOfWeapon(ref pSlotTmps[10]))
			{
				delay += step;
				listOfWeapon.Add(createWeapon(pSlot,pSlotTmps[10],pSlotTmps[9], ref slotFree, delay));
			}
		}	

		// slotFree holds every mold used, each once. pSlot was filled from a mineral on one of its
		// sides, so at most three sides hold molds: n weapons leave at least n + 1 slots (three
		// sides each with a second mold beyond give six weapons on seven slots).
		Slot[] slots = new Slot[slotFree.Count];
		// This local array shadows the slots field until the end of the method; it lists the freed
		// molds in the HashSet's enumeration order.
		int nbWeapon = 0;
		short maxGemNature = 0;
		Slot bestGemSlot = null;
		
        foreach (Slot it in slotFree)
		{
			// Gems touching each freed mold are destroyed; the slot of the highest-nature gem is
			// kept for the possible bonus gem.
			HashSet<Slot> setGemSlot = new HashSet<Slot>();
			getSlotGemAdjToSlot(it, ref setGemSlot);
			foreach(Slot it2 in setGemSlot)
			{
				if(it2 != null)
				{
					if(it2.getGem().getNature() > maxGemNature)
					{
						maxGemNature = it2.getGem().getNature();
						bestGemSlot = it2;
					}
                    it2.destroyElement();
				}
			}
			// Used molds are dimmed and drawn behind, then destroyed after the last weapon's
			// delay.
			it.getElement().GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
			it.getElement().GetComponent<SpriteRenderer>().sortingOrder = -2;
			it.destroyElement(delay);
			slots[nbWeapon] = it;
			nbWeapon++;
			
		}
		
		// The counter is reset and reused to place weapons in the freed slots.
		nbWeapon = 0; 
		short maxNature = 1;
        short minNature = Constants.MINERAL_NATURE_MAX;
		// Weapons take the first freed slots in the HashSet's enumeration order. minNature starts
		// at the highest nature, so the lowest weapon nature sets it.
		foreach(Weapon it in listOfWeapon)
		{
            // Each weapon scores ten times its quality.
            game.addToScore(it.getQuality() * 10, pSlot.transform.position);
			Slot tmpSlot = slots[nbWeapon];
			createSparks(tmpSlot.transform.position.x,tmpSlot.transform.position.y);
			tmpSlot.addElement(it.transform);
            if (it.getNature() < minNature)
            {
                minNature = it.getNature();
            }
            if (it.getMaxNature() > maxNature)
            {
                maxNature = it.getMaxNature();
            }
            nbWeapon++;
		}

		// This bet type is settled only when exactly six weapons come out of one mold placement.
		if(BetManager.Instance.isOfType(Constants.BET_TYPE_ID.SIX_WEAPONS) == true)
		{
			if(listOfWeapon.Count == 6)
			{
				BetManager.Instance.setBetValid(true);
			}
		}

		if(nbWeapon > 0)
		{
			// Cleared by waitAndDisplayCombo after the same delay.
			duringCreateWeapon = true;

            game.playSoundDelay(SoundManager.SOUND_ID.GIVE_BONUS, delay + 0.8f);

			// The bonus mineral is taken from the object pool, not instantiated.
			Mineral tmpMineral = GameObjectPoolManager.getObject(mineralGun.mineralPrefab.gameObject).GetComponent<Mineral>();
            // The bonus mineral depends on COOPER_STOVE: above 2 it gets the best nature, at 2 a
            // random value from minNature to maxNature, otherwise minNature.
            if (Blacksmith.Instance.getSkillLevel((short)Constants.WORK_ID.COOPER_STOVE) > 2)
            {
                tmpMineral.setNature(maxNature);
                game.playSoundDelay(SoundManager.SOUND_ID.GIVE_BONUS, delay + 0.8f);
            }
            else
                if (Blacksmith.Instance.getSkillLevel((short)Constants.WORK_ID.COOPER_STOVE) > 1)
                {
                    // The upper bound is exclusive, hence + 1: minNature 2 and maxNature 4 give 2,
                    // 3 or 4.
                    tmpMineral.setNature((short)UnityEngine.Random.Range(minNature, maxNature + 1));
                    if (minNature > 1)
                        game.playSoundDelay(SoundManager.SOUND_ID.GIVE_BONUS, delay + 0.8f);
                }
                else
                {
                    tmpMineral.setNature(minNature);
                }

			tmpMineral.transform.renderer.sortingLayerName = "Elements";
			// nbWeapon now equals the weapon count. Since slotFree has at least one more slot
			// than there are weapons, this slot is free and holds no weapon.
			tmpMineral.transform.position = slots[nbWeapon].transform.position;
			iTween.Stop(tmpMineral.gameObject);
			iTween.MoveFrom(tmpMineral.gameObject,iTween.Hash("y",8f,"delay", delay + 0.5f,"time",0.8f,"easeType","EaseOutBounce"));
			tmpMineral.transform.localScale = new Vector3(1,1,1);
			slots[nbWeapon].addElementWithoutPosition(tmpMineral.transform);

            // Random.Range(0, 4) gives 0 to 3, so with MORTAR above 1 and at least one gem used, a
            // bonus gem appears one time in four; MORTAR above 2 gives it the best nature used,
            // otherwise nature 1.
            if (Blacksmith.Instance.getSkillLevel((short)Constants.WORK_ID.MORTAR) > 1 && bestGemSlot != null && UnityEngine.Random.Range(0, 4) == 0)
            {
                Gem tmpGem = Instantiate(gemPrefab) as Gem;
                if (Blacksmith.Instance.getSkillLevel((short)Constants.WORK_ID.MORTAR) > 2)
                {
                    tmpGem.setNature(maxGemNature);
                }
                else
                {
                    tmpGem.setNature(1);
                }
                game.playSoundDelay(SoundManager.SOUND_ID.GIVE_BONUS, delay + 0.8f);
                tmpGem.transform.renderer.sortingLayerName = "Elements";
                bestGemSlot.addElement(tmpGem.transform);
                iTween.MoveFrom(tmpGem.gameObject, iTween.Hash("y", 8f, "delay", delay + 0.5f, "time", 0.8f, "easeType", "EaseOutBounce"));
            }

			// Every used mold slot is burnt, which also thaws it and its four neighbours.
			foreach(Slot it in slotFree)
			{
				burnSlot(it);
			}

			// The combo bonus waits until the last weapon has appeared.
			StartCoroutine(waitAndDisplayCombo(nbWeapon, delay));

		}
		return true;

	}

	private IEnumerator waidAndAddElement(float pDelay, Slot pSlot, Transform pTransform)
	{
		// Waits pDelay seconds and then puts pTransform into pSlot.
		yield return new WaitForSeconds(pDelay);
		pSlot.addElement(pTransform);
	}

	private IEnumerator waitAndDisplayCombo(int pNbCombo, float pDelay)
	{
		yield return new WaitForSeconds(pDelay);

		// One weapon gives no combo; 2 gives 100, 3 gives 500, 4 gives 1000, 5 gives 5000 and 6 or
		// more give 10000 points.
		if(pNbCombo > 1)
		{
			int scoreCombo = 100;
			switch(pNbCombo)
			{
				case 2:
				scoreCombo = 100;
				break;
				case 3:
				scoreCombo = 500;
				break;
				case 4:
				scoreCombo = 1000;
				break;
				case 5:
				scoreCombo = 5000;
				break;
				default :
				scoreCombo = 10000;
				break;
			}
			game.addToScore(scoreCombo,new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0));
			// The message text grows with the combo: 3 weapons use size 60.
			game.displayTextMessage ("Combo x"+pNbCombo.ToString()+"!",30+pNbCombo *10);
		}
		duringCreateWeapon = false;
	}

	public bool isDuringCreateWeapon()
	{
		return duringCreateWeapon;
	}

	public void burnSlot(Slot pSlot){
		pSlot.burn();
		// Burning a slot also removes frost from it and from its orthogonal neighbours.
		defrozAfterBurn(pSlot);
	}

	//defreeze environement of slot[index]
	public void defrozAfterBurn(Slot pSlot){
        defroze(pSlot);
        defroze(getSlotAbove(pSlot.getIndex()));
        defroze(getSlotBelow(pSlot.getIndex()));
        defroze(getSlotRight(pSlot.getIndex()));
        defroze(getSlotLeft(pSlot.getIndex()));
	}

	/// <summary>
	/// Off-board neighbours arrive as null and are skipped.
	/// </summary>
	private void defroze(Slot pSlot){
		if(pSlot != null)
		{
			pSlot.setFreeze(false);
		}
	}

    //Recupère l'ensemble des slots contenant des gemmes adjacents au slot passé en param
	private void getSlotGemAdjToSlot(Slot pSlot,ref HashSet<Slot> pListOfGems){
		// getSlotGem returns null for slots without a gem, so the set can hold one null entry;
		// callers skip it.
		pListOfGems.Add(getSlotGem(getSlotAbove(pSlot.getIndex())));
		pListOfGems.Add(getSlotGem(getSlotBelow(pSlot.getIndex())));
		pListOfGems.Add(getSlotGem(getSlotRight(pSlot.getIndex())));
		pListOfGems.Add(getSlotGem(getSlotLeft(pSlot.getIndex())));
	}

    // retourne le slot si il est éligible pour etre ajouter à la liste des gems adjacents
	private Slot getSlotGem(Slot pSlot)
	{
		if(pSlot != null && pSlot.getGem() != null)
		{
			return pSlot;
		}
		return null;
	}

  /*****************************
   *    FUSIONS   WEAPON       *
   *****************************/ 
   
    //créer une arme à partir de 3 slot contenant des moules et de leur adjacents
	private Weapon createWeapon(Slot pSlot1, Slot pSlot2, Slot pSlot3, ref HashSet<Slot> pListOfSlotsFree, float pDelay){

		Weapon tmpWeapon = getWeaponFromSlots(pSlot1,pSlot2,pSlot3);
		// The three molds are recorded so that weaponFusion frees and burns them afterwards.
		pListOfSlotsFree.Add(pSlot1);
		pListOfSlotsFree.Add(pSlot2);
		pListOfSlotsFree.Add(pSlot3);
		int coef = 1;
		if(Blacksmith.Instance.isBoosterMagic()){
			coef = 2;
		}
		// Each mold adds its magic, doubled when the magic booster is active.
		tmpWeapon.addMagic((short)(pSlot1.getMolt().getMagic() * coef));
		tmpWeapon.addMagic((short)(pSlot2.getMolt().getMagic() * coef));
		tmpWeapon.addMagic((short)(pSlot3.getMolt().getMagic() * coef));

		// Gems touching any of the three molds are gathered in one set, so a gem touching two
		// molds counts once.
		HashSet<Slot> setGemSlot =  new HashSet<Slot>();
		getSlotGemAdjToSlot(pSlot1, ref setGemSlot);
		getSlotGemAdjToSlot(pSlot2, ref setGemSlot);
		getSlotGemAdjToSlot(pSlot3, ref setGemSlot);

		int boosterGem = 1;
		if(Blacksmith.Instance.isBoosterGem()){
			boosterGem = 2;
		}
		foreach(Slot it in setGemSlot)
		{
			if( it != null)
			{
				// Each gem adds its nature, doubled with the gem booster, and its magic, doubled
				// with the magic booster.
				tmpWeapon.addGem((short)(it.getGem().getNature() * boosterGem));
				tmpWeapon.addMagic((short)(it.getGem().getMagic() * coef));
			}
		}
		tmpWeapon.setLegendary();
		if(tmpWeapon.isLegendary())
		{
			// A legendary weapon takes the highest quality allowed for each mold's nature, and its
			// characteristics are set from those values.
			short maxQuality1 = Molt.getQualityMaxByNature(pSlot1.getMolt().getNature());
			short maxQuality2 = Molt.getQualityMaxByNature(pSlot2.getMolt().getNature());
			short maxQuality3 = Molt.getQualityMaxByNature(pSlot3.getMolt().getNature());
            tmpWeapon.setQuality(maxQuality1, maxQuality2, maxQuality3);
			tmpWeapon.setCarac(tmpWeapon.getQuality(),
			                   pSlot1.getMolt().getType(),maxQuality1,
			                   pSlot2.getMolt().getType(),maxQuality2,
			                   pSlot3.getMolt().getType(),maxQuality3,
			                   tmpWeapon.getType());
		}
		// The weapon appears, and its sounds play, after its staggered delay.
		tmpWeapon.createAndAppear(pDelay);
		Blacksmith.Instance.createWeapon(tmpWeapon);
		game.playSoundDelay(SoundManager.SOUND_ID.CREATE_WEAPON, pDelay + 0.6f);
		if(tmpWeapon.isLegendary()){
			game.playSoundDelay(SoundManager.SOUND_ID.WEAPON_LEGENDARY, pDelay + 0.6f);
		}
        game.bubbleManager.newWeaponCreated(tmpWeapon);
		return tmpWeapon;
	}

    //retourne l'arme correspond à la combinaison des moules pSlot1 pSlot2 et pSlot3
	private Weapon getWeaponFromSlots(Slot pSlot1, Slot pSlot2, Slot pSlot3){
		
		// The mold types are compared in the order pSlot, partner, side mold; each mixed case
		// lists all three orders.
		short part1 = pSlot1.getMolt().getType();
		short part2 = pSlot2.getMolt().getType();
		short part3 = pSlot3.getMolt().getType();
		

		// Three identical parts give shield, stick or claw.
		if(part1 == (short)Constants.MOLD_TYPE.SHIELD && part2 == (short)Constants.MOLD_TYPE.SHIELD && part3 == (short)Constants.MOLD_TYPE.SHIELD)
		{
			Shield fusionWeapon = Instantiate(shieldPrefab) as Shield;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else if(part1 == (short)Constants.MOLD_TYPE.HANDLE && part2 == (short)Constants.MOLD_TYPE.HANDLE && part3 == (short)Constants.MOLD_TYPE.HANDLE)
		{
			Stick fusionWeapon = Instantiate(stickPrefab) as Stick;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}	
		else if(part1 == (short)Constants.MOLD_TYPE.BLADE && part2 == (short)Constants.MOLD_TYPE.BLADE && part3 == (short)Constants.MOLD_TYPE.BLADE)
		{
			Claw fusionWeapon = Instantiate(clawPrefab) as Claw;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else if((part1 == (short)Constants.MOLD_TYPE.BLADE && part2 == (short)Constants.MOLD_TYPE.BLADE && part3 == (short)Constants.MOLD_TYPE.HANDLE) || 
		        (part1 == (short)Constants.MOLD_TYPE.BLADE && part2 == (short)Constants.MOLD_TYPE.HANDLE && part3 == (short)Constants.MOLD_TYPE.BLADE) ||
		        (part1 == (short)Constants.MOLD_TYPE.HANDLE && part2 == (short)Constants.MOLD_TYPE.BLADE && part3 == (short)Constants.MOLD_TYPE.BLADE)
				)
		{
			Sword fusionWeapon = Instantiate(swordPrefab) as Sword;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else if((part1 == (short)Constants.MOLD_TYPE.BLADE && part2 == (short)Constants.MOLD_TYPE.HANDLE && part3 == (short)Constants.MOLD_TYPE.HANDLE) || 
		        (part1 == (short)Constants.MOLD_TYPE.HANDLE && part2 == (short)Constants.MOLD_TYPE.HANDLE && part3 == (short)Constants.MOLD_TYPE.BLADE) ||
		        (part1 == (short)Constants.MOLD_TYPE.HANDLE && part2 == (short)Constants.MOLD_TYPE.BLADE && part3 == (short)Constants.MOLD_TYPE.HANDLE)
				)
		{
			Spear fusionWeapon = Instantiate(spearPrefab) as Spear;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else if((part1 == (short)Constants.MOLD_TYPE.SHIELD && part2 == (short)Constants.MOLD_TYPE.HANDLE && part3 == (short)Constants.MOLD_TYPE.HANDLE) || 
		        (part1 == (short)Constants.MOLD_TYPE.HANDLE && part2 == (short)Constants.MOLD_TYPE.HANDLE && part3 == (short)Constants.MOLD_TYPE.SHIELD) ||
		        (part1 == (short)Constants.MOLD_TYPE.HANDLE && part2 == (short)Constants.MOLD_TYPE.SHIELD && part3 == (short)Constants.MOLD_TYPE.HANDLE)
				)
		{
			Shovel fusionWeapon = Instantiate(shovelPrefab) as Shovel;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else if((part1 == (short)Constants.MOLD_TYPE.BLADE && part2 == (short)Constants.MOLD_TYPE.BLADE && part3 == (short)Constants.MOLD_TYPE.SHIELD) || 
		        (part1 == (short)Constants.MOLD_TYPE.BLADE && part2 == (short)Constants.MOLD_TYPE.SHIELD &&  part3 == (short)Constants.MOLD_TYPE.BLADE) ||
		        (part1 == (short)Constants.MOLD_TYPE.SHIELD && part2 == (short)Constants.MOLD_TYPE.BLADE && part3 == (short)Constants.MOLD_TYPE.BLADE)
				)
		{
			ShieldBlade fusionWeapon = Instantiate(shieldBladePrefab) as ShieldBlade;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else if((part1 == (short)Constants.MOLD_TYPE.HANDLE && part2 == (short)Constants.MOLD_TYPE.SHIELD && part3 == (short)Constants.MOLD_TYPE.SHIELD) || 
		        (part1 == (short)Constants.MOLD_TYPE.SHIELD && part2 == (short)Constants.MOLD_TYPE.SHIELD &&  part3 == (short)Constants.MOLD_TYPE.HANDLE) ||
		        (part1 == (short)Constants.MOLD_TYPE.SHIELD && part2 == (short)Constants.MOLD_TYPE.HANDLE && part3 == (short)Constants.MOLD_TYPE.SHIELD)
				)
		{
			Mace fusionWeapon = Instantiate(macePrefab) as Mace;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else if((part1 == (short)Constants.MOLD_TYPE.BLADE && part2 == (short)Constants.MOLD_TYPE.SHIELD && part3 == (short)Constants.MOLD_TYPE.SHIELD) || 
		        (part1 == (short)Constants.MOLD_TYPE.SHIELD && part2 == (short)Constants.MOLD_TYPE.SHIELD &&  part3 == (short)Constants.MOLD_TYPE.BLADE) ||
		        (part1 == (short)Constants.MOLD_TYPE.SHIELD && part2 == (short)Constants.MOLD_TYPE.BLADE && part3 == (short)Constants.MOLD_TYPE.SHIELD)
				)
		{
			Armor fusionWeapon = Instantiate(armorPrefab) as Armor;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
		else
		{
			// Every other combination, including one blade, one handle and one shield, gives an
			// axe.
			Axe fusionWeapon = Instantiate(axePrefab) as Axe;
			fusionWeapon.setParts(pSlot1,pSlot2,pSlot3);
			return fusionWeapon.GetComponent<Weapon>();
		}
	}
	
	private bool isAPartOfWeapon(ref Slot pSlot){
		// Only molds with a nature above 0 can be weapon parts; an empty mold of nature -1 or 0 is
		// ignored.
		if(pSlot != null && pSlot.getMolt() != null && pSlot.getMolt().getNature() > 0)
		{
			return true;
		}
		return false;
	}
	
	public bool isDuringFusion(){
		return duringFusion;
	}

	private void createSparks(float pXpos,float pYPos){
		Instantiate(sparksPrefab,new Vector3 (pXpos,pYPos,0),Quaternion.identity);
	}

	public short getColumnNumber(){
		return numberOfColumn;
	}

	public void displayUseObjectAnim(Vector3 pPosition){
		// Each effect is a fresh instance, moved to the position and destroyed once its duration
		// has passed.
		ParticleSystem clone = Instantiate(useObjectParticles) as ParticleSystem;
		clone.transform.setXYPositions(pPosition.x,pPosition.y);
		clone.Play();
		Destroy(clone.gameObject,clone.duration);
	}

	public void displayUseSpell(Vector3 pPosition){
		ParticleSystem clone = Instantiate(useSpellParticles) as ParticleSystem;
		clone.transform.setXYPositions(pPosition.x,pPosition.y);
		clone.Play();
		Destroy(clone.gameObject,clone.duration);
	}

	public void displayUsePotion(Vector3 pPosition){
		ParticleSystem clone = Instantiate(usePotionParticles) as ParticleSystem;
		clone.transform.setXYPositions(pPosition.x,pPosition.y);
		clone.Play();
		// The potion effect also waits for start delay and particle lifetime, so particles emitted
		// last can finish.
		Destroy(clone.gameObject,clone.duration + clone.startLifetime + clone.startDelay);
	}

	public void displaySlotNotAvailable(Slot pSlot){
		// These one-shot effects are destroyed after one particle lifetime.
		ParticleSystem clone = Instantiate(slotNotAvailablePrefab,pSlot.transform.position, Quaternion.identity) as ParticleSystem;
		Destroy(clone.gameObject,clone.startLifetime);
	}

	public void displaySlotBurntDisapear(Slot pSlot){
		ParticleSystem clone = Instantiate(slotBurnDisapearPrefab,pSlot.transform.position, Quaternion.identity) as ParticleSystem;
		Destroy(clone.gameObject,clone.startLifetime);
	}
	
	public void displaySlotFrostDisapear(Slot pSlot){
		ParticleSystem clone = Instantiate(slotFrostDisapearPrefab,pSlot.transform.position, Quaternion.identity) as ParticleSystem;
		Destroy(clone.gameObject,clone.startLifetime);
	}

	public void displayHoldMessage(Vector3 pPosition, Mineral pMineral){
		// Forwards to the hold message, which Start hides at launch.
		holdMessage.displayMessage(pPosition, pMineral);
	}

	public short getNbSlots()
	{
		return numberOfSlots;
	}

	public bool isDuringDrag()
	{
		return duringDrag;
	}

}
