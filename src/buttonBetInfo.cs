/*
 * Badge for the current bet: updateInfo hides it when there is no bet type or value, otherwise
 * shows the type's icon and marks the bet as won or no longer valid; a click opens the bet popup.
 */
using UnityEngine;

public class buttonBetInfo : MonoBehaviour
{
    public SpriteRenderer iconValid;
    public SpriteRenderer iconInValid;
    public Sprite[] allIconsType;
    public ParticleSystem particleValide;

	// Use this for initialization
	void Start ()
    {
       updateInfo();
	}

    public void updateInfo()
    {
        if (BetManager.Instance.BetType == -1)
        {
            // Returns early, so the icons keep whatever state they had.
            gameObject.SetActive(false);
            return;
        }
        if (BetManager.Instance.BetValue <= 0 )
        {
            gameObject.SetActive(false);
            return;
        }
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        // BetType indexes allIconsType, so every type needs a sprite there.
        GetComponent<SpriteRenderer>().sprite = allIconsType[BetManager.Instance.BetType];

        if (BetManager.Instance.BetStillValid)
        {
            if (BetManager.Instance.betIsValid())
            {
                particleValide.Play();
                // The particles spin a full turn every 5 seconds, looping.
                iTween.RotateAdd(particleValide.gameObject, iTween.Hash("z", 360f, "time", 5f, "loopType", "loop"));
                // The punch waits 0.7 s, and its onComplete calls validBet by name to reveal the
                // valid icon.
                iTween.PunchScale(gameObject, iTween.Hash("x", 2f, "y", 2f, "time", 0.5f, "delay" , 0.7f , "onComplete" , "validBet"));
            }
            else
            {
                iconValid.gameObject.SetActive(false);
            }
        }
        else
        {
             iconValid.gameObject.SetActive(false);
        }

        if (BetManager.Instance.BetStillValid == false)
        {
            // Checking activeSelf makes the invalid punch and sound play once, not on every
            // updateInfo call.
            if (iconInValid.gameObject.activeSelf == false)
            {
                iconInValid.gameObject.SetActive(true);
                iTween.PunchScale(gameObject, iTween.Hash("x", 2f, "y", 2f, "time", 1.5f));
                Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.NOTIFICATION);
            }
        }
        else
        {
            iconInValid.gameObject.SetActive(false);
        }
    }

    void validBet()
    {
        iconValid.gameObject.SetActive(true);
        iconValid.color = Color.white;
    }

    void OnMouseUpAsButton()
    {
        Camera.main.GetComponent<Game>().displayPopupBet();
    }
}
