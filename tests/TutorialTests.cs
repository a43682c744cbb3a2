// The start to the forge board, and the tutorial: its popups, its undo, back navigation.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void VeteranReachesTheBoardWithTheGunLoaded()
	{
		Play.Veteran();
		Play.ToBoard();
		Assert.Null(Game.Instance.currentPopup);
		string shown = Play.Do("show gameViewPrefab(Clone)");
		Assert.Contains("goldValue: 0", shown);
		Assert.Contains("scoreValue: 0", shown);
		Assert.True(Game.Instance.board.mineralGun.isLaunchEnable());
		Assert.All(Game.Instance.board.mineralGun.mineralsQueue, m => Assert.True(m.getNature() > 0));
		Assert.Empty(Engine.Errors);
	}
}
