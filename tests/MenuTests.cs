/*
 * Drives the game's menus end to end through Host: each test seeds the prefs file with SetPrefs
 * when it needs a starting state, runs one script, then checks the screens printed by each show,
 * the where and log lines in the output, and the prefs the run left behind. Screen indices follow
 * the order of the show commands in the script, so adding or removing a show shifts every later
 * index. One Host owns one temp directory, so two Run calls in a test share the prefs file, which
 * is how the restart tests carry state from one session to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Options, shop, the main menu's extras and saved progress, played through the host.
	/// </summary>
	public class MenuTests
	{
		/// <summary>
		/// Path prefixes of the options panel and the shop's scroll list as they appear in screen
		/// lines; both end in a slash so a control name can be appended directly.
		/// </summary>
		const string Options = "MenuController/Options/";
		const string Scroll = "MenuController/ShopScroll/Scroll/";

		/// <summary>Every saved pref as the prefs file holds it.</summary>
		static Dictionary<string, string> Prefs(Host host)
		{
			// Splits each line at its tab; a line without a tab throws, and a key written twice
			// keeps its last value. Values stay strings, so volumes compare as the exact saved
			// text, such as 0.3.
			var prefs = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(host.PrefsFile))
				prefs[line.Split('\t')[0]] = line.Split('\t')[1];
			return prefs;
		}

		/// <summary>The height of each "where" of the shop's scroll panel, in order.</summary>
		static List<float> ScrollHeights(string output)
		{
			var heights = new List<float>();
			// Captures only the second coordinate of each where line for the scroll panel, in the
			// order the script asks for them.
			foreach (Match m in Regex.Matches(output, "where ShopScroll/Scroll \\(\\S+, (\\S+),"))
				heights.Add(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
			return heights;
		}

		[Fact]
		public void OptionsCycleControlsSetVolumesAndButtonsAndBackSavesToTheMainMenu()
		{
			using (var host = new Host())
			{
				// Three clicks on controls cycle Buttons, Accelerometer, Finger swipe and back to
				// Buttons; buttonsCheck appears only for the Buttons type, and the check after the
				// fourth show turns the on-screen buttons off.
				string output = host.Run("wait 8; click options; wait 1; show; click controls; show; click controls; show; click controls; show; "
					+ "check buttonsCheck; slide music 0.3; slide sound 0.7; click Back; wait 1; show; click start; wait 1; show");
				string[] s = Host.Screens(output);
				Assert.Contains("controlsLabel: Buttons", s[0]);
				Assert.Contains("checkbox " + Options + "buttonsCheck: on", s[0]);
				Assert.Contains("controlsLabel: Accelerometer", s[1]);
				Assert.DoesNotContain("buttonsCheck", s[1]);
				Assert.Contains("controlsLabel: Finger swipe", s[2]);
				Assert.DoesNotContain("buttonsCheck", s[2]);
				Assert.Contains("controlsLabel: Buttons", s[3]);
				Assert.Contains("button " + Options + "buttonsCheck", s[3]);
				Assert.Contains("Buttons state: False", output);
				Assert.Contains("button MenuController/MainMenu/start", s[4]);
				Assert.Contains("Challenge1/description", s[4]);
				// With the buttons hidden the run shows the tap hint but no left button, and after
				// the full cycle ControlsType is saved as 0, the Buttons type.
				Assert.Contains("Tap the left or right side to steer", s[5]);
				Assert.DoesNotContain("leftButton", s[5]);
				Dictionary<string, string> prefs = Prefs(host);
				Assert.Equal("0.3", prefs["MusicVolume"]);
				Assert.Equal("0.7", prefs["SoundVolume"]);
				Assert.Equal("0", prefs["ButtonsVisible"]);
				Assert.Equal("0", prefs["ControlsType"]);
			}
		}

		[Fact]
		public void OptionsCheckboxFollowsTheSavedButtonsSettingAfterARestart()
		{
			using (var host = new Host())
			{
				// A saved ButtonsVisible of 0 must be read back at startup, so the checkbox starts
				// off and one check turns it on.
				host.SetPrefs("FirstExecution=1; ButtonsVisible=0");
				string output = host.Run("wait 8; click options; wait 1; show; check buttonsCheck; click Back; wait 1; click start; wait 1; show");
				string[] s = Host.Screens(output);
				Assert.Contains("checkbox " + Options + "buttonsCheck: off", s[0]);
				Assert.Contains("Buttons state: True", output);
				// Both steering buttons appear on the HUD once the setting is on, and the pref is
				// written back as 1.
				Assert.Contains("button MenuController/HUD/leftButton", s[1]);
				Assert.Contains("button MenuController/HUD/rightButton", s[1]);
				Assert.Equal(1, host.Pref("ButtonsVisible"));
			}
		}

		[Fact]
		public void ShopButtonsOpenTheirSectionsAndBackLeadsToTheMainMenu()
		{
			using (var host = new Host())
			{
				// Each section click scrolls the shared panel and logs its position; Back after
				// each one returns to the section buttons without leaving the shop, and two more
				// Backs lead to the main menu.
				string output = host.Run("wait 8; click shop; wait 1; show; click buyCars; wait 1; show; where ShopScroll/Scroll; click Back; "
					+ "click buyPowerUps; wait 1; where ShopScroll/Scroll; click Back; click buyUpgrades; wait 1; where ShopScroll/Scroll; click Back; "
					+ "click buyCoins; wait 1; where ShopScroll/Scroll; click Back; click buyGames; wait 1; where ShopScroll/Scroll; click Back; "
					+ "wait 1; show; click Back; wait 1; show");
				string[] s = Host.Screens(output);
				foreach (string b in new[] { "Back", "buyCars", "buyPowerUps", "buyUpgrades", "buyCoins", "buyGames" })
					Assert.Contains("button MenuController/Shop/" + b, s[0]);
				Assert.Contains("button " + Scroll + "cars1", s[1]);
				Assert.Contains("button MenuController/ShopScroll/Back", s[1]);
				List<float> y = ScrollHeights(output);
				// Exact heights for the first four sections in the order clicked; the games
				// section is only checked to have a larger y than the coins.
				Assert.Equal(new[] { -165f, 1610.5f, 2866.1f, 5179.2f }, y.GetRange(0, 4));
				Assert.True(y[4] > y[3], "the games section lies below the coins");
				Assert.Contains("button MenuController/Shop/buyCars", s[2]);
				Assert.DoesNotContain("ShopScroll", s[2]);
				Assert.Contains("button MenuController/MainMenu/shop", s[3]);
				Assert.Contains("Challenge1/description", s[3]);
			}
		}

		[Fact]
		public void ShopCarsAreBoughtWhenAffordableRefusedWhenNotAndSelectedWhenOwned()
		{
			using (var host = new Host())
			{
				// the game's own saved state: coins and the "Collect 3 cars" challenge among the three
				host.SetPrefs("TotalCoins=7000; Challenge1=36; Challenge2=13; Challenge3=12");
				// 7000 coins cover cars1 and cars2 together, leaving 0, so cars3 is refused and
				// stays on sale; owning three cars completes the seeded Collect 3 cars challenge.
				// Car0 is already owned, so its click only selects it, which puts cars2 back as a
				// button and drives with player_car_01.
				string output = host.Run("wait 8; click shop; click buyCars; wait 1; click cars1; wait 1; click cars2; wait 1; show; where Player/player_car_03; "
					+ "click cars3; wait 1; show; click cars0; wait 1; show; where Player/player_car_01");
				string[] s = Host.Screens(output);
				Assert.Equal("0", Host.Label(s[0], "ShopScroll/coins"));
				Assert.Equal("Collect 3 cars.", Host.Label(s[0], "ChallengeCompleted/challenge/description"));
				Assert.DoesNotContain(Scroll + "cars2", s[0]);
				Assert.Matches("where Player/player_car_03 \\(", output);
				Assert.Equal("0", Host.Label(s[1], "ShopScroll/coins"));
				Assert.Contains("button " + Scroll + "cars3", s[1]);
				Assert.DoesNotContain(Scroll + "cars0", s[2]);
				Assert.Contains("button " + Scroll + "cars2", s[2]);
				Assert.Matches("where Player/player_car_01 \\(", output);
				// Car3 stays unowned because its click was refused, and SelectedCar returns to 0
				// through the last click.
				Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { host.Pref("Car0"), host.Pref("Car1"), host.Pref("Car2"), host.Pref("Car3") });
				Assert.Equal(0, host.Pref("SelectedCar"));
				Assert.Equal(0, host.Pref("TotalCoins"));
			}
		}

		[Fact]
		public void ShopUpgradesGoUpInOrderAndPowerUpsAddTheirCounts()
		{
			using (var host = new Host())
			{
				// challenges that no purchase touches, so that only prices move the coins
				host.SetPrefs("TotalCoins=30000; Challenge1=1; Challenge2=2; Challenge3=3");
				// The first click on upgrades1 comes before upgrades0 is owned and is refused, so
				// the coins stay at 30000 and the button stays. The next seven clicks cost 14000
				// in all, down to 16000, and the eight power-up clicks cost 7900 more, down to
				// 8100.
				string output = host.Run("wait 8; click shop; click buyUpgrades; wait 1; click upgrades1; wait 1; show; "
					+ "click upgrades0; click upgrades1; click upgrades2; click upgrades3; click upgrades6; click upgrades9; click upgrades12; wait 1; show; "
					+ "click Back; click buyPowerUps; wait 1; click powerUps0; click powerUps1; click powerUps2; click powerUps3; "
					+ "click powerUps4; click powerUps5; click powerUps6; click powerUps7; wait 1; show");
				string[] s = Host.Screens(output);
				Assert.Equal("30000", Host.Label(s[0], "ShopScroll/coins"));
				Assert.Contains("button " + Scroll + "upgrades1", s[0]);
				foreach (int i in new[] { 0, 1, 2, 3, 6, 9, 12 })
					Assert.DoesNotContain(Scroll + "upgrades" + i + "\n", s[1]);
				// Once upgrades3 is bought, upgrades4 becomes the offered button.
				Assert.Contains("button " + Scroll + "upgrades4", s[1]);
				Assert.Equal("16000", Host.Label(s[1], "ShopScroll/coins"));
				Assert.Equal("8100", Host.Label(s[2], "ShopScroll/coins"));
				// Seven upgrade clicks end as three engine levels and one level in each of four
				// other lines.
				Assert.Equal(new[] { 3, 1, 1, 1, 1 }, new[] { host.Pref("EngineLevel"), host.Pref("MagnetLevel"), host.Pref("HealthLevel"), host.Pref("NitroLevel"), host.Pref("QuickLevel") });
				Assert.Equal(new[] { 36, 16, 4 }, new[] { host.Pref("Magnet"), host.Pref("SecondChance"), host.Pref("QuickStart") });
			}
		}

		[Fact]
		public void ShopCoinPacksStayUnpaidFreeCoinsOpenOffersNoAdsHidesAdsAndGamesOpen()
		{
			using (var host = new Host())
			{
				host.SetPrefs("TotalCoins=60000; Challenge1=1; Challenge2=2; Challenge3=3");
				// The four paid packs end in cancelled purchase events and leave the coins at
				// 60000; coinsBuy4 and coinsBuy5 together take them to 10000, after which
				// coinsBuy5 leaves the list and AdsDisabled is saved as 1.
				string output = host.Run("wait 8; click shop; click buyCoins; wait 1; click coinsBuy0; click coinsBuy1; click coinsBuy2; click coinsBuy3; wait 1; show; "
					+ "click coinsBuy4; wait 1; click coinsBuy5; wait 1; show; click Back; click buyGames; wait 1; click games0; click games1; wait 1");
				string[] s = Host.Screens(output);
				foreach (string pack in new[] { "str_coins", "str_coins_2", "str_coins_3", "str_coins_4" })
					Assert.Contains("purchaseCancelledEvent: " + pack + ",", output);
				Assert.Equal("60000", Host.Label(s[0], "ShopScroll/coins"));
				Assert.Contains("Tapjoy: would show the offer wall", output);
				Assert.Contains("AdMob: hide banner", output);
				Assert.Equal("10000", Host.Label(s[1], "ShopScroll/coins"));
				Assert.DoesNotContain("coinsBuy5", s[1]);
				Assert.Contains("OpenURL http://publisher.example/MoreGames/android/flashout", output);
				Assert.Contains("OpenURL http://publisher.example/MoreGames/android/sis", output);
				Assert.Equal(1, host.Pref("AdsDisabled"));
			}
		}

		[Fact]
		public void MainMenuLikeUsPaysOnceGamesOpensThePublisherAndCheckInGoesToHeyzap()
		{
			using (var host = new Host())
			{
				// The first likeUs tap opens the studio page, pays 500 coins and swaps likeSprite
				// for FbSprite, so the later where on likeSprite reports not found. A second tap
				// pays nothing more, and the LikeUs pref records the reward.
				string output = host.Run("wait 8; where likeUs/likeSprite; click likeUs; wait 1; show; where likeUs/FbSprite; where likeUs/likeSprite; "
					+ "click likeUs; wait 1; show; click games; wait 2; click gameCenter; wait 1");
				string[] s = Host.Screens(output);
				Assert.Contains("OpenURL http://www.facebook.com/pages/ExampleStudio/000000000000000", output);
				Assert.Equal("500", Host.Label(s[0], "MainMenu/coins"));
				Assert.Matches("where likeUs/likeSprite \\(", output);
				Assert.Matches("where likeUs/FbSprite \\(", output);
				Assert.Contains("where likeUs/likeSprite: not found", output);
				Assert.Equal("500", Host.Label(s[1], "MainMenu/coins"));
				Assert.Contains("OpenURL http://studio.example/?page_id=9", output);
				Assert.Contains("Heyzap: check-in", output);
				Assert.Equal(1, host.Pref("LikeUs"));
			}
		}

		/// <summary>
		/// A local web proxy that answers the news number and refuses everything else.
		/// </summary>
		static TcpListener NewsServer(string number)
		{
			// Port 0 lets the system pick a free loopback port, which the test reads back from
			// LocalEndpoint.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// The accept loop runs on a background thread so it cannot keep the test process
			// alive; stopping the listener makes AcceptTcpClient throw, and the exception filter
			// swallows that to end the thread.
			new Thread(() =>
			{
				try
				{
					while (true)
						using (TcpClient client = listener.AcceptTcpClient())
						{
							NetworkStream stream = client.GetStream();
							var reader = new StreamReader(stream);
							// Through a proxy the request line carries the full URL, so a
							// substring match finds the news path; the loop after it drains the
							// headers up to the blank line before replying.
							string request = reader.ReadLine() ?? "";
							while (!string.IsNullOrEmpty(reader.ReadLine())) { }
							// Any other path, or an empty number, gets 404 with an empty body;
							// Content-Length counts characters, which equal bytes under ASCII, and
							// Connection close matches one reply per connection.
							string body = request.Contains("/News/new.txt") ? number : "";
							string status = body.Length > 0 ? "200 OK" : "404 Not Found";
							byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
							stream.Write(reply, 0, reply.Length);
						}
				}
				catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException) { }
			}) { IsBackground = true }.Start();
			return listener;
		}

		[Fact]
		public void NewsButtonBlinksForANewNumberAndATapOpensAndRemembersIt()
		{
			TcpListener server = NewsServer("7");
			try
			{
				using (var host = new Host())
				{
					// Pointing both proxy variables at the local server makes the game's news
					// request receive 7.
					host.Proxy = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
					// A number newer than the saved one makes the news button fade; the tap opens
					// the news page, stops the fading and stores 7 as JNValue.
					string output = host.Run("wait 8; show; click weldedex; wait 2; show");
					string[] s = Host.Screens(output);
					Assert.Contains("fading MenuController/MainMenu/weldedex", s[0]);
					Assert.Contains("OpenURL http://studio.example/news/", output);
					Assert.DoesNotContain("fading MenuController/MainMenu/weldedex", s[1]);
					Assert.Equal(7, host.Pref("JNValue"));

					// The same server answers 7 again, which now equals the saved value, so the
					// second start shows no fading.
					string again = host.Run("wait 8; show");
					Assert.DoesNotContain("fading MenuController/MainMenu/weldedex", again);
				}
			}
			finally
			{
				// Stopping in finally ends the server thread even when an assertion fails.
				server.Stop();
			}
		}

		[Fact]
		public void ProgressSurvivesAQuitAndANewStart()
		{
			using (var host = new Host())
			{
				host.SetPrefs("TotalCoins=70000");
				// The first session changes each kind of saved setting: buttons off, controls
				// cycled to Finger swipe, both volumes, a 60-second run for MaxDistance, the like
				// reward, a car, two upgrades, two power-ups and the no-ads item.
				string first = host.Run("wait 8; click options; check buttonsCheck; click controls; click controls; slide music 0.3; slide sound 0.7; click Back; wait 1; "
					+ "click start; wait 60; show; click Menu; wait 3; click likeUs; wait 1; click shop; click buyCars; wait 1; click cars2; click Back; "
					+ "click buyUpgrades; wait 1; click upgrades0; click upgrades3; click Back; click buyPowerUps; wait 1; click powerUps1; click powerUps3; "
					+ "click Back; click buyCoins; wait 1; click coinsBuy5; click Back; click Back; wait 2");
				Assert.NotNull(Host.Label(first, "TryAgain/maxDistance"));
				// Snapshot of the prefs after the first quit, the baseline the second session must
				// reproduce.
				Dictionary<string, string> saved = Prefs(host);

				string second = host.Run("wait 8; show; where likeUs/FbSprite; click options; wait 1; show; click Back; wait 1; "
					+ "click shop; click buyCars; wait 1; show; where Player/player_car_03; click Back; click buyUpgrades; wait 1; show; click Back; click Back; wait 1; "
					+ "click start; wait 1; show; wait 3; click pause; wait 1; show");
				string[] s = Host.Screens(second);
				Assert.Equal(saved["TotalCoins"], Host.Label(s[0], "MainMenu/coins"));
				// No banner line, because ads stay disabled across the restart.
				Assert.DoesNotContain("AdMob: banner", second);
				Assert.Matches("where likeUs/FbSprite \\(", second);
				Assert.Contains("controlsLabel: Finger swipe", s[1]);
				Assert.Contains("slider " + Options + "music: 0.30", s[1]);
				Assert.Contains("slider " + Options + "sound: 0.70", s[1]);
				Assert.DoesNotContain(Scroll + "cars2", s[2]);
				Assert.DoesNotContain("coinsBuy5", s[2]);
				Assert.Matches("where Player/player_car_03 \\(", second);
				Assert.DoesNotContain(Scroll + "upgrades0\n", s[3]);
				Assert.DoesNotContain(Scroll + "upgrades3\n", s[3]);
				Assert.Contains("button " + Scroll + "upgrades1", s[3]);
				Assert.Contains("Swipe left or right to steer", s[4]);
				// MaxDistance is shown with invariant thousands separators and an m suffix, so a
				// saved 12345 must read 12,345m.
				Assert.Equal(int.Parse(saved["MaxDistance"]).ToString("#,0", CultureInfo.InvariantCulture) + "m", Host.Label(s[5], "Pause/maxDistance"));

				Dictionary<string, string> now = Prefs(host);
				foreach (string key in new[] { "TotalCoins", "MaxDistance", "Car2", "SelectedCar", "EngineLevel", "MagnetLevel", "SecondChance", "ControlsType",
					"MusicVolume", "SoundVolume", "ButtonsVisible", "LikeUs", "AdsDisabled", "Challenge1", "Challenge2", "Challenge3" })
					Assert.True(saved[key] == now[key], key + ": " + saved[key] + " then " + now[key]);
				// Starting the run in the second session must use one stocked magnet and count the
				// swipe hint once more; every key listed above must match the snapshot exactly.
				Assert.Equal(int.Parse(saved["Magnet"]) - 1, int.Parse(now["Magnet"]));
				Assert.Equal(int.Parse(saved["SwipeTutorial"]) + 1, int.Parse(now["SwipeTutorial"]));
			}
		}
	}
}
