/*
 * Each test drives the game through Host.Run scripts and then checks three things: the logged
 * text, the labels and buttons of the screens it showed, and the saved prefs read back with
 * Host.Pref. One host serves several runs in a test, so prefs saved by one run carry into the
 * next. This lets a purchase or an advert step made in one run be checked in the run after it.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The ad, billing, Tapjoy and Heyzap stand-ins reaching the game's own handlers, the own advert during
	/// loading, and leaving and returning to the app. TestEntry.dll is the host with paid purchases and 250
	/// Tapjoy points awarded.
	/// </summary>
	public class ServicesTests
	{
		[Fact]
		public void PreloaderEndsThroughTheFailedFullscreenAdThenTheBannerShows()
		{
			using (var host = new Host())
			{
				// the failed ad ends the preloader at once; the failed connection check would only after its 3 s wait
				string output = host.Run("wait 1; show; wait 2; show");
				// The failure must be found past the start of the log, and the banner must be
				// logged after it.
				int failed = output.IndexOf("AdMob: MobFullscreenFailed: No fill");
				Assert.True(failed > 0);
				// A second "MobFullscreenFailed" would mean the fullscreen ad was asked for again.
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "MobFullscreenFailed"));
				Assert.True(output.IndexOf("AdMob: banner smartBanner at TopCenter") > failed);
				// The last "--- screen ---" starts the screen shown at 3 s; everything before it
				// belongs to the screen shown at 1 s.
				int menu = output.LastIndexOf("--- screen ---");
				Assert.Contains("button Adverts/Skip", output.Substring(0, menu));
				Assert.DoesNotContain("button Adverts/Skip", output.Substring(menu));
				Assert.Contains("button MenuController/MainMenu/start", output.Substring(menu));
			}
		}

		[Fact]
		public void BannerAutoHidesOnlyInLowQualityAndGoesOnceNoAdsIsBought()
		{
			// The second start comes after going back through the pause menu, so the banner has
			// one more chance to hide.
			const string twoStarts = "wait 8; click start; wait 2; click HUD/pause; wait 0.5; click Pause/Menu; wait 1; click start; wait 1";
			using (var host = new Host())
			{
				// The 600x1000 screen gives low quality; the default screen in the next run never
				// logs a hide.
				string low = host.Run(twoStarts, screen: "600x1000");
				// Removing "\r" lets the two-line expectation match whichever line ending the log
				// uses.
				Assert.Contains("Autohiding banner: True bannerTime: 0\nAdMob: hide banner True", low.Replace("\r", ""));
				Assert.DoesNotContain("AdMob: hide banner", host.Run(twoStarts));

				host.SetPrefs("TotalCoins=60000");
				string bought = host.Run("wait 8; click shop; click buyCoins; click coinsBuy5; wait 1");
				Assert.Contains("AdMob: hide banner True", bought);
				Assert.Equal(1, host.Pref("AdsDisabled"));
				// The coinsBuy5 pack costs 50000 of the 60000 coins, leaving 10000, and sets
				// AdsDisabled to 1.
				Assert.Equal(10000, host.Pref("TotalCoins"));
				// This run relies on AdsDisabled staying saved from the purchase run, across a
				// background and a return.
				string next = host.Run("wait 8; click start; wait 1; show; background; foreground; wait 1");
				Assert.DoesNotContain("Fullscreen request Ads", next);
				Assert.DoesNotContain("AdMob: banner", next);
				Assert.Contains("AdMob: hide banner True", next);
			}
		}

		[Fact]
		public void EachBootShowsTheNextAdvertWhoseBuyOpensItsUrlUntilSkipped()
		{
			using (var host = new Host())
			{
				host.SetPrefs("OwnAdvert=1");
				// Only the first Buy opens a link; the Buy after Skip opens nothing.
				string first = host.Run("wait 0.5; click Adverts/Buy; click Adverts/Skip; click Adverts/Buy");
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(first, "OpenURL "));
				Assert.Contains("OpenURL http://studio.example/adverts/advert_01", first);
				Assert.Contains("Ads skipped", first);
				// The pref goes from 1 to 0 after this boot and back to 1 after the next one,
				// which shows the second advert.
				Assert.Equal(0, host.Pref("OwnAdvert"));

				Assert.Contains("OpenURL http://studio.example/adverts/advert_02", host.Run("wait 0.5; click Adverts/Buy"));
				Assert.Equal(1, host.Pref("OwnAdvert"));
			}
		}

		[Fact]
		public void PurchaseEndsUnpaidAndAddsNoCoinsUnlessATestPaysIt()
		{
			const string buy = "wait 8; click shop; click buyCoins; click coinsBuy1; wait 1; show";
			using (var host = new Host())
			{
				host.SetPrefs("TotalCoins=70");
				string unpaid = host.Run(buy);
				Assert.Contains("Billing supported: True", unpaid);
				Assert.Contains("purchaseCancelledEvent: str_coins_2", unpaid);
				// Without the paying host the purchase is cancelled, so both the shop label and
				// the saved pref stay at 70.
				Assert.Equal("70", Host.Label(unpaid, "ShopScroll/coins"));
				Assert.Equal(70, host.Pref("TotalCoins"));

				string paid = host.Run(buy, entry: "TestEntry.dll");
				Assert.Contains("purchaseSucceededEvent: str_coins_2", paid);
				// coinsBuy1 adds 50000: 70 + 50000 = 50070.
				Assert.Equal("50070", Host.Label(paid, "ShopScroll/coins"));
				Assert.Equal(50070, host.Pref("TotalCoins"));
			}
		}

		[Fact]
		public void EarnedTapjoyCurrencyIsSpentIntoTheCoinsOnce()
		{
			using (var host = new Host())
			{
				string output = host.Run("wait 8; background; wait 1; foreground; wait 1; show", entry: "TestEntry.dll");
				Assert.Contains("Tapjoy connect failed: no network", output);
				Assert.Contains("CurrencyEarned: 250", output);
				Assert.Contains("TapPointsSpent: 0", output);
				// The coins are 250, not 500, after a background and a return, so the award is
				// counted once.
				Assert.Equal("250", Host.Label(output, "MainMenu/coins"));
				Assert.Equal(250, host.Pref("TotalCoins"));
			}
		}

		[Fact]
		public void OnlyANewBestDistanceIsSubmittedToTheLeaderboard()
		{
			const string run = "wait 8; click start; wait 40; click friendGC; wait 1";
			using (var host = new Host())
			{
				host.SetPrefs("MaxDistance=100000");
				Assert.DoesNotContain("Heyzap: submit score", host.Run(run));
				// A distance below 100000 leaves the best unchanged and submits nothing.
				Assert.Equal(100000, host.Pref("MaxDistance"));

				host.SetPrefs("MaxDistance=5");
				string best = host.Run(run);
				int distance = host.Pref("MaxDistance");
				Assert.True(distance > 5);
				// The submitted score must equal the new stored best.
				Assert.Contains("Heyzap: submit score " + distance + " meters to leaderboard leaderboard_distance", best);
				Assert.Contains("Heyzap: would show leaderboard leaderboard_distance", best);
			}
		}

		[Fact]
		public void ReturningToTheAppReinitsAdsShowsTheBannerAndAsksForPoints()
		{
			using (var host = new Host())
			{
				string output = host.Run("wait 8; click gameCenter; background; foreground; wait 1").Replace("\r", "");
				Assert.Contains("Heyzap: check-in", output);
				// Only the text after the check-in is checked, so the init and banner lines there
				// come from returning to the app.
				string back = output.Substring(output.IndexOf("Heyzap: check-in"));
				Assert.Contains("AdMob: init YOUR_ADMOB_PUBLISHER_ID\nAdMob: banner smartBanner at TopCenter", back);
				Assert.Contains("TapPointsLoaded: 0", back);
				Assert.DoesNotContain("CurrencyEarned", output);
			}
		}
	}
}
