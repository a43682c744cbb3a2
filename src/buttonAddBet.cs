/*
 * Steps the bet shown in a bet popup by betAddQte, clamps it and passes it on to the popup.
 */
using UnityEngine;

public class buttonAddBet : MonoBehaviour
{
    public int betAddQte;
    public IncrementalText betAmount;
    public PopupBetInit parentPopup;

	// Use this for initialization
    void Start()
    {
    }

    void OnMouseUpAsButton()
    {
        int lValue = betAmount.getValue();
        lValue += betAddQte;

        // The floor is MINIMUM_BET, lowered to the player's gold if they own less; the caps are
        // the gold owned and then MAXIMUM_BET, applied last. E.g. with 30 gold and a higher
        // minimum, any step ends at 30 unless MAXIMUM_BET is lower.
        int lMinimum = PopupBetInit.MINIMUM_BET;
        if (lMinimum > PlayerInfo.Instance.getGold())
        {
            lMinimum = PlayerInfo.Instance.getGold();
        }
        if (lValue < lMinimum)
        {
            lValue = lMinimum;
        }

        if (lValue > PlayerInfo.Instance.getGold())
        {
            lValue = PlayerInfo.Instance.getGold();
        }

        if (lValue > PopupBetInit.MAXIMUM_BET)
        {
            lValue = PopupBetInit.MAXIMUM_BET;
        }
        betAmount.setTextDirect(lValue);
		iTween.PunchScale(betAmount.gameObject , iTween.Hash("y",0.05f , "time" , 0.3f));
        parentPopup.updateGoldValueFromBet(lValue);
		Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
    }
   

}
