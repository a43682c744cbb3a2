/*
 * Village menu button with a stretchable title plate; when clicked and no popup is open, it
 * punches, plays the door sound and after 0.3 seconds opens the screen named by action. Start
 * translates the title, sizes the plate and deactivates the object, so it stays hidden until
 * SetActive(true) pops it in with an elastic scale and a spawn sound. An optional exclamation mark
 * wobbles in a loop while shown and is cleared by a click.
 */
using UnityEngine;
using System.Collections;

public class VillageButtonTitle : MonoBehaviour
{
    public TextMesh title;
    public SpriteRenderer bgLeft;
    public SpriteRenderer bgMiddle;
    public SpriteRenderer bgRight;
    public string action;
    public SpriteRenderer exclamationMark;

    Game game;

    // Use this for initialization
    void Start ()
    {
        game = Camera.main.GetComponent<Game>();

        // The text set in the scene is used as the language key and replaced by its translation.
        title.text = LanguageManager.Instance.getString(title.text);
        adaptSize();

        displayExclamationMark(false);
        gameObject.SetActive(false);
    }

    void OnMouseUpAsButton()
    {
        if (!game.isDiplayingPopup())
        {
            iTween.PunchScale(gameObject, iTween.Hash("x", 0.5f, "time", 0.5f));
            game.playSound(SoundManager.SOUND_ID.OPEN_DOOR, Random.Range(0.8f,1));
            StartCoroutine(waitAndExecuteButton());
            displayExclamationMark(false);
        }
    }

    IEnumerator waitAndExecuteButton()
    {
        yield return new WaitForSeconds(0.3f);

        // An unknown action falls back to the game screen, and options does nothing.
        switch (action)
        {
            case "play":
            {
                game.displayGame();
            }
            break;
            case "academy":
            {
                game.displayAcademy();
            }
            break;
            case "stats":
            {
                game.displayStats();
            }
            break;
            case "quests":
            {
                game.displayQuest();
            }
            break;
            case "options":
            {

            }
            break;
            case "bank":
            {
                game.displayBankView();
            }
            break;
            case "shop":
            {
                // Shop opens the inventory over the game view, flags that it was reached from the
                // village and closes the board's inventory button.
                game.initDisplayGame(false);
                game.displayInventory();
                game.getInventory().CameFromVillage = true;
                game.board.btInventory.close();
            }
            break;
            default :
            {
                Camera.main.GetComponent<Game>().displayGame();
            }
            break;
        }
    }

    public void displayExclamationMark(bool pValue)
    {
        if (exclamationMark != null)
        {
            exclamationMark.gameObject.SetActive(pValue);
            if (pValue)
            {
                iTween.PunchScale(exclamationMark.gameObject, iTween.Hash("x", -0.8f, "y", 0.8f, "time", 1f, "delay", 0.5f, "easeType","easeOutElastic", "loopType", "loop"));
            }
        }
    }

    public bool isDisplayingExclamationMark()
    {
        if(exclamationMark != null)
        {
            return exclamationMark.gameObject.activeSelf;
        }
        return false;
    }

    void adaptSize()
    {
        if (title != null)
        {
            // Width follows text length: 10 characters scale the middle piece to 11, and with a
            // 20-pixel texture the right cap sits 11 * 20 / 100 = 2.2 units to its right.
            float lX = title.text.Length * 1.1f;
            bgMiddle.transform.setXScale(lX);
            bgRight.transform.setXLocalPosition(bgMiddle.transform.localPosition.x + lX * bgMiddle.sprite.texture.width / 100);
        }
    }

    public void SetActive(bool pValue)
    {
        gameObject.SetActive(pValue);
        // Stops running tweens, such as a pending scale-in, before the scale is reset.
        iTween.Stop(gameObject);

        if( name.Contains("Play"))
        {
            transform.setXYScale(1.5f, 1.5f);
        }
        else
        {
            transform.setXYScale(1f, 1f);
        }

        if (pValue)
        {
            // The scale-in and the spawn sound share one random delay of 0 to 0.5 seconds, so the
            // buttons appear staggered.
            float t = Random.Range(0f, 0.5f);
            iTween.ScaleFrom(gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.8f, "easeType", "easeOutElastic", "delay", t));
            game.playSoundDelay(SoundManager.SOUND_ID.SPAWN,t);
        }
    }
}
