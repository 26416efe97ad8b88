/*
 * Checks that a fresh start reaches the main menu with its buttons, zero coins and three filled-in
 * challenges. It then checks that a second run on the same host shows the same challenges.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FreshStartShowsTheMainMenuAndKeepsItsChallenges()
		{
			using (var host = new Host())
			{
				string first = host.Run("wait 8; show");
				Assert.Contains("Quality: ", first);
				Assert.Contains("AdMob: MobFullscreenFailed", first);
				Assert.DoesNotContain("Exception", first);
				foreach (string button in new[] { "start", "options", "shop", "gameCenter", "likeUs", "weldedex", "games" })
					Assert.Contains("button MenuController/MainMenu/" + button, first);
				Assert.Equal("0", Host.Label(first, "MainMenu/coins"));
				string[] challenges = new string[3];
				for (int i = 0; i < 3; i++)
				{
					challenges[i] = Host.Label(first, "Challenge" + (i + 1) + "/description");
					Assert.False(string.IsNullOrEmpty(challenges[i]));
					Assert.NotNull(Host.Label(first, "Challenge" + (i + 1) + "/prize"));
				}

				// Seed 99 differs from the first run's seed, yet each description must match, so
				// the challenges are not rerolled by the seed.
				string second = host.Run("wait 8; show", seed: 99);
				for (int i = 0; i < 3; i++)
					Assert.Equal(challenges[i], Host.Label(second, "Challenge" + (i + 1) + "/description"));
			}
		}
	}
}
