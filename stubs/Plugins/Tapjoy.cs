// Stand-in for the Tapjoy plug-in (an ad and offer-wall service, not rebuilt): the events and calls the managers use.
// A connect request succeeds; every ad request finds no ad (its failed event); the offer wall opens and closes empty;
// points are never credited, except by a test's own TestGivePoints. Every call is kept in Requests and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TapjoyViewType { OFFERWALL }

#pragma warning disable 0067 // events the managers subscribe to that this stand-in never has cause to raise
public static class TapjoyPlugin
{
	/// <summary>Every call the plug-in was asked, in order (e.g. "GetDisplayAd: no ad", "HideDisplayAd").</summary>
	public static List<string> Requests = new List<string>();

	static int tapPoints;

	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action getDailyRewardAdSucceeded;
	public static event Action getDailyRewardAdFailed;
	public static event Action getDisplayAdSucceeded;
	public static event Action getDisplayAdFailed;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;
	public static event Action<TapjoyViewType> viewOpened;
	public static event Action<TapjoyViewType> viewClosed;
	public static event Action showOffersFailed;

	static void Record(string request)
	{
		Requests.Add(request);
		Debug.Log("Tapjoy: " + request);
	}

	public static void EnableLogging(bool enable) { Record("EnableLogging " + enable); }

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		RequestTapjoyConnect(appId, secretKey, null);
	}

	public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, string> flags)
	{
		Record("RequestTapjoyConnect: connected");
		if (connectCallSucceeded != null) connectCallSucceeded();
	}

	public static void GetDisplayAd()
	{
		Record("GetDisplayAd: no ad");
		if (getDisplayAdFailed != null) getDisplayAdFailed();
	}

	public static void ShowDisplayAd() { Record("ShowDisplayAd: no ad to show"); }
	public static void HideDisplayAd() { Record("HideDisplayAd"); }
	public static void EnableDisplayAdAutoRefresh(bool enable) { Record("EnableDisplayAdAutoRefresh " + enable); }
	public static void MoveDisplayAd(int x, int y) { Record("MoveDisplayAd " + x + "," + y); }

	public static void GetFullScreenAd()
	{
		Record("GetFullScreenAd: no ad");
		if (getFullScreenAdFailed != null) getFullScreenAdFailed();
	}

	public static void ShowFullScreenAd() { Record("ShowFullScreenAd: no ad to show"); }
	public static void ShowDailyRewardAd() { Record("ShowDailyRewardAd: no ad to show"); }
	public static void ShowDefaultEarnedCurrencyAlert() { Record("ShowDefaultEarnedCurrencyAlert"); }

	/// <summary>The offer wall opens and closes at once, with no offers.</summary>
	public static void ShowOffers()
	{
		Record("ShowOffers: empty offer wall");
		if (viewOpened != null) viewOpened(TapjoyViewType.OFFERWALL);
		if (viewClosed != null) viewClosed(TapjoyViewType.OFFERWALL);
	}

	/// <summary>The points the service holds for this player (0 unless a test gave some).</summary>
	public static int QueryTapPoints()
	{
		Record("QueryTapPoints: " + tapPoints);
		return tapPoints;
	}

	/// <summary>Test-only: the service credits n points (and raises tapPointsEarned).</summary>
	public static void TestGivePoints(int n)
	{
		tapPoints += n;
		Record("TestGivePoints " + n);
		if (tapPointsEarned != null) tapPointsEarned(n);
	}

	/// <summary>Test-only: forgets the points and the recorded requests (subscribers stay).</summary>
	public static void TestReset()
	{
		tapPoints = 0;
		Requests.Clear();
	}
}
