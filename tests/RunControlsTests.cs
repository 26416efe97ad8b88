/*
 * Plays runs from the main menu through Host and checks them against positions from where lines,
 * HUD screens and the prefs each run saved. Positions use x as progress along the road and z
 * across it, and the lane constants turn z into lanes 0 to 5, 2.48 apart. Several tests run the
 * host more than once with SetPrefs in between, so each run starts from the state written just
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A run from the main menu: the start, steering, nitro and quick-buy, played through the host.
	/// </summary>
	public class RunControlsTests
	{
		/// <summary>
		/// Full path of the nitro button, used by press and release, which hold it down rather than
		/// click it.
		/// </summary>
		const string NitroPush = "MenuController/HUD/nitroSide/nitroPush";
		/// <summary>
		/// Lane centres as z for lane 0, the starting lane and lane 5; Lane(27.76) rounds (27.76 -
		/// 22.80) / 2.48 = 2, and Lane(35.20) gives 5.
		/// </summary>
		const float FirstLane = 22.80f, StartLane = 27.76f, LastLane = 35.20f;

		static int Distance(string screen)
		{
			// The label reads like 42 m, so the suffix is stripped before parsing.
			return int.Parse(Host.Label(screen, "HUD/distance").Replace(" m", ""));
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>
		/// Passes when actual lies within tolerance on either side of expected, 0.05 by default.
		/// </summary>
		static void Near(float expected, float actual, float tolerance = 0.05f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }

		/// <summary>The lane (0 to 5) whose centre is nearest to z.</summary>
		static int Lane(float z) { return (int)Math.Round((z - FirstLane) / 2.48f); }

		[Fact]
		public void StartSwapsTheMenuForTheHudWithTheControlHintAndTheDistanceCounts()
		{
			using (var host = new Host())
			{
				// Two where calls a second apart before start show the car already driving on the
				// menu; after start the HUD replaces the menu with full HP and the tap hint for
				// the default controls, and no quick-buy offers.
				string output = host.Run("wait 7; where Player; wait 1; where Player; show; click start; wait 0.5; show; wait 3; show; wait 1; show");
				float[][] player = Host.Where(output, "Player");
				Assert.True(player[1][0] > player[0][0] + 10, "the car drives before the start");
				string[] s = Host.Screens(output);
				Assert.Contains("button MenuController/MainMenu/start", s[0]);
				Assert.DoesNotContain("MainMenu", s[1]);
				Assert.Contains("button MenuController/HUD/pause", s[1]);
				Assert.Equal("100", Host.Label(s[1], "HUD/hp"));
				Assert.Equal("Tap the left or right side to steer", Host.Label(s[1], "TutorialsPanel/button"));
				Assert.DoesNotContain("TutorialsPanel/swipe", s[1]);
				Assert.DoesNotContain("quickBuy", s[1]);
				Assert.DoesNotContain("TutorialsPanel", s[2]);
				Assert.Equal("Swipe up to use nitro!", Host.Label(s[2], "HUD/bonusLabel"));
				Assert.InRange(Distance(s[1]), 0, 15);
				// Distance starts between 0 and 15, then grows by more than 30 over the next three
				// seconds and by more than 10 over the last one.
				Assert.True(Distance(s[2]) > Distance(s[1]) + 30 && Distance(s[3]) > Distance(s[2]) + 10);
				// The button hint counts its showings in ButtonTutorial.
				Assert.Equal(1, host.Pref("ButtonTutorial"));

				// Hints already seen three times stay away.
				host.SetPrefs("ButtonTutorial=3; NitroTutorial=3");
				// Seeded counts of 3 suppress both hints, and the count is not raised.
				s = Host.Screens(host.Run("wait 8; click start; wait 0.5; show; wait 3; show"));
				Assert.DoesNotContain("TutorialsPanel", s[0]);
				Assert.NotEqual("Swipe up to use nitro!", Host.Label(s[1], "HUD/bonusLabel"));
				Assert.Equal(3, host.Pref("ButtonTutorial"));
			}
		}

		[Fact]
		public void AQuickStartDrivesItselfThenTilesStreamSectionsSpeedUpAndTheTankRefills()
		{
			using (var host = new Host())
			{
				host.SetPrefs("QuickStart=1; QuickLevel=3; NitroLevel=3; EngineLevel=3; NitroBlockade=10");
				// Seven samples three seconds apart of the three tiles and the player, then a
				// nitro swipe, a where two seconds after a show, a second swipe with positions
				// right after it and one second later, then four screens half a second apart.
				var script = "wait 8; click start";
				for (int i = 0; i < 7; i++)
					script += "; wait 3; where 1_1; where 1_2; where 1_3; where Player";
				script += "; swipe 0 300; wait 8.5; show; wait 2; where Player; swipe 0 300; where Player; wait 1; where Player";
				for (int i = 0; i < 4; i++)
					script += "; wait 0.5; show";
				string output = host.Run(script);
				// Starting the run consumes the stocked quick start.
				Assert.Equal(0, host.Pref("QuickStart"));

				// The quick start's AI changes lanes with no input and runs at the turbo speed until 800 m.
				float[][] player = Host.Where(output, "Player");
				// The first six samples must cover at least three lanes, and the first three
				// seconds must cover 110 to 130 units.
				Assert.True(player.Take(6).Select(p => Lane(p[2])).Distinct().Count() >= 3);
				Assert.InRange(player[1][0] - player[0][0], 110, 130);

				// Level 1's three tiles in a row, the car on the first: each passed tile is placed ahead again.
				float[][][] tiles = { Host.Where(output, "1_1"), Host.Where(output, "1_2"), Host.Where(output, "1_3") };
				for (int i = 0; i < 5; i++)
				{
					// Sorting the three tiles' x puts them in road order whatever their names, so
					// each gap must be about 108.44 and the car must sit on the lowest one.
					float[] x = tiles.Select(t => t[i][0]).OrderBy(v => v).ToArray();
					Near(108.44f, x[1] - x[0]);
					Near(108.44f, x[2] - x[1]);
					Assert.True(x[0] <= player[i][0] && player[i][0] < x[1], "the car is on the first tile");
				}
				Assert.True(tiles.All(t => t[4][0] > t[0][0]), "every tile moved forward");

				// Past the first tunnel, the next section speeds the run up.
				string[] s = Host.Screens(output);
				// The label pads between Speed Up! and Level 1, so the pattern allows one or more
				// spaces.
				Assert.Matches("^Speed Up! +Level 1$", Host.Label(s[0], "HUD/bonusLabel"));

				// An empty tank gives no boost: the car keeps the base speed of that section.
				Assert.InRange(player[9][0] - player[8][0], 18, 32);

				// Two seconds after that request the tank starts to refill, and the bar follows.
				Assert.Equal(0f, Host.Nitro(s[1]));
				// The four screens fall 1.5, 2, 2.5 and 3 seconds after the second swipe: the bar
				// is still 0 at 1.5 s, then is above 0 at 2.5 s and higher at 3 s.
				Assert.True(Host.Nitro(s[3]) > 0 && Host.Nitro(s[4]) > Host.Nitro(s[3]));
			}
		}

		[Fact]
		public void EachControlTypeSteersAcrossLanesSnapsToALaneAndKeepsToTheRoad()
		{
			using (var host = new Host())
			{
				host.SetPrefs("ControlsType=0");
				// Touch takes x, y and a hold time on the 720 by 1280 screen. A 0.24 s touch on
				// the left raises z by more than 2 and the car settles on lane 3 at 30.24; the
				// touch at 600, 600 leaves z there, and a 1.2 s hold at 600, 100 steers right
				// until z stops at lane 0 within 0.005.
				string output = host.Run("wait 8; click start; wait 0.5; show; where Player; touch 100 100 0.24; where Player; wait 2; where Player; "
					+ "touch 600 600 0.5; where Player; touch 600 100 1.2; where Player");
				Assert.NotNull(Host.Label(Host.Screens(output)[0], "TutorialsPanel/button"));
				float[] z = Host.Where(output, "Player").Select(p => p[2]).ToArray();
				Near(StartLane, z[0]);
				Assert.True(z[1] > z[0] + 2, "a touch low on the left half steers left");
				Near(30.24f, z[2]);
				Near(z[2], z[3]);
				Near(FirstLane, z[4], 0.005f);

				host.SetPrefs("ControlsType=2");
				// One swipe moves one lane: left to 30.24, then right back to the starting lane.
				output = host.Run("wait 8; click start; wait 0.5; show; where Player; swipe -200 0; wait 2; where Player; swipe 200 0; wait 2; where Player");
				Assert.NotNull(Host.Label(Host.Screens(output)[0], "TutorialsPanel/swipe"));
				z = Host.Where(output, "Player").Select(p => p[2]).ToArray();
				Near(30.24f, z[1]);
				Near(StartLane, z[2]);

				host.SetPrefs("ControlsType=1");
				// Tilt gives three accelerometer axes. A tilt on the first axis alone leaves z
				// unchanged; a negative second axis steers right by more than 2, a level device
				// lets the car settle on lane 1 at 25.28, and a positive second axis holds it
				// against lane 5.
				output = host.Run("wait 8; click start; wait 0.5; show; where Player; tilt 0.8 0 -0.6; wait 0.5; where Player; tilt 0 -0.5 -0.8; wait 0.5; where Player; "
					+ "tilt 0 0 -1; wait 3; where Player; tilt 0 0.8 -0.6; wait 1.5; where Player");
				Assert.NotNull(Host.Label(Host.Screens(output)[0], "TutorialsPanel/accelerometer"));
				z = Host.Where(output, "Player").Select(p => p[2]).ToArray();
				Near(z[0], z[1], 0.005f);
				Assert.True(z[2] < z[0] - 2, "tilting along the Android axis steers right");
				Near(25.28f, z[3]);
				Near(LastLane, z[4], 0.005f);
			}
		}

		[Fact]
		public void NitroFromASwipeOrTheButtonBoostsAndDrainsTheTankAndUpgradesEnlargeIt()
		{
			using (var host = new Host())
			{
				// Before the swipe the bar is full and glowing; after it the car covers more than
				// 25 in one second, the bar reads about half three seconds after the swipe and is
				// empty six seconds after it.
				string output = host.Run("wait 8; click start; wait 0.5; show; swipe 0 300; where Player; wait 1; where Player; wait 2; show; wait 3; show");
				string[] s = Host.Screens(output);
				float[][] player = Host.Where(output, "Player");
				Assert.Equal(1f, Host.Nitro(s[0]));
				Assert.Contains("fading MenuController/HUD/nitroSide/nitroGlow", s[0]);
				Assert.True(player[1][0] - player[0][0] > 25, "boosted well past the base 15 a second");
				Assert.InRange(Host.Nitro(s[1]), 0.4f, 0.55f);
				Assert.DoesNotContain("nitroGlow", s[1]);
				Assert.Equal(0f, Host.Nitro(s[2]));

				// At NitroLevel 2 the button is held for about 1.26 s, and the bar reads 0.6 to
				// 0.7 about 3.26 s after the press and 0.25 to 0.35 three seconds later, both
				// fuller than the first run at similar times.
				host.SetPrefs("NitroLevel=2");
				output = host.Run("wait 8; click start; wait 0.5; press " + NitroPush + "; wait 0.26; where Player; wait 1; where Player; release " + NitroPush + "; "
					+ "wait 2; show; wait 3; show");
				s = Host.Screens(output);
				player = Host.Where(output, "Player");
				Assert.True(player[1][0] - player[0][0] > 25, "holding the button boosts");
				Assert.InRange(Host.Nitro(s[0]), 0.6f, 0.7f);
				Assert.InRange(Host.Nitro(s[1]), 0.25f, 0.35f);
			}
		}

		[Fact]
		public void QuickBuyOffersWhatTheCoinsAffordForThreeSecondsAndEachTapBuys()
		{
			using (var host = new Host())
			{
				host.SetPrefs("TotalCoins=700");
				// 700 coins cover all three offers shown right after start; each tap buys and
				// removes its button, leaving 0 coins, and the magnet's clone sits exactly at the
				// player's position both right away and four seconds later.
				string output = host.Run("wait 8; click start; show; click buyHP; click buyCoinMultiplier; click buyMagnet; show; "
					+ "where Player; where magnet(Clone); wait 4; where Player; where magnet(Clone)");
				string[] s = Host.Screens(output);
				foreach (string buy in new[] { "buyHP", "buyCoinMultiplier", "buyMagnet" })
				{
					Assert.Contains("button MenuController/HUD/quickBuy/" + buy, s[0]);
					Assert.DoesNotContain(buy, s[1]);
				}
				Assert.Equal(0, host.Pref("TotalCoins"));
				float[][] player = Host.Where(output, "Player"), magnet = Host.Where(output, "magnet(Clone)");
				Assert.Equal(2, magnet.Length);
				for (int i = 0; i < 2; i++)
					Assert.Equal(player[i], magnet[i]);

				// 150 coins and a magnet in stock: only HP is offered, and only for three seconds.
				host.SetPrefs("TotalCoins=150; Magnet=1");
				// Without a tap the offer is gone by 3.1 s and the coins stay at 150.
				s = Host.Screens(host.Run("wait 8; click start; show; wait 3.1; show"));
				Assert.Contains("button MenuController/HUD/quickBuy/buyHP", s[0]);
				Assert.DoesNotContain("buyCoinMultiplier", s[0]);
				Assert.DoesNotContain("buyMagnet", s[0]);
				Assert.DoesNotContain("quickBuy", s[1]);
				Assert.Equal(150, host.Pref("TotalCoins"));
			}
		}

		[Fact]
		public void BackAtTheMenuThePreStartDriveIsSteeredByTheAi()
		{
			using (var host = new Host())
			{
				// Pausing and choosing Menu returns to the main menu, after which twelve
				// one-second samples follow the drive behind it.
				string script = "wait 8; click start; wait 1; click HUD/pause; click Pause/Menu; show";
				for (int i = 0; i < 12; i++)
					script += "; wait 1; where Player";
				string output = host.Run(script);
				Assert.Contains("button MenuController/MainMenu/start", Host.Screens(output)[0]);
				float[][] player = Host.Where(output, "Player");
				Assert.True(player.Select(p => Lane(p[2])).Distinct().Count() >= 2, "the AI changes lanes with no input");
				// Every z must stay between lane 0 and lane 5.
				Assert.All(player, p => Assert.InRange(p[2], FirstLane, LastLane));
			}
		}
	}
}
