// The data tables and the strings, read through the game's own screens.
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void XpTableGivesTheLevelAndItsRankInFileOrder()
	{
		// xpData: the comment line is skipped, the thresholds read in file order (280 reaches level 3).
		Play.Veteran(",\"xp\":300");
		Play.Do("click MainTitle", "wait 5");
		string village = GameHost.Show(GameHost.Find("Village"));
		Assert.True(village.Contains("levelText: 3"), village);
		Assert.Contains("blackSmithRank: " + LanguageManager.Instance.getStringArray("blacksmith_rank[]", 0), village);
		Assert.Empty(Engine.Errors);
	}
}
