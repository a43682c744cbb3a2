/*
 * Fills and animates the bubble that describes one NPC. init sets the texts, the position and
 * which parts show for heroes, adventurers and the boss hobbit. leaveNpc sends the NPC away, and
 * close notifies Game, animates the bubble off and then destroys it. Start looks up the Game, but
 * init may run before Start, so init fetches it too. init can be called again on the same bubble:
 * it stops tweens, resets the scale, and undoes its earlier layout shift and sausage children.
 */
using UnityEngine;

public class PopupBubble : MonoBehaviour
{
		public WantedWeaponDescription wantedWeaponDescription;
		public TextMesh npcName;
		public TextMesh npcDesc;
		public TextMesh nbTurnValue;
		public TextMesh npcRewardXp;
		public IncrementalText npcRewardGold;
		public TextMesh nbTurnLabel;
		public Button buttonSkip;
		public SpriteRenderer statisIcon;
		public Sprite[] allStatisIcons;
		public TextMesh adventurerQuestNumber;
		private Npc mNpc;
		private Game game;
		private float mWantedWeaponDescriptionShift;

		// Use this for initialization
		void Start ()
		{
				game = Camera.main.GetComponent<Game> ();

		
		}

		public void init (Npc pNpc, NpcWantedWeapon pWantedWeapon)
		{
				// Stopping tweens and resetting the scale let a repeated init start from full
				// size, even while an earlier open or close animation is still running.
				iTween.Stop (gameObject);
				transform.localScale = new Vector3 (1, 1, 1);

				// When init is called right after instantiation, Start has not run yet, so the
				// Game is fetched here as well.
				if (game == null) {
						game = Camera.main.GetComponent<Game> ();
				}
				mNpc = pNpc;
				npcName.text = pNpc.getName ();
				if (pNpc.isAdventurer) {
						npcDesc.text = TextUtilsTQ.formatString (LanguageManager.Instance.getStringArray ("adventurer_desc[]",pNpc.getAdventurerStat()), 150, 3);
						adventurerQuestNumber.gameObject.SetActive (true);
						adventurerQuestNumber.text = LanguageManager.Instance.getString ("adventure_title") + Blacksmith.Instance.getAdventurerQuestLevel ();
				} else {
						if (adventurerQuestNumber != null) {
								adventurerQuestNumber.gameObject.SetActive (false);
						}

						npcDesc.text = TextUtilsTQ.formatString (LanguageManager.Instance.getStringArray ("heros_desc[]", pNpc.getId ()), 150, 3);
				}
				if (pNpc.isHero) {
						transform.position = new Vector3 (0, 0.5f, -3);
						// The sprite index is the number of times this hero was satisfied, so
						// allStatisIcons needs an entry for every count Blacksmith can return.
						statisIcon.sprite = allStatisIcons [Blacksmith.Instance.getNbNpcSatisfied (mNpc.getId ())];
				} else {
						transform.position = new Vector3 (0, 2.8f, -3);
				}
				transform.localScale = new Vector3 (1, 1, 1);
				if (wantedWeaponDescription != null) {
						int lNbLines = TextUtilsTQ.countLines (npcDesc.text);
						// Shifts the weapon block down 0.16 per description line from where it
						// stood before any init; a repeated init first undoes the last shift.
						wantedWeaponDescription.transform.setYLocalPosition (wantedWeaponDescription.transform.localPosition.y + mWantedWeaponDescriptionShift - lNbLines * 0.16f);
						mWantedWeaponDescriptionShift = lNbLines * 0.16f;
						if (mNpc.getId () != Constants.BOSS_HOBBIT) {
							if (pWantedWeapon != null && pNpc.getId() != Constants.BOSS_HOBBIT)//temp fix for hobbit
							{
								wantedWeaponDescription.init (pWantedWeapon);
							}
							wantedWeaponDescription.gameObject.SetActive (pNpc.isHero);
							nbTurnLabel.gameObject.SetActive (pNpc.isHero && !pNpc.isBoss);
							buttonSkip.gameObject.SetActive (pNpc.isHero);
							nbTurnValue.gameObject.SetActive (pNpc.isHero && !pNpc.isBoss);
						} else {
						wantedWeaponDescription.gameObject.SetActive (false);
						nbTurnLabel.gameObject.SetActive (false);
						buttonSkip.gameObject.SetActive (true);
						nbTurnValue.gameObject.SetActive (false);
						SpriteRenderer lNewInstance;
						// A repeated init replaces the sausages of the last one.
						foreach (Sausage lOldInstance in GetComponentsInChildren<Sausage> (true)) {
								Destroy (lOldInstance.gameObject);
						}
						// The session gives the total number of sausages. The first
						// total-minus-remaining are drawn cooked and the rest keep the prefab's
						// sprite: 10 total with 4 left gives 6 cooked, then 4 raw.
						int lNbFrankfurt = game.session.getNbSaussagesForHobbit ();
						int lNbFrankfurtCurrent = pNpc.getBubbleWeapon ().getQte ();
						for (int i=0; i<lNbFrankfurt; i++) {
								lNewInstance = (SpriteRenderer)Instantiate (game.board.sausagePrefab.GetComponent<SpriteRenderer> ());
								lNewInstance.transform.parent = transform;
								if (i < lNbFrankfurt - lNbFrankfurtCurrent) {
										lNewInstance.sprite = game.board.sausagePrefab.GetComponent<Sausage> ().cookedSprite;
								}
								// Lays sausages out seven to a row using integer division: i = 9
								// gives x = -2 + 2*0.7 = -0.6 and y = 1.5 - 1*1.0 = 0.5.
								lNewInstance.transform.position = new Vector3 (-2.0f + i % 7 * 0.7f, 1.5f - i / 7 * 1.0f, 0);
								lNewInstance.transform.localScale = new Vector3 (1, 1, 1);
								Destroy (lNewInstance.collider2D);
								lNewInstance.sortingLayerName = "UI";
								lNewInstance.sortingOrder = 3;
						}
						// The hobbit bubble grows from half width and zero height while it slides
						// in from just above the NPC.
						transform.localScale = new Vector3 (0.5f, 0, 1);
						iTween.ScaleTo (gameObject, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 0.3f, "easeType", "EaseOutCirc"));
						iTween.MoveFrom(gameObject,iTween.Hash("y", pNpc.transform.position.y + 0.5f, "time", 0.3f));
							
						}
						
						buttonSkip.setActive (pNpc.isHero);
				}

				if (pNpc.isHero) {
						nbTurnValue.text = pNpc.getNbTurn ().ToString ();
				}

				//hide skip button on tuto
				if (!game.session.hasDoneTuto () && buttonSkip != null) {
						// This runs last, so during the tutorial it overrides every earlier
						// activation of the skip button.
						buttonSkip.gameObject.SetActive (false);
				}
		}


		void OnMouseUpAsButton ()
		{
				// Clicking the bubble itself asks Game to hide the bubble for this NPC.
				game.hideBubbleWeaponPopup (mNpc);
				game.playSound (SoundManager.SOUND_ID.BUTTON_DOWN);
		}

		public void leaveNpc ()
		{
				if (mNpc != null) {
							// The god boss only reacts and shows a message while staying put;
							// every other NPC leaves and costs the player a life.
							if (mNpc.getId () == Constants.BOSS_GOD) {// DIEU NoGod
									mNpc.playAnim ("bad");
									game.bubbleManager.displayBubbleText (LanguageManager.Instance.getString ("message_no_god"), 0, 1);
							} else {

								mNpc.playAnim ("bad");
								mNpc.leave (false);
				
												game.decrementLife ();
											}
				}
		}

		public void close ()
		{
				game.closePopup ();
				// The move lasts longer than the shrink, so destroy runs when the move completes,
				// after the bubble has fully collapsed.
				iTween.ScaleTo (gameObject, iTween.Hash ("x", 0.3f, "y", 0f, "time", 0.3f));
				iTween.MoveTo (gameObject, iTween.Hash ("y", 4.0f, "time", 0.4f, "onComplete", "destroy"));

				if (wantedWeaponDescription != null) {
						wantedWeaponDescription.removeWeapon ();
				}

				//check state of skipping tutorial
				if (game.session.getCurrentTutoState () == (short)TutorialManager.TUTO_STATE.LOST_LIFE_POP_POP_UP) {
						game.session.updateAndCheckTuto ();
				}

					// The little bubbles show again once this detailed bubble closes.
					game.bubbleManager.displayAllLittleBubbles (true);
		}

		private void destroy ()
		{
				DestroyObject (gameObject);
		}

		public Npc getNpc ()
		{
				return mNpc;
		}
}
