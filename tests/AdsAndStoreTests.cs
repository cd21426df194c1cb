// Issue 8 [Ads and store]: TapjoyManager and AdsScreenManager with the ad stand-in, InAppsManager with the store stand-in,
// through the game as the host joins it. Only these tests' own TestGivePoints / TestMarkBought give points or pay.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsAndStoreTests : IDisposable
{
	const string NoAds = "SWIMMER_IAP_NOADS";

	// The ad stand-in is static: points given here must not reach the next test's launch.
	public void Dispose()
	{
		TapjoyPlugin.TestReset();
	}

	// ---- job 1: connect and reconnect ----

	[Fact]
	public void ConnectIsAskedAtStartAndNoMoreOnceConnected()
	{
		Boot();
		Assert.Equal(1, Asked("RequestTapjoyConnect"));
		Assert.True(Tapjoy.IsConnected());

		string log = Play.Do("run 60");    // the 30-s checks at 30.5 s and 60.5 s
		Assert.Equal(1, Asked("RequestTapjoyConnect"));
		Assert.Equal(2, Regex.Matches(log, "no reconnection needed").Count);
	}

	[Fact]
	public void AFailedConnectIsAskedAgainAtTheNextCheckWhichPaysThePointsEarnedOffline()
	{
		Boot();
		Tapjoy.HandleTapjoyConnectFailed();    // what the plug-in's connectCallFailed calls
		TapjoyPlugin.TestGivePoints(40);
		OpenFreeCoins();
		TapLine("label \"Free Offers\"");      // offline: no offer wall, no query
		Assert.Equal(0, Asked("ShowOffers"));
		Assert.Equal(0, Asked("QueryTapPoints: 40"));
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Gold());

		Play.Do("run 20");                      // past the check at 30.5 s
		Assert.Equal(2, Asked("RequestTapjoyConnect"));
		Assert.True(Tapjoy.IsConnected());
		Assert.Equal(40, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(40, Managers.Settings.LoadTapPoints());
	}

	// ---- job 2: ads per screen ----

	[Fact]
	public void EveryScreenChangeShowsOrHidesTheBannerForThatScreen()
	{
		Boot();
		TapjoyPlugin.Requests.Clear();
		TapLine("button settings_btn");        // Settings is screen 2: a banner at the left
		Assert.Equal(new[] { "GetDisplayAd: no ad", "EnableDisplayAdAutoRefresh True", "MoveDisplayAd 0,0" }, TapjoyPlugin.Requests);
		TapjoyPlugin.Requests.Clear();
		TapLine("button play");                // back to the main menu, screen 1: hidden
		Assert.Equal(new[] { "HideDisplayAd" }, TapjoyPlugin.Requests);

		EnterLevel();
		Assert.Equal("Run", Managers.Screen.GameScreen.GameScreen.ToString());
		TapjoyPlugin.Requests.Clear();
		string log = TapLine("button pause");  // game screen Pause (3): a centred banner
		Assert.Contains("HandleGameScreenDisplay: 3", log);
		Assert.Equal(new[] { "GetDisplayAd: no ad", "EnableDisplayAdAutoRefresh True", "MoveDisplayAd 96,0" }, TapjoyPlugin.Requests);
		TapjoyPlugin.Requests.Clear();
		log = TapLine("button pause");         // resume: the run is redisplayed (4), hidden
		Assert.Contains("HandleGameScreenReDisplay: 4", log);
		Assert.Equal(new[] { "HideDisplayAd" }, TapjoyPlugin.Requests);
	}

	[Fact]
	public void OfflineNoBannerIsAskedForButHidingStillReachesThePlugin()
	{
		Boot();
		Tapjoy.HandleTapjoyConnectFailed();
		TapjoyPlugin.Requests.Clear();
		string log = TapLine("button settings_btn");
		Assert.Contains("banner - none connected", log);
		Assert.Empty(TapjoyPlugin.Requests);
		TapLine("button play");
		Assert.Equal(new[] { "HideDisplayAd" }, TapjoyPlugin.Requests);
	}

	// The shop and out-of-coins promotions themselves are InGameScreenTests' job 5.
	[Fact]
	public void TheHudSchedulesNoPromotionBeforeAWorldIsFinishedOrWithAPowerUpAnd5Pearls()
	{
		Assert.Contains(ScreenAfterEnteringALevel(0, 0, 0), new[] { "Start", "Run" });
		Assert.Contains(ScreenAfterEnteringALevel(1, 1, 5), new[] { "Start", "Run" });
	}

	// ---- job 3: offer wall and tap points ----

	[Fact]
	public void FreeOffersRowOpensAnEmptyOfferWallThatClosesWithNoCredit()
	{
		Boot();
		OpenFreeCoins();
		string log = TapLine("label \"Free Offers\"");
		Assert.Contains("HandleViewClosed of view type OFFERWALL", log);
		Assert.Contains("ads manager - CheckTapPoints", log);    // on closing, the points are checked
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Gold());
		Assert.Contains("label \"0\"", Play.Show());
	}

	[Fact]
	public void CheckTapPointsPaysOnlyTheGrowthOverTheSavedTotalAndOnlyOnce()
	{
		Boot();
		OpenFreeCoins();
		TapjoyPlugin.TestGivePoints(30);
		TapLine("label \"Free Offers\"");
		Assert.Equal(30, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(30, Managers.Settings.LoadTapPoints());
		TapLine("label \"Free Offers\"");      // the same total again: nothing more
		Assert.Equal(30, Managers.Settings.LoadBankStatus_Gold());

		Managers.Settings.ClearSettings();     // a progress reset keeps the saved total
		TapjoyPlugin.TestGivePoints(20);
		TapLine("label \"Free Offers\"");
		Assert.Equal(20, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(50, Managers.Settings.LoadTapPoints());

		TapjoyPlugin.TestReset();              // the service's balance drops to 0: nothing taken back
		TapLine("label \"Free Offers\"");
		Assert.Equal(20, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(50, Managers.Settings.LoadTapPoints());
	}

	// ---- job 4: store ----

	[Fact]
	public void StoreRowsAnswerUnpaidSoNothingIsCreditedAndAdsStayOn()
	{
		Boot();
		TapLine("button shop_btn");
		Assert.True(Store.enabled);             // StoreOpening
		OpenShopPage(3);                        // coin packs
		TapLine("label \"Bag of Gold\"");
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(0, Managers.Settings.LoadBankStatus_Pearls());

		OpenShopPage(5);                        // no ads
		TapLine("button \"Remove ads\"");
		TapLine("button \"Restore purchases\"");
		Assert.True(PlayerPrefs.HasKey("NO-ADS"));
		Assert.False(Managers.Settings.isAdsBlocked());
		Assert.Contains("button \"Remove ads\"", Play.Show());
		Assert.Equal(0, Managers.Settings.LoadPurchaseCount());
	}

	[Fact]
	public void APaidCoinPackGivesTheShopItemWithItsInAppCode()
	{
		Boot();
		TapLine("button shop_btn");
		OpenShopPage(3);
		Store.TestMarkBought("SWIMMER_IAP_GOLD_LARGE");
		TapLine("label \"Chest of Gold\"");
		Assert.Equal(3000, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(40, Managers.Settings.LoadBankStatus_Pearls());
		Assert.Equal(1, Managers.Settings.LoadPurchaseCount());
		TapLine("label \"Bag of Gold\"");       // not paid: still nothing for it
		Assert.Equal(3000, Managers.Settings.LoadBankStatus_Gold());
		Assert.Equal(1, Managers.Settings.LoadPurchaseCount());
	}

	[Fact]
	public void RestoreSavesNoAdsAsTheStoreReportsIt()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("NO-ADS", 1);       // saved blocked, but the store has no such purchase
		TapjoyPlugin.TestReset();
		Play.Boot();
		TapLine("button shop_btn");
		OpenShopPage(5);
		Assert.DoesNotContain("Remove ads", Play.Show());
		TapLine("button \"Restore purchases\"");
		Assert.False(Managers.Settings.isAdsBlocked());
		Assert.Contains("button \"Remove ads\"", Play.Show());

		Store.TestMarkBought(NoAds);
		TapLine("button \"Restore purchases\"");
		Assert.True(Managers.Settings.isAdsBlocked());
		Assert.DoesNotContain("Remove ads", Play.Show());
		Managers.Data.InApps.BuyNoAdsItem();   // blocked already: not bought again, though the store would complete it
		Assert.Equal(0, Managers.Settings.LoadPurchaseCount());
		TapLine("button play");                 // main menu, then Settings, a banner screen: nothing asked
		TapjoyPlugin.Requests.Clear();
		TapLine("button settings_btn");
		Assert.Empty(TapjoyPlugin.Requests);
	}

	// ---- helpers ----

	static void Boot()
	{
		TapjoyPlugin.TestReset();
		Play.FreshBoot();
	}

	static TapjoyManager Tapjoy { get { return Managers.Data.GetComponent<TapjoyManager>(); } }
	static IAPTest Store { get { return Managers.Data.GetComponent<IAPTest>(); } }

	static int Asked(string request)
	{
		return TapjoyPlugin.Requests.Count(r => r.StartsWith(request));
	}

	// Taps the centre of the first shown line starting with the given text, runs 0.5 s; returns what the tap printed.
	static string TapLine(string start) { return Play.TapLine(start, 0.5f); }

	static void OpenFreeCoins()
	{
		TapLine("button shop_btn");
		TapLine("button more");
	}

	// The open shop's page (3 gold, 5 no ads): InGameShopScreen has no button that opens these pages.
	static void OpenShopPage(int page)
	{
		InGameShopScreen shop = UnityEngine.Object.FindObjectOfType<InGameShopScreen>();
		FieldInfo field = typeof(InGameShopScreen).GetField("currentPage", BindingFlags.Instance | BindingFlags.NonPublic);
		field.SetValue(shop, Enum.ToObject(field.FieldType, page));
		Play.Do("run 0.1");
	}

	static void EnterLevel()
	{
		TapLine("button play");                 // character selection
		TapLine("button play");                 // stage selection
		TapLine("button play");                 // the first open level
		Play.Do("run 10");
	}

	static string ScreenAfterEnteringALevel(int worldProgress, int boostStock, int pearls)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("World Index", worldProgress);
		PlayerPrefs.SetInt("Player Shop Item Stock - 0_0", boostStock);
		PlayerPrefs.SetInt("Player Bank - Pearls", pearls);
		TapjoyPlugin.TestReset();
		Play.Boot();
		EnterLevel();
		return Managers.Screen.GameScreen.GameScreen.ToString();
	}
}
