/*
 * Checks that the player reports an unknown scene with a nonzero exit code, and that each command
 * it can't carry out prints an error line while the run goes on to exit with zero.
 */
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

		[Fact]
		public void CommandsThatCannotBeCarriedOutAreReportedAndTheRunGoesOn()
		{
			Play play = Play.Returning("Mainroom", "tap\nwait x\nshow PetHead\ndrag Pet\nshow Pet\nquit");

			Assert.Equal(0, play.exitCode);
			Assert.True(play.Has("error tap needs an object or a point"));
			Assert.True(play.Has("error not a number: x"));
			Assert.True(play.Has("error no object PetHead"));
			Assert.True(play.Has("error drag needs an object or a point"));
			Assert.True(play.Has("show Pet active True"));
		}
	}
}
