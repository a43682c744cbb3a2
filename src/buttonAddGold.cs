/*
 * Opens the gold popup 0.3 seconds after a click, unless a popup is already showing at that
 * moment.
 */
using UnityEngine;
using System.Collections;

public class buttonAddGold : MonoBehaviour {

    void OnMouseUpAsButton()
    {
        StartCoroutine(waitAndExecute());
    }

    IEnumerator waitAndExecute()
    {
        yield return new WaitForSeconds(0.3f);
        if (Camera.main.GetComponent<Game>().currentPopup == null)
        {
            Camera.main.GetComponent<Game>().displayGoldPopup();
        }
    }
}
