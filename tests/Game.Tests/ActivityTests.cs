using Xunit;

namespace Game.Tests
{
	// Room activities, through the main room's panda toy (returning player: the default activity runs from ~3.6 s).
	public class ActivityTests
	{
		// A sick pet (happiness 1 in the saved mood) refuses the panda.
		private static Play Sick(string script)
		{
			// The first run only leaves saved state behind; the keys are overwritten before
			// Play.Again starts from them, so the next run is a returning player with happiness 1.
			Play.Run("Mainroom", "quit").Saved("isfirstrun", "0").Saved("petmoodstate", "Happiness|1,Hunger|6,Hygiene|7,");
			return Play.Again("Mainroom", script);
		}

		[Fact]
		public void PandaActivityRunsAndTheDefaultComesBack()
		{
			Play play = Play.Returning("Mainroom", "wait 5\ntap Panda\nwait 6\nquit");
			float rub = play.When("anim Pet RubPanda", 5f);
			Assert.True(play.When("anim Pet BlendRun", 5f) > 0f && rub > 0f);
			Assert.True(play.When("sound rubpanda", 5f) > 0f && play.When("sound kissheart", rub) > 0f);
			float end = play.When("anim Panda idle", rub);
			// RubPanda plays for at least 2.9 s before the panda goes back to idle.
			Assert.True(end >= rub + 2.9f);
			Assert.True(play.When("anim Pet BlendWalk", end - 0.1f) > 0f);
		}

		[Fact]
		public void SickPetRefusesThePanda()
		{
			Play play = Sick("wait 5\ntap Panda\nwait 3\nquit");
			float shake = play.When("anim Pet ShakeHead");
			// The refusal sound starts at the same time as the shake.
			Assert.True(shake > 5f && play.When("sound shakehead") == shake);
			Assert.False(play.Has("anim Pet BlendRun") || play.Has("anim Pet RubPanda"));
			Assert.True(play.When("anim Pet BlendWalk", shake) > 0f);
		}

		// The head shake restarts on a second refusal (the walk goes on after it); its sound waits 5 s.
		[Fact]
		public void SecondRefusalShakesAgainWithoutSound()
		{
			Play play = Sick("wait 5\ntap Panda\nwait 3\ntap Panda\nwait 3\nquit");
			Assert.Equal(2, play.All("anim Pet ShakeHead").Count);
			Assert.Single(play.All("sound shakehead"));
			// When(…, 7f) finds the second shake, after the second tap at about 8 s; the walk must
			// follow that one too.
			Assert.True(play.When("anim Pet BlendWalk", play.When("anim Pet ShakeHead", 7f)) > 0f);
		}

		// The dock button, flipped during the activity, cancels it without opening the dock; then it opens the dock again.
		[Fact]
		public void DockButtonCancelsThePanda()
		{
			Play play = Play.Returning("Mainroom", "wait 5\ntap Panda\nwait 0.5\ntap DockButton\nwait 1\nshow DockPanel\ntap DockButton\nwait 1\nshow DockPanel\nquit");
			float cancel = play.When("anim Panda idle", 5.2f);
			// The tap comes at about 5 s and the flip 0.5 s later, so the cancel falls between 5.5
			// and 5.8 s.
			Assert.True(cancel > 5.5f && cancel < 5.8f);
			Assert.True(play.When("anim Pet BlendWalk", cancel - 0.1f) > 0f);
			Assert.False(play.Has("anim Pet RubPanda"));
			// Split(", ")[1] is the panel's y: -7.0 after the flip (the dock stays shut), -4.0
			// after the next tap (the dock is open).
			Assert.Equal(new[] { "-7.0", "-4.0" }, play.All("show DockPanel").ConvertAll(l => l.Split(", ")[1]));
		}
	}
}
