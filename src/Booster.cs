/*
 * A Booster is an inventory element. Its id, less 24, indexes the localized name and description
 * arrays and the booster sprite list. use() dispatches on the id. Ids 30 to 35 show a spell-cast
 * message and run a matching private effect method through Invoke after a delay. Id 28 passes 0.5
 * to the NPC turn update and then advances the turn. Id 27 and all other ids go through the
 * Blacksmith's booster handling. useOnBoard only shrinks the object to zero scale.
 */
using UnityEngine;

public class Booster : Element {

	/// <summary>
	/// Seconds each spell waits, through Invoke, before its effect method runs; the cast message
	/// coroutine starts at once.
	/// </summary>
	private const float spellDelay = 3.5f;

	public Booster () {
	}

	public void setId(short pItemId){

		mItemId =	pItemId;
		
		// Ids start at 24 here, so for example id 27 reads entry 3 of both text arrays and of the
		// sprite list.
		mName				=	LanguageManager.Instance.getStringArray ("booster_name[]",pItemId-24);
		mDescription		=	LanguageManager.Instance.getStringArray ("booster_description[]",pItemId-24);
			

		this.GetComponent<SpriteRenderer>().sprite		=	Camera.main.GetComponent<TileSpriteManager>().booster[pItemId-24];

	}



	public void useOnBoard(){

		// Scales to zero over 0.3 s; nothing in this method deactivates or destroys the object.
		iTween.ScaleTo(gameObject,
		               iTween.Hash( "x",0f,"y",0f,"time",0.3f)
		               );
	}

	public void use(){


		Game game= Camera.main.GetComponent<Game>();

		switch(mItemId){

		// Id 27 is the only case that recomputes every inventory price after the Blacksmith has
		// handled it.
		case 27:
			Blacksmith.Instance.useBooster(mItemId);
			game.getInventory().updateAllPrice();
			game.addBooster(mItemId);
			break;	
		case 30://Spell_Deburn:		
			
			// Invoke finds the method by its name string, so renaming deburn or any other effect
			// method breaks its spell at runtime without a compile error.
			Invoke ("deburn",spellDelay);
			StartCoroutine( game.displaySpellCastMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;
			
		case 31://Spell_LifeUp:		
			
			Invoke ("lifeUp",spellDelay);
			StartCoroutine( game.displaySpellCastMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;
			
		case 32://Spell_GemLevelUp:		
			
			Invoke ("gem_levelup",spellDelay);
			StartCoroutine( game.displaySpellCastMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;
			
		case 33://Spell_MineralLevelUp:		
			
			Invoke ("mineral_levelup",spellDelay);
			StartCoroutine( game.displaySpellCastMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;
		case 34://Spell_NoThanksToAll_
			
			Invoke ("no_thanks_all",spellDelay);
			StartCoroutine( game.displaySpellCastMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;
		case 35://Spell_CollectGems:		
			
			Invoke ("collect_gems",spellDelay);
			StartCoroutine( game.displaySpellCastMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;
			
		case 28:

			// Id 28 passes 0.5 to the NPC turn update, registers the booster, then calls
			// updateTurn before showing the potion message.
			game.session.udpateAllNpcDisplayedTurn(0.5f);

			game.addBooster(mItemId);
			
			game.updateTurn();
			StartCoroutine( game.displayPotionDrunkMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;
			
		// Every other id, including unknown ones, is handled like a potion: Blacksmith handling,
		// registration with Game and the potion message.
		default:
			Blacksmith.Instance.useBooster(mItemId);
			game.addBooster(mItemId);

			StartCoroutine( game.displayPotionDrunkMessage(this.GetComponent<SpriteRenderer>().sprite));
			break;

		}

	}

	/// <summary>
	/// Each effect method runs on this component once the Invoke delay has passed, and it fetches
	/// Game from the main camera again.
	/// </summary>
	private void deburn(){

		Camera.main.GetComponent<Game>().board.deburnAllSlots();


	}
	
	private void lifeUp(){
		
		Camera.main.GetComponent<Game>().incrementLife();
		
		
	}
	private void gem_levelup(){
		
		Camera.main.GetComponent<Game>().board.levelupAllGems();
		
		
	}
	private void mineral_levelup(){
		
		Camera.main.GetComponent<Game>().board.levelupAllMinerals();
		
		
	}
	private void no_thanks_all(){
		
		Camera.main.GetComponent<Game>().session.leaveAllNpc(true);
		
		
	}
	private void collect_gems(){
		
		Camera.main.GetComponent<Game>().board.collectGems();
		
		
	}
	
}
