// The services' editor values: the close button of the full-screen ad, the Facebook buttons of the
// weapon card (screenshot, challenge) and of the game over screen (feed score), the village's
// Google Play, achievements and leaderboard buttons, and the buttons of the Google Play popups.
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorServices()
	{
		// The weapon card is a popup: its screenshot is the popup's size.
		SceneFill.Carries["PopupWeapon"] = new[] { typeof(Popup) };
	}

	static partial void BuildServices(Game game)
	{
		ScreenManager screens = game.GetComponent<ScreenManager>();
		Child<ButtonFullAdsNext>(screens.fullAdView, "ButtonFullAdsNext").parent = screens.fullAdView;
		Child<buttonScreenFacebook>(game.popupWeaponPrefab, "buttonScreenFacebook").popupWeapon = game.popupWeaponPrefab;
		Child<buttonChallengeWeaponFacebook>(game.popupWeaponPrefab, "buttonChallengeWeaponFacebook").popupWeapon = game.popupWeaponPrefab;
		Child<buttonFeedScoreToFacebook>(screens.gameoverPrefab, "buttonFeedScoreToFacebook");
		Child<buttonGooglePlay>(game.village, "buttonGooglePlay");
		Child<buttonShowAchievements>(game.village, "buttonShowAchievements");
		Child<buttonShowHighscore>(game.village, "buttonShowHighscore");
		Child<buttonGoogleOk>(game.popupGooglePlayPrefab, "buttonGoogleOk").parentPopup = game.popupGooglePlayPrefab;
		Child<buttonGoogleSynchroDone>(game.popupGoogleSynchroDonePrefab, "buttonGoogleSynchroDone");
	}
}
