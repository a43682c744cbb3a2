// The data tables and the strings, read through the game's own databases and screens.
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>A player with that much xp past the tutorial, at the village.</summary>
	static string Village(int xp)
	{
		Play.Veteran(",\"xp\":" + xp);
		Play.Do("click MainTitle", "wait 5");
		return GameHost.Show(GameHost.Find("Village"));
	}

	[Fact]
	public void XpTableGivesTheLevelAndItsRankInFileOrder()
	{
		// xpData: the comment line is skipped, the thresholds read in file order (280 reaches level 3).
		string village = Village(300);
		Assert.True(village.Contains("levelText: 3"), village);
		Assert.Contains("blackSmithRank: " + LanguageManager.Instance.getStringArray("blacksmith_rank[]", 0), village);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TableRowsKeepTheirEmptyCells()
	{
		Play.Veteran();
		// A guard's row: the unused column 6 is an empty cell, and the season still stands in column 13.
		Assert.Equal("", HerosDataBase.Instance.getHerosDataValueFromIndex(0, 6));
		Assert.Equal("0", HerosDataBase.Instance.getHerosDataValueFromIndex(0, 13));
		Assert.Equal(24, HerosDataBase.Instance.getNbHeros());
	}

	[Fact]
	public void StringsShowPlainAndArrayKeysAndGiveBackAMissingKey()
	{
		string village = Village(0);
		Assert.Contains("title: " + LanguageManager.Instance.getString("play"), village);
		Assert.NotEqual("play", LanguageManager.Instance.getString("play"));
		Assert.Equal("Already said", LanguageManager.Instance.getString("Already said"));
	}
}
