/*
 * Checkbox built on Button: checking shows checkSprite, hides the box's own sprite and plays the
 * press punch.
 */
using UnityEngine;

public class ButtonCheckBox : Button
{
    public SpriteRenderer checkSprite;

	private bool boxChecked = false;
    
    void Start()
    {

    }

    public void setChecked(bool pValue)
    {
        boxChecked = pValue;
        checkSprite.gameObject.SetActive(boxChecked);
        GetComponent<SpriteRenderer>().renderer.enabled = !boxChecked;
        // The collider is enabled first; when checked, the punch's onComplete calls the inherited
        // reActivate, which enables it again.
        GetComponent<BoxCollider2D>().enabled = true;
        if (boxChecked)
        {
            iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0), "time", 0.3f, "onComplete", "reActivate"));
        }
    }

    public bool isChecked()
    {
        return boxChecked;
    }
}
