/*
 * Challenges Facebook friends with the popup's weapon name and price, logging in first if needed.
 */
using UnityEngine;
using Facebook;

public class buttonChallengeWeaponFacebook : MonoBehaviour
{
    public PopupWeapon popupWeapon;

    void OnMouseUpAsButton()
    {
        if (FB.IsLoggedIn == false)
        {
            FB.Login("email, publish_actions", loginCallBack);
        }
        else
        {
            challengeToFacebook();
        }
    }

    void loginCallBack(FBResult result)
    {
        if(result != null)
        {
            // Only a null result stops the challenge; the result is not checked further.
            challengeToFacebook();
        }
    }

    void challengeToFacebook()
    {
        Camera.main.GetComponent<Game>().challengeWeaponFacebook(popupWeapon.weaponName.text, popupWeapon.priceValue.getValue());
    }
}
