/*
 * Connects to the Tapjoy service through TapjoyPlugin, checks the connection every 30 seconds, and
 * shows banner, offer wall and full-screen ads. Awake subscribes the handlers to the plugin's
 * static events and OnDestroy removes the same set, so callbacks reach this object only while it
 * lives. isConnected is set only by the connect callbacks. show_banner and openingFullScreenAd
 * decide whether a fetched display ad is actually shown.
 */
using UnityEngine;

public class TapjoyManager : MonoBehaviour
{	
	string tapPointsLabel = string.Empty;
	
	/// <summary>
	/// openingFullScreenAd is true between HandleViewOpened and HandleViewClosed and keeps fetched
	/// display ads from being shown.
	/// </summary>
	bool autoRefresh, openingFullScreenAd;
	/// <summary>
	/// Starts false, so the first periodic check requests a connection.
	/// </summary>
	bool isConnected = false;

	/// <summary>
	/// Set by ShowBanner and cleared by HideBanner; HandleGetDisplayAdSucceeded shows nothing while
	/// it is false.
	/// </summary>
	bool show_banner = false;

	static System.Collections.Generic.Dictionary<string,int> dk;
	
	// Use this for initialization
	void Start()
	{
		// On Android the calling thread is attached to the Java VM before the plugin makes JNI
		// calls.
		if( Application.platform == RuntimePlatform.Android )
		{
			AndroidJNI.AttachCurrentThread(); // Fix for Galaxy Nexus bug (http://code.google.com/p/android/issues/detail?id=21439)
		}
		
		// The repeating check below first fires half a second after Start and then every 30
		// seconds; Awake has already subscribed the handlers that receive its results.
		TapjoyPlugin.EnableLogging( true );
		
		// setup the reconnect call which can be done even after a successful connection has been made to the server
		InvokeRepeating( "CheckConnectionAndReconnect", 0.5f, 30f );
	}

	/// <summary>
	/// Subscribing here, before Start, means the connect callbacks are in place before any
	/// connection request is made.
	/// </summary>
	void Awake()
	{
		print( "Manager Awaking and adding Tapjoy Events" );
		// subscribe to all Tapjoy events. You can do this from any MonoBehaviour, just make sure you have an Awake method!
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded += HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDailyRewardAdSucceeded += HandleGetDailyRewardAdSucceeded;
		TapjoyPlugin.getDailyRewardAdFailed += HandleGetDailyRewardAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded += HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed += HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened += HandleViewOpened;
		TapjoyPlugin.viewClosed += HandleViewClosed;
		TapjoyPlugin.showOffersFailed += HandleShowOffersFailed;
	}

	// Unsubscribe from events when the MonoBehaviour dies
	void OnDestroy()
	{
		print( "Manager Disabling and removing Tapjoy Events" );
		// unsubscribe from all Tapjoy events
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded -= HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDailyRewardAdSucceeded -= HandleGetDailyRewardAdSucceeded;
		TapjoyPlugin.getDailyRewardAdFailed -= HandleGetDailyRewardAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded -= HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed -= HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened -= HandleViewOpened;
		TapjoyPlugin.viewClosed -= HandleViewClosed;
		TapjoyPlugin.showOffersFailed -= HandleShowOffersFailed;

		// Also stops the repeating reconnect check started in Start, so a destroyed manager no
		// longer polls the connection.
		CancelInvoke ();
	}
	
	/// <summary>
	/// While not connected, each call requests a connection only on Android or iOS. On any platform
	/// it still prefetches a display ad and asks the advertisements screen to check tap points.
	/// </summary>
	public void CheckConnectionAndReconnect()
	{
		//get the connected value. Attempt to reconnect if we are not connected
		if(IsConnected()==false) {

			Debug.Log ("Manager SWIMMER - tapjoy - reconnecting");			
			if( Application.platform == RuntimePlatform.Android ){
				TapjoyPlugin.RequestTapjoyConnect("YOUR_ANDROID_APP_ID","YOUR_ANDROID_SECRET_KEY");

			}else if( Application.platform == RuntimePlatform.IPhonePlayer ){

				System.Collections.Generic.Dictionary<string,string> dictionary = new System.Collections.Generic.Dictionary<string,string>();
				dictionary.Add("TJC_OPTION_COLLECT_MAC_ADDRESS","1");
				TapjoyPlugin.RequestTapjoyConnect("YOUR_IOS_APP_ID","YOUR_IOS_SECRET_KEY",dictionary);
			}

			TapjoyPlugin.GetDisplayAd(); // precache the first ad
			Managers.Screen.Advertisements.CheckTapPoints();

		} else {
			Debug.Log ("Manager SWIMMER - tapjoy - no reconnection needed");			
		}
	}
	
	public bool IsConnected()
	{
		return isConnected;
	}
	
	/// <summary>
	/// show_banner is set before the fetch so the success callback shows the ad. Positions are
	/// offsets from the top-left corner as fractions of screen size: on 1280x720, "bottom" moves to
	/// (128, 576). An unknown position leaves the ad where it was.
	/// </summary>
	public void ShowBanner(string position)
	{
		show_banner = true;
		TapjoyPlugin.GetDisplayAd();
		TapjoyPlugin.EnableDisplayAdAutoRefresh(true);
		switch (position) {
			case "left":
			TapjoyPlugin.MoveDisplayAd( 0, 0); // top left
			break;
			case "center":
			TapjoyPlugin.MoveDisplayAd( (int) ( Screen.width *0.1f ), 0); // center
			break;
			case "right":
			TapjoyPlugin.MoveDisplayAd( (int) ( Screen.width *0.2f ), 0); // top right
			break;
			case "bottom":
			TapjoyPlugin.MoveDisplayAd( (int) ( Screen.width *0.1f ), (int) (Screen.height *0.8f)); // bottom
			break;
		}
	}
	/// <summary>
	/// Clearing the flag also keeps a later fetch from showing the banner again.
	/// </summary>
	public void HideBanner()
	{
		show_banner = false;
		TapjoyPlugin.HideDisplayAd();
	}
	
	
	public void ShowOfferWall()
	{
		TapjoyPlugin.ShowOffers();
	}
	/// <summary>
	/// Shows right after requesting; HandleGetFullScreenAdSucceeded calls ShowFullScreenAd again
	/// once the fetch succeeds.
	/// </summary>
	public void ShowFeaturedPanel()
	{
		TapjoyPlugin.GetFullScreenAd();
		TapjoyPlugin.ShowFullScreenAd();
	}	
	/// <summary>
	/// Fetches only; the ad appears only if show_banner is already true.
	/// </summary>
	public void ShowPanel()
	{
		TapjoyPlugin.GetDisplayAd();
	}

	/// <summary>
	/// CheckConnectionAndReconnect reads this flag through IsConnected.
	/// </summary>
	public void HandleTapjoyConnectSuccess()
	{
		print( "Manager HandleTapjoyConnectSuccess" );
		isConnected = true;
	}
	
	
	public void HandleTapjoyConnectFailed()
	{
		print( "Manager HandleTapjoyConnectFailed" );
		isConnected = false;
	}
	
	void HandleGetTapPointsSucceeded( int points )
	{
		print( "Manager HandleGetTapPointsSucceeded: " + points );
	}
	
	
	public void HandleGetTapPointsFailed()
	{
		print( "Manager HandleGetTapPointsFailed" );
	}
	
	
	public void HandleSpendTapPointsSucceeded( int points )
	{
	}
	
	
	public void HandleSpendTapPointsFailed()
	{
		Debug.Log("Manager HandleSpendTapPointsFailed ");
		print( "Manager HandleSpendTapPointsFailed" );
	}
	
	
	public void HandleAwardTapPointsSucceeded()
	{
	}
	
	
	public void HandleAwardTapPointsFailed()
	{
		print( "Manager HandleAwardTapPointsFailed" );
	}	
	
	
	/// <summary>
	/// Records the amount in tapPointsLabel and shows the plugin's default earned-currency alert.
	/// </summary>
	public void HandleTapPointsEarned(int points)
	{
		Debug.Log("Manager HandleTapPointsEarned: " + points); 
		print( "Manager CurrencyEarned: " + points );
		tapPointsLabel = "Currency Earned: " + points;
		
		TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
	}
	
	
	public void HandleGetFullScreenAdSucceeded()
	{
		print( "Manager HandleGetFullScreenAdSucceeded" );
		TapjoyPlugin.ShowFullScreenAd();
	}
	
	
	public void HandleGetFullScreenAdFailed()
	{
		print( "Manager HandleGetFullScreenAdFailed" );
	}
	
	
	/// <summary>
	/// A fetched daily reward ad is shown at once.
	/// </summary>
	public void HandleGetDailyRewardAdSucceeded()
	{
		print( "Manager HandleGetDailyRewardAdSucceeded" );
		
		TapjoyPlugin.ShowDailyRewardAd();
	}
	
	
	public void HandleGetDailyRewardAdFailed()
	{
		print( "Manager HandleGetDailyRewardAdFailed" );
	}
	
	
	/// <summary>
	/// Returns before logging when no banner is wanted.
	/// </summary>
	public void HandleGetDisplayAdSucceeded()
	{
		if(show_banner == false)
			return;

		print( "Manager HandleGetDisplayAdSucceeded" );
		
		//we only show the display ad here if we aren't loading a full screen ad (to avoid conflicts)
		if( openingFullScreenAd == false )
			TapjoyPlugin.ShowDisplayAd();
	}
	
	
	public void HandleGetDisplayAdFailed()
	{
		print( "Manager HandleGetDisplayAdFailed" );
	}
	
	
	public void HandleVideoAdStarted()
	{
		print( "Manager HandleVideoAdStarted" );
	}
	
	
	public void HandleVideoAdFailed()
	{
		print( "Manager HandleVideoAdFailed" );
	}
	
	
	public void HandleVideoAdCompleted()
	{
		print( "Manager HandleVideoAdCompleted" );
	}
	
	
	public void HandleViewOpened( TapjoyViewType viewType )
	{
		print( "Manager HandleViewOpened of view type " + viewType.ToString() );
		
		//mark that we are doing a full screen ad so the display ad doesn't get triggered
		openingFullScreenAd = true;
	}
	
	
	public void HandleViewClosed( TapjoyViewType viewType )
	{
		print( "Manager HandleViewClosed of view type " + viewType.ToString() );

		//full screen ad closed so we can remove the flag
		openingFullScreenAd = false;
		// Tap points are checked again after each view closes.
		Managers.Screen.Advertisements.CheckTapPoints();
	}
	
	
	public void HandleShowOffersFailed()
	{
		print( "Manager HandleShowOffersFailed" );
	}
	
	
	/// <summary>
	/// Sets the label text shown while tap points are being refreshed.
	/// </summary>
	public void ResetTapPointsLabel()
	{
		tapPointsLabel = "Updating Tap Points...";
	}
}
