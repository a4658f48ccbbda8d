using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void GameStarts()
	{
		Assert.Equal("1", Find<UILabel>("UI/Level").text);
	}
}
