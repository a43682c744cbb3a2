/*
 * Hides its full-screen ad view when clicked.
 */
using UnityEngine;

public class ButtonFullAdsNext : MonoBehaviour
{
    Game game;
    public FullAdView parent;

	void OnMouseUpAsButton()
    {
        parent.hide();
    }
}
