// The start: the splash scene loads the game scene, and the title waits for its click.
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashLoadsTheGameSceneAndTheTitleWaits()
	{
		Play.Fresh();
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Game.Instance);
		Assert.NotNull(GameHost.Find("MainTitle"));
		Assert.False(Game.Instance.isLoaded);
		Assert.Empty(Engine.Errors);
	}
}
