/*
 * Animates a fire particle emitter toward a target size and vertical velocity. spitsFire sets the
 * targets, moves the dragon to the given x, and starts a coroutine that resets both targets to
 * zero one second later.
 */
using UnityEngine;
using System.Collections;

public class BossDragon : MonoBehaviour {

	public ParticleEmitter fireParticle;
	private	float fireSizeMaxTarget;
	private	float yVelocityTarget;



	void Start () {

		fireParticle.maxSize						=	fireSizeMaxTarget;
		fireParticle.minSize						=	fireSizeMaxTarget;
		fireParticle.localVelocity					=	new Vector3(0f,yVelocityTarget,0f);

	}


	void Update () {
		// Size moves one unit per frame toward the target. Velocity closes 10% of the remaining
		// gap each frame, so the fire stops gradually rather than at once.
		if(fireSizeMaxTarget > fireParticle.maxSize){

			fireParticle.maxSize++;
			fireParticle.minSize++;

		}else if(fireSizeMaxTarget < fireParticle.maxSize){

			fireParticle.maxSize--;
			fireParticle.minSize--;

		}

		fireParticle.localVelocity					=	Vector3.Lerp(fireParticle.localVelocity,new Vector3(0f,yVelocityTarget,0f),0.1f);

	}

	public void spitsFire(float pXPosition){

		fireSizeMaxTarget		=	3f;
		yVelocityTarget			=	-10f;

		StartCoroutine(waitAndStopFire());
		
		iTween.MoveTo(gameObject,
		              iTween.Hash( "x",pXPosition,"time",0.2f)
		              );
	}

	IEnumerator waitAndStopFire(){

		yield return new WaitForSeconds(1f);

		stopFire();
	}
	public void stopFire(){

		fireSizeMaxTarget	=	0;
		yVelocityTarget		=	0;
	}
}
