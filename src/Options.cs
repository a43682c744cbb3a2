/*
 * Drives the options panel. Start sets the three checkboxes from the current music, sound and
 * battery-saving settings, and handleButton routes every option button by its action name. Each
 * toggle flips its checkbox first and then passes the new state on, so the box and the stored
 * setting stay in step. The other actions restore purchases, open external pages, log out of the
 * social account, show more games or slide in the credits popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using ChartboostSDK;

/// <summary>
/// Options du jeu(bouton et panneau), son, battery, crédits.
/// </summary>
public class Options : MonoBehaviour
{
    private SoundManager soundManager;
    private Game game;
    public Popup creditPopup;
    public ButtonCheckBox musicButton, soundButton, batteryButton;
    private static Dictionary<string, int> mg;

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start()
    {
        game = Game.Instance;
        soundManager = game.musicManager;

        musicButton.setChecked(soundManager.isMusicActive());
        soundButton.setChecked(soundManager.isSoundActive());
        batteryButton.setChecked(PlayerInfo.Instance.IsBatteryConserve());
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Handles les boutons des options
    /// </summary>
    /// <param name="pButtonActionName">Button action name.</param>
    public void handleButton(string pButtonActionName)
    {
        switch (pButtonActionName)
        {
            case "sound":
                soundButton.setChecked(!soundButton.isChecked());
                soundManager.setSoundActive(soundButton.isChecked());
                break;
            case "music":
                musicButton.setChecked(!musicButton.isChecked());
                soundManager.setMusicActive(musicButton.isChecked());
                break;
            case "battery":
                batteryButton.setChecked(!batteryButton.isChecked());
                PlayerInfo.Instance.setBatteryConserve(batteryButton.isChecked());
                // The frame-rate limit is checked again right after the flag changes, so the new
                // setting takes effect at once.
                PlayerInfo.Instance.checkLimitFrameRate();
                break;
            case "restore":
                SoomlaStore.RestoreTransactions();
                break;
            case "www":
                Application.OpenURL("http://www.studio.example");
                break;
            case "twitter":
                Application.OpenURL("https://twitter.com/ExampleStudio");
                break;
            case "facebook":
                Application.OpenURL("https://www.facebook.com/examplestudio");
                break;
            case "facebook_connection":
                FB.Logout();
                game.displayTextMessage(LanguageManager.Instance.getString("facebook_deconnect"));
                break;
            case "more_games":
                Chartboost.showMoreApps(CBLocation.Default);
                break;
            case "team":
                // The credits popup is created at the camera's centre and registered as the
                // current popup. It slides in from 10 units to the left over half a second, and
                // the dimmed background is shown behind it.
                Popup credit = (Popup)Instantiate(creditPopup, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0), Quaternion.identity);
                game.currentPopup = credit.transform;
                iTween.MoveFrom(credit.gameObject, iTween.Hash("x", Camera.main.transform.position.x - 10, "time", 0.5f));
                game.displayBlackTransparentBG();
                break;
        }
    }
}
