// The services past the village's options and bank: the interstitial between days and the banner,
// the Facebook feed, screenshot and challenge, Google Play sign-in with its cloud copy, the
// achievements and leaderboard, the cloud save's cadence and conflict rule.
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using ChartboostSDK;
using Soomla.Store;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Waits half a second so the text message has appeared, then returns its fields.
	/// </summary>
	static string Message() { return Play.Do("wait 0.5", "show textMessagePrefab(Clone)"); }

	[Fact]
	public void InterstitialBetweenDaysAndBannerOnlyWhenAdsAreOn()
	{
		// The same day is played with ads on and then off; each pass calls Day anew, so no prefs
		// carry over between passes.
		foreach (bool ads in new[] { true, false })
		{
			// The guard (no gift from him at the recap) on day 5.
			CustomersTests.Day(3, "{\"id\":1,\"pos\":0}");
			// A level 3 player (ads unlocked), on the same day.
			SimpleJSON.JSONNode save = SimpleJSON.JSON.Parse(PlayerPrefs.GetString("blacksmithData"));
			// Level 3 XP, with the unlock prompts marked as seen, written back before the restart
			// reads it.
			save["xp"].AsInt = 300;
			foreach (string seen in new[] { "bContract", "korek", "bShop" }) save[seen].AsBool = true;
			PlayerPrefs.SetString("blacksmithData", save.ToString());
			// Ads are off once the no-ads item is owned (a purchase raised here; other tests may have raised one).
			StoreInventory.TakeItem(PuzzleForgeStoreAssets.NO_ADDS.ID, StoreInventory.GetItemBalance(PuzzleForgeStoreAssets.NO_ADDS.ID));
			if (!ads) StoreEvents.RaiseMarketPurchase(PuzzleForgeStoreAssets.NO_ADDS);
			Play.Restart();
			Play.ToBoard();
			// The handler counts interstitial closes during this day only; it is removed
			// afterwards so it cannot count later tests.
			int shown = 0;
			System.Action<CBLocation> count = l => shown++;
			Chartboost.didCloseInterstitial += count;
			Weapon w = CustomersTests.Forge(Constants.WEAPON_ID.SWORD);
			Play.Do("drag " + w.name + " Npc1(Clone)", "wait 15", "click btRecapNext", "wait 10");
			Chartboost.didCloseInterstitial -= count;
			Assert.Equal(ads ? 1 : 0, shown);
			Assert.Equal(6, Game.Instance.session.getId());
			Assert.NotNull(GameHost.Find("btPlay"));
			Assert.Null(GameHost.Find("fullAdView(Clone)"));
			// bannerView is private, so it is read by reflection; it is set only when ads are on.
			object banner = typeof(GameView).GetField("bannerView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Instance.getGameView());
			Assert.Equal(ads, banner != null);
			Assert.Empty(Engine.Errors);
		}
		// Removes the no-ads item bought in the ads-off pass.
		StoreInventory.TakeItem(PuzzleForgeStoreAssets.NO_ADDS.ID, 1);
	}

	[Fact]
	public void FacebookFeedScoreAfterTheGameOver()
	{
		FB.Logout();
		CustomersTests.Day(1, 1);
		Game.Instance.updateTurn();
		Play.Do("wait 15", "click btRecapNext", "wait 3", "click buttonFeedScoreToFacebook");
		Assert.True(FB.IsLoggedIn);
		Assert.Contains("message: " + LanguageManager.Instance.getString("missive_sent"), Message());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FacebookWeaponScreenshotAndChallenge()
	{
		CustomersTests.Day(3, 5);
		Weapon w = CustomersTests.Forge(Constants.WEAPON_ID.SWORD);
		Play.Do("click " + w.name, "wait 0.5", "click buttonScreenFacebook");
		Assert.Contains("message: " + LanguageManager.Instance.getString("picture_sent"), Message());
		Play.Do("wait 5", "click buttonChallengeWeaponFacebook");
		Assert.Contains("message: " + LanguageManager.Instance.getString("missive_sent"), Message());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GooglePlaySignInTakesTheCloudCopyWithMoreProgress()
	{
		// Another phone, signed in, leaves a copy with more progress in the cloud.
		PlayGamesPlatform.ClearSlots();
		// The first phone is signed in, with 3000 XP and nine mineral crafts, and a 700 high score
		// is set; saveGame(true) sends it to the cloud slot.
		VillageTests.Village(500, 0, extra: ",\"nbMineralCraft\":9", xp: 3000, signedIn: true);
		Play.Do("click btPlay", "wait 3");
		PlayerInfo.Instance.checkAndsetHighScore(700);
		Game.Instance.saveGame(true);
		Play.Do("wait 1");
		((PlayGamesPlatform)Social.Active).SignOut();
		// The second phone has the default XP and is not signed in.
		VillageTests.Village(500, 0);
		Play.Do("click buttonGooglePlay", "wait 1", "click buttonGoogleOk", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("logOnGooglePlay"));
		Play.Do("click buttonGoogleSynchroDone");
		// Finishing the sync asks the app to quit; the restart then loads the cloud copy, and the
		// sign-in button is gone.
		Assert.True(Engine.QuitRequested);
		Play.Restart();
		Play.Do("click MainTitle", "wait 5");
		Assert.Equal(3000, Blacksmith.Instance.getXp());
		Assert.Equal(700, PlayerInfo.Instance.getHighScore());
		Assert.Null(GameHost.Find("buttonGooglePlay"));
		Assert.Empty(Engine.Errors);
		PlayGamesPlatform.ClearSlots();
	}

	[Fact]
	public void AchievementsSignInFirstThenLeaderboard()
	{
		VillageTests.Village(500, 0, signedIn: true);
		((PlayGamesPlatform)Social.Active).SignOut();
		Play.Do("click buttonShowAchievements", "wait 1");
		Assert.True(Social.localUser.authenticated);
		Play.Do("click buttonShowHighscore", "wait 1");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloudSaveEveryFifthSaveOfAStartedGame()
	{
		VillageTests.Village(500, 0, signedIn: true);
		Play.Do("click btPlay", "wait 3");
		Game.Instance.hideSaveInTheCloudIcon();
		List<int> uploads = new List<int>();
		for (int i = 0; i < 10; i++)
		{
			Game.Instance.saveGame(false);
			// Two frames after each save give an upload time to show the cloud icon, which is
			// hidden again before the next save.
			Engine.Frame(); Engine.Frame();
			if (Game.Instance.saveInTheCloudIcon.gameObject.activeSelf) uploads.Add(i);
			Game.Instance.hideSaveInTheCloudIcon();
		}
		// Ten saves give exactly two uploads, five saves apart.
		Assert.Equal(2, uploads.Count);
		Assert.Equal(5, uploads[1] - uploads[0]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloudConflictKeepsTheCopyWithMoreProgress()
	{
		// Local progress is xp 500 and score 40. A server copy with more XP wins (900 against
		// 500); with equal XP the higher score wins (90 against 40). The server copies with 100
		// XP, or with 500 XP and score 10, lose, and the very local array is returned.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("blacksmithData", "{\"xp\":500}");
		PlayerPrefs.SetString("gameData", "{\"score\":40}");
		GooglePlayCloudManager cloud = new GooglePlayCloudManager();
		byte[] local = Encoding.ASCII.GetBytes("local");
		foreach (string server in new[] { "{\"blacksmithData\":{\"xp\":900},\"gameData\":{\"score\":0}}", "{\"blacksmithData\":{\"xp\":500},\"gameData\":{\"score\":90}}" })
			Assert.Equal(server, Encoding.ASCII.GetString(cloud.OnStateConflict(0, local, Encoding.ASCII.GetBytes(server))));
		foreach (string server in new[] { "{\"blacksmithData\":{\"xp\":100},\"gameData\":{\"score\":90}}", "{\"blacksmithData\":{\"xp\":500},\"gameData\":{\"score\":10}}" })
			Assert.Same(local, cloud.OnStateConflict(0, local, Encoding.ASCII.GetBytes(server)));
	}
}
