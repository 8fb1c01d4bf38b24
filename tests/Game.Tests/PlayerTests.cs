using Xunit;

namespace Game.Tests
{
	public class PlayerTests
	{
		[Fact]
		public void UnknownSceneIsReported()
		{
			Play play = Play.Run("NoSuchScene", "");
			Assert.NotEqual(0, play.exitCode);
			Assert.True(play.Has("unknown scene NoSuchScene"));
		}
	}
}
