/*
 * Gives a sprite button press feedback: a click while active disables its collider, punches its
 * scale for 0.3 s and plays any attached AudioSource, and iTween's onComplete then calls
 * reActivate to enable the collider again.
 */
using UnityEngine;

public class Button : MonoBehaviour 
{
    private bool mActive = true;

    void OnMouseUpAsButton()
    {
        if (mActive)
        {
            GetComponent<BoxCollider2D>().enabled = false;
            iTween.PunchScale(gameObject,iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0), "time", 0.3f, "onComplete","reActivate"));
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }


    public void reActivate()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void setActive(bool pValue)
    {
        // Inactive blocks clicks through mActive as well as through the collider.
        mActive = pValue;
        GetComponent<BoxCollider2D>().enabled = pValue;
        if( gameObject.activeSelf)
        {
            TransformUtils.setDisplay(transform, pValue);
        }
   
    }
}
