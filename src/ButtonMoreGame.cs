/*
 * Opens the configured url 0.3 seconds after a click, from a coroutine on this object.
 */
using UnityEngine;
using System.Collections;

public class ButtonMoreGame : Button
{
    public string url;

    void OnMouseUpAsButton()
    {
        StartCoroutine(waitAndExecute());
    }

    IEnumerator waitAndExecute()
    {
        yield return new WaitForSeconds(0.3f);
        Application.OpenURL(url);
    }
}
