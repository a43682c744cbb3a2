/*
 * Shows the bet BetManager holds, once, in Start. When its type is zero or above, the popup fills
 * in the description and earning value and copies the sprite of the board's bet button; otherwise
 * every field keeps its scene value.
 */
using UnityEngine;

public class PopupBet: MonoBehaviour
{
		public TextMesh betTypeText;
		public IncrementalText betEarningValueText;
		private short betType;
		public SpriteRenderer statusIcon;
		public Sprite badStatusSprite;
		public SpriteRenderer typeIcon;

		// Use this for initialization
		void Start ()
		{
				short lBetType = BetManager.Instance.BetType;
				if (lBetType >= 0) {
						int lBetValue = BetManager.Instance.BetValue;
						short lBetState = BetManager.Instance.BetState;
						betTypeText.text = LanguageManager.Instance.getStringArray ("bet_desc[]", lBetType);
						betEarningValueText.setTextDirect (lBetValue);;
						// State 0 swaps in the bad-status sprite and -1 tints the icon black; any
						// other state leaves the icon as it is.
						if (lBetState == 0) {
								statusIcon.sprite = badStatusSprite;
						}
            
						else if (lBetState == -1) {
								statusIcon.color = Color.black;
						}
            
						typeIcon.sprite = Camera.main.GetComponent<Game> ().board.btBetInfo.GetComponent<SpriteRenderer> ().sprite;
            
				}

		}
}
