/*
 * Plays a cloud burst around a board slot when displayClouds is called with that slot's index.
 * Each of the four cloud sprites grows from half scale, slides 0.8 units in its own direction and
 * fades out, and this whole object is destroyed one second later. About 0.1 seconds after the
 * burst starts, each cloud is removed early if the neighbouring slot in its direction is burnt.
 */
using UnityEngine;
using System.Collections;

public class CloudGFX : MonoBehaviour
{

		/// <summary>
		/// The order matters because moveCloud maps 0 to north, 1 to south, 2 to west and 3 to
		/// east, so the array needs at least four entries in that order.
		/// </summary>
		public SpriteRenderer[] clouds; // 4 in order NSWE
		private Game game;

		// Use this for initialization
		void Start ()
		{
				game = Camera.main.GetComponent<Game> ();
		}

		public void displayClouds (short pIndex)
		{
				// If displayClouds runs in the same frame as instantiation, Start has not run yet,
				// so the Game reference is fetched here too; without it, moveCloud would skip
				// every animation.
				if (game == null) {
						game = Camera.main.GetComponent<Game> ();
				}
				moveCloud (clouds [0], 0, pIndex);
				moveCloud (clouds [1], 1, pIndex);
				moveCloud (clouds [2], 2, pIndex);
				moveCloud (clouds [3], 3, pIndex);
				Destroy (gameObject, 1);
		}

		//Pass in a cloud sprit renderer and its direction to perform the movement
		private void moveCloud (SpriteRenderer pSprite, short pDirection, short pIndex)
		{
				if (game != null) {
						string moveType = "";
						float moveDistance = 0;
						// Any value other than 0, 1 or 2 is treated as east.
						switch (pDirection) {
						case 0: //north
								moveType = "y";
								moveDistance = 0.8f;
								StartCoroutine (checkBurn (game.board.getSlotAbove (pIndex), pSprite.gameObject));
								break;
						case 1: //south
								moveType = "y";
								moveDistance = -0.8f;
								StartCoroutine (checkBurn (game.board.getSlotBelow (pIndex), pSprite.gameObject));
								break;
						case 2: //west
								moveType = "x";
								moveDistance = -0.8f;
								StartCoroutine (checkBurn (game.board.getSlotLeft (pIndex), pSprite.gameObject));
								break;
						default: //east
								moveType = "x";
								moveDistance = 0.8f;
								StartCoroutine (checkBurn (game.board.getSlotRight (pIndex), pSprite.gameObject));
								break;
						}
						// All three tweens end together: the scale and move take 0.8 seconds, and
						// the fade waits 0.3 seconds and then runs for 0.5 seconds.
						iTween.ScaleFrom (pSprite.gameObject, iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.8f, "easeType", "easeOutCubic"));
						iTween.MoveAdd (pSprite.gameObject, iTween.Hash (moveType, moveDistance, "time", 0.8f, "easeType", "easeOutCubic"));
						iTween.FadeTo (pSprite.gameObject, iTween.Hash ("a", 0f, "time", 0.5f, "delay", 0.3f));
				}
		}

		private IEnumerator checkBurn (Slot pSlot, GameObject cloudGameObject)
		{
				// A null slot means there is no neighbour in that direction, and in that case the
				// cloud is kept.
				yield return new WaitForSeconds (0.1f);
				if (pSlot != null && game.board.slotIsBurnt (pSlot)) {
						Destroy (cloudGameObject.gameObject);
				}
		}
}
