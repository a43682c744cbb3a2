/*
 * Popup for a special village NPC. Awake hides the thief panels and the info text, caches the NPC
 * animator and moves the NPC sprites onto the UI layer. init then shows either the thief reward or
 * the thief chooser. playAnim briefly raises an animator flag and can close the popup afterwards.
 */
using UnityEngine;
using System.Collections;

public class PopupNpcSpecials : MonoBehaviour
{
		public ThiefChoose thiefChooseTransform;
		public ThiefReward thiefRewardTransform;
		public Transform npcTransform;
		private Animator npcAnimator;
		public TextMesh infoText;
		
		// Use this for initialization
		private void Awake ()
		{
				//deactivate transform
				thiefChooseTransform.gameObject.SetActive (false);
				thiefRewardTransform.gameObject.SetActive (false);
				infoText.gameObject.SetActive (false);
				
				npcAnimator = npcTransform.GetComponent<Animator> ();
				updateNpcLayer ();
		}

		public void init (Constants.NPC_VILLAGE_SPECIAL pTypeNpc, bool pHasReward, short pReward)
		{

				switch (pTypeNpc) {

						//ladron
						case Constants.NPC_VILLAGE_SPECIAL.THIEF:
			
								if (pHasReward) {
										thiefRewardTransform.gameObject.SetActive (true);
										//change for level index
										if (pReward < 1) {
												// Rewards below 1 become 1, so allGems is read at
												// reward-1: reward 3 uses allGems[2].
												pReward = 1;
										} 
										thiefRewardTransform.init (pReward, thiefChooseTransform.allGems [pReward - 1]);
										Game.Instance.reinitThief ();
										Game.Instance.playSound (SoundManager.SOUND_ID.POPUP_REWARD);
								} else {
						thiefChooseTransform.gameObject.SetActive (true);
								}
								break;
						// Any other NPC type leaves every panel hidden.
						default:
								break;
				}
		}

		public void updateNpcLayer ()
		{
				//change layer name
				foreach (Transform child in npcTransform.transform) {
						SpriteRenderer lSpriteRenderer = child.GetComponent<SpriteRenderer> ();
						if (lSpriteRenderer != null) {
								lSpriteRenderer.sortingLayerName = "UI";
								// Each call lowers the order by another 20, so the offset stacks
								// if this runs more than once.
								lSpriteRenderer.sortingOrder -= 20;
						}
				}
		}

		public void displayinfoText (string pText)
		{
				infoText.gameObject.SetActive (true);
				infoText.text = pText;

		}

		public void playAnim (string pAnim, bool pMustClose)
		{
				if (npcAnimator != null) {
						npcAnimator.SetBool (pAnim, true);
						//can not coroutine wait if disabled.
						if (gameObject.activeSelf) {
								// The flag returns to false after 0.5 s, and the optional close
								// follows 2 s after the call. On an inactive object the flag stays
								// true and no close is scheduled.
								StartCoroutine (waitAndSetBoolToAnim (pAnim, false, 0.5f));
								
								if (pMustClose) {
										Invoke ("closePopup", 2);
								}
						}
				}
		}
		
		private void closePopup ()
		{
				GetComponent<Popup> ().close ();
		}

		private IEnumerator waitAndSetBoolToAnim (string pAnim, bool pValue, float pDelay)
		{
				yield return new WaitForSeconds (pDelay);
				npcAnimator.SetBool (pAnim, pValue);
		}
}
