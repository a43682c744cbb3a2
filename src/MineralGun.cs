/*
 * Runs a gun that fires minerals from a queue of five slots, indices 0 to NB_MINERAL_IN_QUEUE.
 * displayAppearsAnim slides the gun in, and when its rotation ends, enableFirstLaunch records each
 * slot's world position and allows firing. launchMineral sends slot 0 to the target and blocks
 * further launches until the move completes. createNewMineral then shifts each mineral one slot
 * forward, puts a pooled mineral in the last slot and re-enables firing. Mineral nature and gun
 * sprites come from the Blacksmith.
 */
using UnityEngine;

public class MineralGun : MonoBehaviour {

	/// <summary>
	/// This is the highest queue index, not the count: queue and position arrays need
	/// NB_MINERAL_IN_QUEUE + 1, that is 5, entries, since the loops run up to and including it.
	/// </summary>
	public const	short		NB_MINERAL_IN_QUEUE				=	4;


	public Mineral 			mineralPrefab;
	public Transform		rotateGun;
	public Transform		bgGun;
	private bool			canLaunchMineral;
	public Mineral[]		mineralsQueue;
	/// <summary>
	/// Start replaces it with a new five-element array, and enableFirstLaunch is the only method
	/// that fills it.
	/// </summary>
	public Vector3[]		mineralsPosition;
	public Sprite[]			bgGunSkill;
	public Sprite[]			coverGunSkill;
	private Game				game;
	private bool				firstLaunch						=	true;
	private Vector3			rotateGunInitPosition;

	public MineralGun () {

	}

	public void init(){

		// Gives all five queued minerals the Blacksmith's current nature and shrinks each by 10%
		// per position, so slot 4 ends at 0.6.
		for(int i=0;i<=NB_MINERAL_IN_QUEUE;i++){
			mineralsQueue[i].setNature(getNature());
			iTween.ScaleTo(mineralsQueue[i].gameObject,iTween.Hash("x",(1-i*0.1f),"y",(1-i*0.1f),"time",0.3f));
		}
	}

	/// <summary>
	/// pMinerals needs at least five natures, one per slot, from front to back.
	/// </summary>
	public void init(int[] pMinerals){

		for(int i=0;i<=NB_MINERAL_IN_QUEUE;i++){
			mineralsQueue[i].setNature((short)pMinerals[i]);
			iTween.ScaleTo(mineralsQueue[i].gameObject,iTween.Hash("x",(1-i*0.1f),"y",(1-i*0.1f),"time",0.3f));
		}
	}


	public void displayAppearsAnim(){

		iTween.MoveTo(gameObject,
		              iTween.Hash("x",TuesdayCamera.getXLeftBorder(),"y", 3.66f,"delay",0.2f, "time", 0.3f,"easeType", "spring")
		              );

		// The onComplete calls enableFirstLaunch on this object by name, so firing stays disabled
		// until this rotation ends.
		iTween.RotateFrom(rotateGun.gameObject,iTween.Hash("z",180,
																												"time",0.50f,
		                                                                      									"delay",0.5f,
		                                                                      									"easeType", "spring",
		                                                                      									"onComplete", "enableFirstLaunch",
		                                                                      									"onCompleteTarget", gameObject)
		                  );
		
	}

	void Start () {
		game	=	Camera.main.GetComponent<Game>();
		mineralsPosition				=	new Vector3[5];
		// At skill level 0 the default sprites stay; level n uses index n − 1 of both sprite
		// arrays.
		if(Blacksmith.Instance.getSkillLevel((short)Constants.SKILL_ID.MINERAL_GUN) > 0)
		{
			updateDisplayFromSkill(Blacksmith.Instance.getSkillLevel((short)Constants.SKILL_ID.MINERAL_GUN));
		}

	}

	public void updateDisplayFromSkill(short pSkillLevel)
	{
		rotateGun.GetComponent<SpriteRenderer>().sprite = coverGunSkill[pSkillLevel - 1];
		bgGun.GetComponent<SpriteRenderer>().sprite = bgGunSkill[pSkillLevel - 1];
	}
	private void createNewMineral(){

		// After each shift, slot i holds what was at i + 1. The first one with nature above 1 is
		// noted, and only whether any was found is used below.
		int lHeavyMineralIndex							=	-1;

		for(int i=0;i<(NB_MINERAL_IN_QUEUE);i++){
			
			moveMineral(i+1,i);
			
			if(mineralsQueue[i].getNature() > 1 && lHeavyMineralIndex == -1){
				lHeavyMineralIndex						=	NB_MINERAL_IN_QUEUE-i;
			}
			canLaunchMineral							=		true;
		}

		// The pooled mineral starts hidden; moveMineral makes it visible once it advances to a
		// lower slot.
		Mineral lMineral						=		GameObjectPoolManager.getObject(mineralPrefab.gameObject).GetComponent<Mineral>();
		TransformUtils.setDisplay(lMineral.transform,false);
		lMineral.transform.parent				=	transform;
		lMineral.setNature(getNature());
		lMineral.renderer.sortingLayerName		=	"board";
		lMineral.renderer.sortingOrder			=	1;
		mineralsQueue[NB_MINERAL_IN_QUEUE]				=	lMineral;
	
		iTween.MoveTo(lMineral.gameObject, mineralsPosition[NB_MINERAL_IN_QUEUE],0.1f);

		// Stops tweens on the gun body and restores its unit scale before the next shot.
		iTween.Stop(gameObject);
		transform.localScale					=	new Vector3(1,1,1);

		if(lHeavyMineralIndex == -1){
			rotateGun.transform.localScale				=			new Vector3(1,1,1);
		}




	}

	private void moveMineral(int pOldPos,int pNewPos){
		// Moves the mineral at pOldPos into pNewPos. The animation and the visibility change
		// happen only when both slots hold a mineral, but the array assignment always happens. The
		// old slot keeps the same reference until it is overwritten.
		Mineral lMineralToMove			=	mineralsQueue[pOldPos];
		
		if (mineralsQueue[pNewPos] != null && lMineralToMove != null ){
			
			

			// Back slots tween with a spring and shrink by 10% per index; the front slot arrives
			// in 0.1 s and returns to full size with an elastic ease.
			if(pNewPos != 0){

				iTween.MoveTo(lMineralToMove.gameObject, 
				              iTween.Hash("x", mineralsPosition[pNewPos].x,
				            		  		  	"y", mineralsPosition[pNewPos].y, 
				            		  		  	"time", 0.2f,
				            		  		  	"easeType", "spring"
				            		  		  	));
			
				iTween.ScaleTo(lMineralToMove.gameObject,iTween.Hash("x",(1-pNewPos*0.1f),"y",(1-pNewPos*0.1f),"time",0.2f));


			}else{


				iTween.MoveTo(lMineralToMove.gameObject, mineralsPosition[pNewPos], 0.1f);

				iTween.ScaleTo(lMineralToMove.gameObject,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easeType", "easeOutElastic"));
			}


			TransformUtils.setDisplay(lMineralToMove.transform,true);
		}
		mineralsQueue[pNewPos]		=	lMineralToMove;
	}

	private void enableLaunch(){
		canLaunchMineral	=	true;
		transform.localScale		=		new Vector3(1,1,1);
	}

	private void enableFirstLaunch(){
		if(firstLaunch){
			firstLaunch					=	false;
			canLaunchMineral			=	true;
			for(int i=0;i<=NB_MINERAL_IN_QUEUE;i++){
				// Positions captured after the entrance animation become the fixed targets for
				// later shifts.
				mineralsPosition[i]			=	new Vector3(mineralsQueue[i].transform.position.x,mineralsQueue[i].transform.position.y,mineralsQueue[i].transform.position.z);
			}
		}

		// Stored on each call so that launchMineral can put the rotating part back in place after
		// every shot.
		rotateGunInitPosition					=		rotateGun.transform.localPosition;
	}

	public bool isLaunchEnable(){
		// Firing also requires that the game is not over.
		return canLaunchMineral && !game.gameIsOver();
	}
	
	private short getNature(){
		return Blacksmith.Instance.getMineralNatureForGun();
	}



	public void launchMineral(Vector3 pPosition){

		Mineral lMineralToLaunch	=	mineralsQueue[0];

		// Calls made while firing is disabled do nothing; firing stays disabled until the shot's
		// move completes and createNewMineral runs.
		if(canLaunchMineral){
			canLaunchMineral										=	false;

			if(lMineralToLaunch.GetComponent<TrailRenderer>() != null){
				lMineralToLaunch.GetComponent<TrailRenderer>().enabled										=	true;
			}

			// Rotates the gun so that its local right axis points from the gun toward the target.
			rotateGun.transform.rotation							=	lookat(rotateGun.transform.position,pPosition,Vector3.right);

			lMineralToLaunch.transform.renderer.sortingLayerName	=	"UI";


			// Unparented so that it no longer follows the gun or its later tweens.
			lMineralToLaunch.transform.parent						=	null;

			iTween.Stop(lMineralToLaunch.gameObject);

			lMineralToLaunch.transform.localScale					=	new Vector3(1,1,1);
			
	
			iTween.PunchScale(rotateGun.gameObject,iTween.Hash("x",-0.5f,"y",0.5f,"time",0.8f));
			
			// When this 0.05 s move completes, it calls createNewMineral on the gun by name.
			iTween.MoveTo(lMineralToLaunch.gameObject, iTween.Hash("x", pPosition.x,
				                                                   "y", pPosition.y, 
				                                                   "time", 0.05f,
				                                                   "onComplete", "createNewMineral", "onCompleteTarget", gameObject));
		


			// Nature 1 plays the light launch sound with a random argument between 0.5 and 1.5;
			// any other nature plays the heavy launch sound.
			if(lMineralToLaunch.getNature() == 1){
				game.playSound(SoundManager.SOUND_ID.LAUNCH_MINERAL,Random.Range(0.5f,1.5f));
			}else{
				game.playSound(SoundManager.SOUND_ID.LAUNCH_HEAVY_MINERAL);
			}

			rotateGun.transform.localPosition						=		rotateGunInitPosition;
		}
	}
	public static Quaternion lookat(Vector3 from, Vector3 target, Vector3 forwardDirection)
	{
		return Quaternion.FromToRotation(forwardDirection, target - from);
	}

	public void displayCantLaunchAnim(){

		iTween.PunchRotation(rotateGun.gameObject,
		                     iTween.Hash("z", -150f, "time",1f));

	}

	/// <summary>
	/// The front mineral, the next one to be fired.
	/// </summary>
	public Mineral getCurrentMineral(){
		return mineralsQueue[0];
	}
}
