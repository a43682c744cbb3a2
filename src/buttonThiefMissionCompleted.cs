/*
 * Finishes the thief mission through the reward panel when clicked.
 */
using UnityEngine;

public class buttonThiefMissionCompleted : MonoBehaviour {

	public ThiefReward thiefRewardTransform;
	
	private void OnMouseUpAsButton()
	{
		thiefRewardTransform.finishThief();
	}
}
