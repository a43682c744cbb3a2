/*
 * Bottom-bar button that opens the gem popup 0.3 s after a click if no popup is showing.
 */
using UnityEngine;
using System.Collections;

public class buttonAddGem : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Placed 1.55 units above the camera's bottom border at Start.
        TransformExtension.setYPosition(transform, TuesdayCamera.getYBottomBorder() + 1.55f);
	}
	
    void OnMouseUpAsButton()
    {
        StartCoroutine(waitAndExecute());	
    }

    IEnumerator waitAndExecute()
    {
        yield return new WaitForSeconds(0.3f);
        Game game = Camera.main.GetComponent<Game>();

        if (game.currentPopup == null)
        {
            game.displayGemPopup();
        }
    }
}
