using Xunit;
using static Host;

public class StartTests : SceneTest
{
	[Fact]
	public void StartsOnHomeAndPlayShowsTheGame () {
		StartHoleGame();
		Assert.True(Shown("HomeScene"));
		Assert.False(Shown("GameScene"));

		Tap("HomeScene/btn_play");

		Assert.True(Shown("GameScene"));
		Assert.False(Shown("HomeScene"));
	}
}
