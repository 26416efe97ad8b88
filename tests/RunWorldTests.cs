using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The world of a run, played through the host: pickups, the bonus roulette, traffic and the police.
	/// The long runs start stocked as the shop leaves a player (a quick start upgraded to 800 m, nitro, a magnet):
	/// the quick start drives itself, a swipe boosts through the traffic to the coin line and the tunnel, and the
	/// second section brings the blockade, the roulette or the 50 coins, hearts, the chase car and the hummer.
	/// The touches after that were recorded for each seed by watching the traffic; they hold for that seed only.
	/// </summary>
	public class RunWorldTests
	{
		const string Stocked = "QuickStart=1; QuickLevel=3; NitroLevel=3; Magnet=1; MagnetLevel=2; SelectedCar=5; Car5=1; Challenge2=3; Challenge3=11";
		const string ToSecondSection = "wait 8; click start; wait 23; swipe 0 300; wait 11.5";
		static readonly string[] ScratchMsg = { "Scratch!", "Ouch!", "Careful!" };

		static string Hud(string screen, string label) { return Host.Label(screen, "HUD/" + label); }


		[Fact]
		public void MagnetAndMultipliersPayTheCoinLineTheFlyingBonusPaysFiftyHeartsHealAndOilLeavesSkidmarks()
		{
			using (var host = new Host())
			{
				host.SetPrefs(Stocked + "; Challenge1=1");
				string output = host.Run("wait 8; click start; wait 1; where magnet(Clone); wait 5; where magnet(Clone); wait 17; swipe 0 300; wait 11; "
					+ "where 50_coins; where Player; wait 0.5; wait 0.5; where 50_coins; where Player; wait 0.04; touch 100 100 0.22; wait 0.72; show; "
					+ "wait 1.28; touch 620 100 0.22; wait 1.34; touch 100 100 0.22; wait 1.52; swipe 0 300; touch 620 100 0.22; wait 0.88; "
					+ "touch 100 100 0.22; wait 1.18; touch 620 100 0.08; touch 100 100 0.08; show; touch 100 100 0.22; wait 0.48; touch 100 100 0.22; "
					+ "wait 0.72; touch 620 100 0.38; show; touch 620 100 0.06; wait 0.64; touch 100 100 0.22; wait 1.36; touch 620 100 0.22; "
					+ "wait 0.04; show; wait 1.32; touch 620 100 0.22; wait 1.7; touch 100 100 0.46; wait 0.12; swipe 0 300; touch 620 100 0.46; "
					+ "wait 1.8; show", seed: 10);
				Assert.DoesNotContain("Exception", output);

				// The stocked magnet starts with the run: its model shows by the car for five seconds, and the stock is spent.
				Assert.Single(Host.Where(output, "magnet(Clone)"));
				Assert.Contains("where magnet(Clone): not found", output);
				Assert.Equal(0, host.Pref("Magnet"));

				// The magnet pulls in all three lanes of the coin line: 30 coins, each paying 1 + 0.5 (magnet level 2) + 0.25 (car 6).
				string[] s = Host.Screens(output);
				Assert.Equal("52", Hud(s[0], "coins"));

				// The 50 coins fly ahead of the car; caught with nitro, they pay 50 x 1.75 with "Extra Coins!".
				float[][] bonus = Host.Where(output, "50_coins"), car = Host.Where(output, "Player");
				Assert.True(bonus[0][0] > car[0][0] && bonus[1][0] > car[1][0]);
				Assert.InRange(bonus[1][0] - bonus[0][0], 15, 20);
				Assert.Equal("Extra Coins!", Hud(s[1], "bonusLabel"));
				Assert.Equal("139", Hud(s[2], "coins"));

				// A scratch costs 10% of the HP; the first heart brings it back.
				Assert.Equal("90", Hud(s[3], "hp"));
				Assert.Contains(Hud(s[3], "bonusLabel"), ScratchMsg);
				Assert.Equal("100", Hud(s[4], "hp"));
			}
			using (var host = new Host())
			{
				// The quick start drives over the oil at 17.1 s: skidmarks follow the car for five seconds, then stay behind.
				host.SetPrefs(Stocked + "; Challenge1=1");
				string output = host.Run("wait 8; click start; wait 9; where OilSpill; where skidmark(Clone); where Player; wait 1; where skidmark(Clone); where Player; "
					+ "wait 4; where skidmark(Clone); where Player; wait 2; where skidmark(Clone); where Player", seed: 22);
				float[][] oil = Host.Where(output, "OilSpill"), marks = Host.Where(output, "skidmark(Clone)"), car = Host.Where(output, "Player");
				Assert.Equal(-100f, marks[0][1]);
				Assert.InRange(oil[0][0], car[0][0], car[1][0]);
				for (int i = 1; i <= 2; i++)
					Assert.InRange(car[i][0] - marks[i][0], 0, 8);
				Assert.Equal(marks[2][0], marks[3][0]);
				Assert.True(car[3][0] - marks[3][0] > 40);
			}
		}

		[Fact]
		public void TheRouletteSpinsTheSlotsAndAppliesItsResult()
		{
			using (var host = new Host())
			{
				host.SetPrefs(Stocked + "; Challenge1=1");
				string output = host.Run(ToSecondSection + "; wait 0.54; touch 100 100 0.48; wait 6.7; touch 100 100 0.48; wait 0.06; swipe 0 300; "
					+ "touch 620 100 0.96; wait 0.66; where slots; wait 1.1; where slots; wait 1.12; touch 100 100 0.06; touch 620 100 0.06; wait 1.14; "
					+ "touch 100 100 0.22; wait 1.4; touch 620 100 0.46; wait 1.52; touch 100 100 0.46; wait 1.16; show; wait 0.96; touch 100 100 0.22; "
					+ "wait 1; where slots", seed: 13);
				Assert.DoesNotContain("Exception", output);

				// The slots show from the pickup until two seconds after the result.
				Assert.Equal(new[] { false, true, false }, Regex.Matches(output, "where slots(: not found)?").Select(m => m.Groups[1].Value == "").ToArray());

				// Seed 13 rolls "Fast Start +1": the quick start used at the start is back in stock.
				Assert.Equal("Fast Start +1", Hud(Host.Screens(output)[0], "bonusLabel"));
				Assert.Equal(1, host.Pref("QuickStart"));
			}
		}

		[Fact]
		public void TrafficKeepsItsLanesScratchesCostHpAndGiveNitroCloseMissesCountAndCrashesEndTheRun()
		{
			using (var host = new Host())
			{
				// Cars come at their lanes' speeds (lane 0 at 2 m/s); a car that doesn't steer runs into one from full HP.
				string script = "wait 8; click start; wait 1; where traffic_car; where Player; wait 1; where traffic_car; where Player";
				for (int i = 0; i < 14; i++)
					script += "; wait 0.5; show";
				string output = host.Run(script, seed: 3);
				float[][] traffic = Host.Where(output, "traffic_car"), car = Host.Where(output, "Player");
				Assert.Equal(22.8f, traffic[0][2], 2);
				Assert.True(traffic[0][0] > car[0][0]);
				Assert.Equal(2f, traffic[1][0] - traffic[0][0], 1);
				string[] s = Host.Screens(output);
				int end = System.Array.FindIndex(s, screen => Host.Label(screen, "TryAgain/distance") != null);
				Assert.Equal("100", Hud(s[end - 1], "hp"));
				Assert.InRange(int.Parse(Host.Label(s[end], "TryAgain/distance").TrimEnd('m')), 50, 200);
			}
			using (var host = new Host())
			{
				// A boost empties the tank; then each scratch costs 10 HP, shows a message and puts 30 of 300 into the tank,
				// five cars close ahead finish the close-miss challenge, and a scratch at 10 HP ends the run.
				host.SetPrefs("Challenge1=6; Challenge2=3; Challenge3=11");
				string output = host.Run("wait 8; click start; swipe 0 300; wait 5.1; touch 100 100 0.22; wait 0.28; touch 100 100 0.3; show; "
					+ "touch 100 100 0.06; show; touch 100 100 0.08; wait 0.96; touch 620 100 0.48; wait 0.86; touch 620 100 0.72; wait 1.9; "
					+ "touch 100 100 0.48; wait 0.2; touch 620 100 0.22; wait 0.52; touch 620 100 0.22; wait 0.9; touch 100 100 0.22; wait 1.14; "
					+ "swipe 0 300; wait 3.3; touch 620 100 0.22; wait 0.02; touch 100 100 0.22; wait 0.88; touch 100 100 0.22; wait 1.82; "
					+ "touch 620 100 0.22; wait 2.24; touch 620 100 0.22; wait 1.8; touch 100 100 0.22; wait 1.24; touch 100 100 0.22; wait 0.2; "
					+ "touch 100 100 0.48; wait 1.4; touch 620 100 0.22; wait 2.56; touch 100 100 0.22; wait 1.18; touch 100 100 0.22; wait 1.62; "
					+ "touch 620 100 0.22; wait 1.32; touch 620 100 0.72; wait 0.36; touch 620 100 0.22; wait 0.32; show; wait 1.68; "
					+ "touch 100 100 0.14; wait 5; show", seed: 3);
				Assert.DoesNotContain("Exception", output);
				string[] s = Host.Screens(output);
				Assert.Equal("100", Hud(s[0], "hp"));
				Assert.Equal(0f, Host.Nitro(s[0]));
				Assert.Equal("90", Hud(s[1], "hp"));
				Assert.Contains(Hud(s[1], "bonusLabel"), ScratchMsg);
				Assert.Equal(0.1f, Host.Nitro(s[1]), 2);
				Assert.Contains("Awarded 50 coins - alive", output);
				Assert.Equal(1, host.Pref("StatusCloseMissInRun6"));
				Assert.Equal("10", Hud(s[2], "hp"));
				Assert.Null(Hud(s[3], "hp"));
				Assert.Contains("Heyzap: submit score", output);
			}
		}

		[Fact]
		public void PoliceBlockTheRoadChaseUntilLostOrCrashedTheHummerRamsAndTheHelicopterFollows()
		{
			const string chase = "wait 7.9; where Heli01(Clone); where Player; wait 0.1; click start; wait 23; swipe 0 300; wait 10.4; show; "
				+ "where Cops/Police(Clone); where Player; wait 1.1; wait 0.54; touch 620 100 0.48; wait 2.88; swipe 0 300; wait 1.52; "
				+ "touch 620 100 0.22; wait 1.38; touch 100 100 0.22; wait 1.48; touch 620 100 0.22; wait 1.08; touch 100 100 0.22; wait 1.86; "
				+ "touch 620 100 0.22; wait 1.52; touch 100 100 0.22; wait 0.84; touch 100 100 0.22; wait 1.12; touch 100 100 0.48; wait 1.74; "
				+ "touch 620 100 0.48; wait 0.8; where Player; where Police_hummer(Clone); wait 0.06; touch 620 100 0.42; where Player; "
				+ "where Police_hummer(Clone); touch 620 100 0.94; wait 3; where Player; where Heli01(Clone); show";
			using (var host = new Host())
			{
				host.SetPrefs(Stocked + "; Challenge1=22; CrashPoliceCarInGame22=2");
				string output = host.Run(chase, seed: 11);
				Assert.DoesNotContain("Exception", output);
				float[][] heli = Host.Where(output, "Heli01(Clone)"), car = Host.Where(output, "Player");

				// Before the start the helicopter hangs 10 m behind and 12 m above the car.
				Assert.InRange(car[0][0] - heli[0][0], 8, 12);
				Assert.Equal(12f, heli[0][1] - car[0][1], 1);

				// The second section opens with a blockade of police cars on the road ahead, then tells of it once passed.
				Assert.Contains("Blockade warning", output);
				Assert.Equal("Use nitro to break through!", Hud(Host.Screens(output)[0], "bonusLabel"));
				float[] blockade = Host.Where(output, "Cops/Police(Clone)")[0];
				Assert.Equal(car[1][1], blockade[1], 1);
				Assert.InRange(blockade[0] - car[1][0], 30, 90);
				Assert.True(output.IndexOf("Blockade message") > output.IndexOf("Blockade warning"));

				// A chase car from behind gives up when the car boosts away: lost three times, the challenge pays.
				Assert.Contains("Awarded 50 coins - alive", output);
				Assert.Equal(1, host.Pref("StatusCrashPoliceCarInGame22"));

				// The hummer comes head-on in the car's lane and rams it; the helicopter comes back over the wreck.
				float[][] hummer = Host.Where(output, "Police_hummer(Clone)");
				Assert.InRange(hummer[0][2] - car[2][2], -0.1f, 0.1f);
				Assert.True(hummer[0][0] > car[2][0] && hummer[1][0] < hummer[0][0]);
				Assert.Contains("Heyzap: submit score", output);
				Assert.InRange(car[4][0] - heli[1][0], 0, 15);
				Assert.Equal(12f, heli[1][1] - car[4][1], 1);

				// Each give-up counts once: from none, that run's one give-up leaves the count at 1.
				host.SetPrefs(Stocked + "; Challenge1=22");
				host.Run(chase, seed: 11);
				Assert.Equal(1, host.Pref("CrashPoliceCarInGame22"));
			}
			using (var host = new Host())
			{
				// Without a boost, the chase car follows until it crashes into traffic with a death message.
				host.SetPrefs(Stocked + "; Challenge1=22; CrashPoliceCarInGame22=2");
				string output = host.Run(ToSecondSection + "; wait 0.54; touch 620 100 0.48; wait 5.02; touch 100 100 0.48; wait 1.18; "
					+ "touch 100 100 0.22; wait 1.02; touch 100 100 0.22; wait 0.42; touch 620 100 0.46; wait 0.9; touch 100 100 0.22; wait 1.68; "
					+ "touch 620 100 0.48; wait 3.4; touch 100 100 0.22; wait 1.54; touch 100 100 0.48; wait 1.86; touch 620 100 0.22; wait 1.46; "
					+ "touch 100 100 0.22; wait 1.76; touch 620 100 0.22; wait 0.86; touch 100 100 0.16; show", seed: 11);
				Assert.DoesNotContain("Nitro swipe", output.Substring(output.IndexOf("Blockade message")));
				Assert.Equal("Cop down!", Hud(output, "bonusLabel"));
				Assert.Equal("Loose police car from your tail 3 times in the game.", Host.Label(output, "challenge/description"));
				Assert.Contains("Awarded 50 coins - alive", output);
			}
		}
	}
}
