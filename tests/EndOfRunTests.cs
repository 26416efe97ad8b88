/*
 * Plays whole runs through Host and checks what they leave behind: the printed output, the screens
 * that show dumps, the x positions that where reports, and the stored prefs. Each test can seed
 * prefs with SetPrefs and then runs a script of the Player commands, joined by "; ". The script
 * starts with wait 8 and click start, and later steps are timed against a death that comes about
 * 7.5 s into a run. Clean guards every script, and then the test checks the screens, read in the
 * order of their show commands, and the prefs through Pref.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Death, second chance, the end of a run, Try Again, pause and challenges, played through the host.
	/// A plain run drives into the traffic of its lane and dies about 7.5 s after the start.
	/// </summary>
	public class EndOfRunTests
	{
		/// <summary>
		/// 8.5 s is one second past the roughly 7.5 s death, so the command after Die always meets
		/// a dead car.
		/// </summary>
		const string Die = "wait 8.5";
		/// <summary>
		/// Prefix for where paths, e.g. Panel + "Challenge3/new" gives
		/// "MenuController/ChallengesPanel/Anchor/Challenge3/new".
		/// </summary>
		const string Panel = "MenuController/ChallengesPanel/Anchor/";

		/// <summary>The x of each "where NAME", in order.</summary>
		static List<float> Xs(string output, string name)
		{
			// p[0] is the x of each position, so Xs(output, "Player")[1] is the x from the second
			// "where Player" line.
			return Host.Where(output, name).Select(p => p[0]).ToList();
		}

		static void Clean(string output)
		{
			// Fails on any printed exception (Debug.LogException prints "Exception: ...") and on
			// any click or tap whose target was not found (Player prints "NAME: no such button").
			Assert.DoesNotContain("Exception", output);
			Assert.DoesNotContain("no such button", output);
		}

		[Fact]
		public void DeathStopsTheCarAndBringsTheHelicopterIn()
		{
			using (var host = new Host())
			{
				// The first pair of where lines comes 6 s after start, while the car still runs.
				// The second pair comes 11 s after start, after the death. The last where, 1 s
				// later, checks that the car stays put.
				string output = host.Run("wait 8; click start; wait 6; where Player; where Heli01(Clone); wait 5; where Player; where Heli01(Clone); wait 1; where Player");
				Clean(output);
				List<float> player = Xs(output, "Player"), heli = Xs(output, "Heli01(Clone)");
				Assert.True(heli[0] < player[0] - 15, "the helicopter trails the running car");
				Assert.True(heli[1] > player[1] - 10, "the helicopter comes in over the dead car");
				// The same x one second apart means the dead car has stopped.
				Assert.Equal(player[1], player[2]);
				Assert.Matches("Heyzap: submit score [0-9]+ meters", output);
			}
		}

		[Fact]
		public void SecondChanceFromStockOrForCoinsRevivesOncePerRun()
		{
			using (var host = new Host())
			{
				// One second chance in stock and 650 coins.
				host.SetPrefs("SecondChance=1; TotalCoins=650");
				// pausing during the countdown and continuing spends no second chance of its own
				string output = host.Run("wait 8; click start; " + Die + "; show; click HUD/pause; wait 0.5; click Pause/Continue; wait 0.1; "
					+ "click HUD/secondChance; wait 1; show; wait 12; show; "
					+ "click tryAgain; " + Die + "; show; wait 4; show; click tryAgain; " + Die + "; click HUD/secondChance; wait 12; show");
				// s[0] is the first death, s[1] is 1 s after the revive, and s[2] is the second
				// death in that run. s[3] is the next run's death, and s[4] comes 4 s later with
				// the offer left alone. s[5] comes after buying a chance in the third run.
				Clean(output);
				string[] s = Host.Screens(output);
				Assert.Contains("secondChance/useLabel: Use second chance", s[0]);
				Assert.Contains("button MenuController/HUD/secondChance", s[0]);
				Assert.Contains("HUD/hp: 0", s[0]);
				Assert.Contains("HUD/hp: 100", s[1]);
				Assert.DoesNotContain("secondChance", s[1]);
				// The distance after the revive is larger than at the death, so the revive carries
				// the run on instead of restarting it.
				Assert.True(int.Parse(Host.Label(s[1], "HUD/distance").Replace(" m", "")) > int.Parse(Host.Label(s[0], "HUD/distance").Replace(" m", "")));
				// the last chance in stock costs no coins; a second death in the run ends it without another offer
				Assert.Equal("650", Host.Label(s[2], "TryAgain/totalCoins"));
				Assert.Contains("secondChance/buyLabel: Second chance: 300 coins", s[3]);
				Assert.Equal("650", Host.Label(s[4], "TryAgain/totalCoins"));
				// 650 minus the 300 shown in the offer gives 350.
				Assert.Equal("350", Host.Label(s[5], "TryAgain/totalCoins"));
				Assert.Equal(0, host.Pref("SecondChance"));
				Assert.Equal(350, host.Pref("TotalCoins"));
			}
		}

		[Fact]
		public void EndOfRunPaysChallengesKeepsTotalsAndOffersTheShopEveryFifthThenTenthEnd()
		{
			using (var host = new Host())
			{
				// Seeds challenge ids 3, 10 and 13 and puts DistanceInGame3 50 m short of 20000. A
				// run longer than 50 m completes that challenge.
				host.SetPrefs("TotalCoins=2500; MaxDistance=100; Challenge1=3; Challenge2=10; Challenge3=13; DistanceInGame3=19950; CrashCarInGame10=4");
				string again = "click tryAgain; wait 12; ";
				string output = host.Run("wait 8; click start; wait 16; show; where " + Panel + "Challenge3/new; "
					+ again + again + again + again + "show; click GoToUpgrades; wait 1; show; click ShopScroll/Back; click Shop/Back; wait 8; "
					+ "click start; wait 12; " + again + again + again + again + "show; click Cancel; wait 1; show");
				Clean(output);
				string[] s = Host.Screens(output);
				Assert.Contains("Awarded 100 coins - alive", output);
				Assert.Contains("Awarded 100 coins - dead", output);
				string best = Host.Label(s[0], "TryAgain/distance");
				Assert.Equal(best, Host.Label(s[0], "TryAgain/maxDistance"));
				Assert.Equal("100", Host.Label(s[0], "TryAgain/coins"));
				// The seeded 2500 plus the two logged awards of 100 gives 2700.
				Assert.Equal("2700", Host.Label(s[0], "TryAgain/totalCoins"));
				// the unfinished challenge moved up, two new ones slid in under it
				Assert.Equal("Buy any car upgrade.", Host.Label(s[0], "Challenge3/description"));
				Assert.Contains("where " + Panel + "Challenge3/new: not found", output);
				// Challenge 13, left unfinished, moved from the third slot to the first.
				Assert.Equal(13, host.Pref("Challenge1"));
				// Exactly one score submission is logged across all ten ends of the script.
				Assert.Single(Regex.Matches(output, "Heyzap: submit score"));
				Assert.Contains("infoUpgrades/text: Upgrade your car in the shop!", s[1]);
				Assert.Contains("Going To Upgrades", output);
				Assert.Contains("button MenuController/ShopScroll/Back", s[2]);
				Assert.Contains("infoCars/text: Get a faster car in the shop!", s[3]);
				Assert.Contains("ShopInfo Cancelled", output);
				Assert.Equal("2700", Host.Label(s[4], "TryAgain/totalCoins"));
				// The pref stores the best as a bare number, and the label adds "m".
				Assert.Equal(best, host.Pref("MaxDistance") + "m");
				Assert.Equal(2700, host.Pref("TotalCoins"));
			}
		}

		[Fact]
		public void TryAgainButtonsLeadToLeaderboardShopMenuAndANewRun()
		{
			using (var host = new Host())
			{
				// s[0] is the shop opened from Try Again, and s[1] is the menu after Shop/Back.
				// s[2] is the menu reached through TryAgain/Menu, and s[3] is half a second into a
				// new run started by tryAgain.
				string output = host.Run("wait 8; click start; wait 10; click friendGC; click TryAgain/shop; wait 1; show; click Shop/Back; wait 8; show; "
					+ "click start; wait 10; click TryAgain/Menu; wait 1; show; click start; wait 10; click TryAgain/tryAgain; wait 0.5; show");
				Clean(output);
				string[] s = Host.Screens(output);
				Assert.Contains("Heyzap: would show leaderboard leaderboard_distance", output);
				Assert.Contains("button MenuController/Shop/buyCars", s[0]);
				Assert.Contains("button MenuController/MainMenu/start", s[1]);
				Assert.Contains("button MenuController/MainMenu/start", s[2]);
				Assert.NotNull(Host.Label(s[2], "Challenge1/description"));
				// No line of the new run's screen names the Try Again panel, and the HUD pause
				// button is back.
				Assert.DoesNotContain("TryAgain", s[3]);
				Assert.Contains("button MenuController/HUD/pause", s[3]);
			}
		}

		[Fact]
		public void PauseStopsTimeContinueResumesAndMenuEndsTheRun()
		{
			using (var host = new Host())
			{
				host.SetPrefs("TotalCoins=40; MaxDistance=500");
				// The pause comes 3 s in, before the death. The two where lines, 5 s apart,
				// bracket a paused stretch.
				string output = host.Run("wait 8; click start; wait 3; click pause; where Player; wait 5; where Player; show; "
					+ "click Pause/Continue; wait 1; show; click pause; click Pause/Menu; wait 2; show");
				Clean(output);
				string[] s = Host.Screens(output);
				List<float> player = Xs(output, "Player");
				// The car did not move while paused.
				Assert.Equal(player[0], player[1]);
				int paused = int.Parse(Host.Label(s[0], "Pause/distance").Replace("m", ""));
				Assert.Equal("500m", Host.Label(s[0], "Pause/maxDistance"));
				Assert.Equal("0", Host.Label(s[0], "Pause/coins"));
				Assert.Equal("40", Host.Label(s[0], "Pause/totalCoins"));
				Assert.NotNull(Host.Label(s[0], "Challenge1/description"));
				// The distance grows again once Continue is clicked.
				Assert.True(int.Parse(Host.Label(s[1], "HUD/distance").Replace(" m", "")) > paused);
				Assert.Contains("button MenuController/MainMenu/start", s[2]);
				Assert.NotNull(Host.Label(s[2], "Challenge1/description"));
				// Leaving through Pause/Menu changes neither stored value.
				Assert.Equal(500, host.Pref("MaxDistance"));
				Assert.Equal(40, host.Pref("TotalCoins"));
			}
		}

		[Fact]
		public void ChallengesPersistAddUpOverRunsAndCompleteInRunAndInTheShop()
		{
			using (var host = new Host())
			{
				host.SetPrefs("Challenge1=3; Challenge2=10; Challenge3=13; DistanceInGame3=19850; TotalCoins=1000");
				// 12 s in one run takes DistanceInGame3 from 19850 to 19956, a 106 m run, which
				// leaves 44 m to 20000.
				string first = host.Run("wait 8; click start; wait 12; show");
				Clean(first);
				Assert.Equal("Make 20000 meters in the game (44 to go).", Host.Label(first, "Challenge1/description"));
				Assert.Equal(19956, host.Pref("DistanceInGame3"));

				// s[0] is the menu before starting, showing the stored progress. s[1] comes 4 s
				// into the run, once the 44 m are covered. s[2] comes after buying upgrades0 in
				// the shop, which completes "Buy any car upgrade.".
				string second = host.Run("wait 8; show; click start; wait 4; show; wait 14; click TryAgain/shop; click buyUpgrades; wait 1; click upgrades0; wait 0.5; show");
				Clean(second);
				string[] s = Host.Screens(second);
				Assert.Equal("Make 20000 meters in the game (44 to go).", Host.Label(s[0], "Challenge1/description"));
				Assert.Equal("Buy any car upgrade.", Host.Label(s[0], "Challenge3/description"));
				Assert.Equal("Make 20000 meters in the game.", Host.Label(s[1], "ChallengeCompleted/challenge/description"));
				Assert.Equal("100", Host.Label(s[1], "ChallengeCompleted/challenge/coins"));
				Assert.Equal("Challenge Completed!", Host.Label(s[1], "HUD/bonusLabel"));
				Assert.Contains("Awarded 100 coins - alive", second);
				Assert.Equal("Buy any car upgrade.", Host.Label(s[2], "ChallengeCompleted/challenge/description"));
				Assert.Equal(1, host.Pref("StatusBuyAnyUpgrade13"));
				Assert.Equal(1, host.Pref("StatusDistanceInGame3"));
				// Neither completed challenge, 3 or 13, holds a slot any more.
				foreach (string key in new[] { "Challenge1", "Challenge2", "Challenge3" })
					Assert.DoesNotContain(host.Pref(key), new[] { 3, 13 });
			}
		}

		[Fact]
		public void ChallengesAreDrawnFromTheLowestLevelWithUnfinishedOnes()
		{
			// The index plus one is the challenge id. "DistanceInGame" is 3, "CrashCarInGame" is
			// 10 and "BuyAnyUpgrade" is 13, which matches the pref keys in the other tests.
			string[] level1 = { "CollectCoinsInRun", "DistanceOnGoingInGame", "DistanceInGame", "DistanceBetweenLanesInRun", "DistanceSlowestLaneInRun",
				"CloseMissInRun", "DistanceOnGoingInRun", "DistanceBetweenLanesInGame", "FinishBetweenInRun", "CrashCarInGame", "DistanceInRun",
				"BuyAndUseMagnet", "BuyAnyUpgrade", "DistanceSlowestLaneInGame", "ScratchInRun", "CollectHeartsInGame", "CollectBonusInGame",
				"CollectExtraCoinInGame", "PassPoliceBlockadeInGame", "PassPoliceBlockadeInRun", "SurviveRamInGame", "CrashPoliceCarInGame",
				"DriveOnOilSpillInGame" };
			var prefs = new List<string>();
			for (int i = 0; i < level1.Length; i++)
				if (i + 1 != 13)
					prefs.Add("Status" + level1[i] + (i + 1) + "=1");
			using (var host = new Host())
			{
				host.SetPrefs(string.Join("; ", prefs));
				string output = host.Run("wait 8; show");
				Clean(output);
				// The only unfinished level-1 challenge fills the first slot.
				Assert.Equal(13, host.Pref("Challenge1"));
				int second = host.Pref("Challenge2"), third = host.Pref("Challenge3");
				// The other two slots must come from ids 24 to 47, beyond the 23 of level 1, and
				// must differ from each other.
				Assert.InRange(second, 24, 47);
				Assert.InRange(third, 24, 47);
				Assert.NotEqual(second, third);
				Assert.Equal("Buy any car upgrade.", Host.Label(output, "Challenge1/description"));
			}
		}
	}
}
