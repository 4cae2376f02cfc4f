using Xunit;

public class SmokeTest : GameTest
{
	[Fact]
	public void GameStartsAtHome()
	{
		Assert.Equal("HOME", Scene);
	}
}
