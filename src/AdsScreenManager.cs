/*
 * Routes the game's ad calls to a TapjoyManager on the same GameObject and decides, for each
 * screen, whether a banner is shown, hidden or replaced by a featured panel. Launch must run
 * first, because it fetches the TapjoyManager that the connection-checked methods use. Screens
 * arrive as integer codes through the three Handle methods, which map each code to banner calls.
 * Opening the in-game HUD can also schedule one of two promotions after a short delay through
 * Unity's Invoke, and each HandleGameScreenDisplay call cancels any promotion still pending.
 */
using UnityEngine;

public class AdsScreenManager : MonoBehaviour
{
    private TapjoyManager tapjoy;
    private int show_crossPromotion_step = 1;
    private int show_crossPromotion_count = 0;
    private int advertising_step = 1;
    private int advertising_count = 0;
    private int virtualGoods_step = 1;
    private int virtualGoods_count = 0;
    private int offer_wall_step = 1;
    private int offer_wall_count = 0;

    public enum AdsScreens
    {
        None,
        CrossPromotion,
        Interstitial,
        Reward,
        Advertising,
        OfferWall,
    }

    public void Launch()
    {
        // GetComponent returns null when no TapjoyManager is on this GameObject, so the
        // connection-checked methods below need both components on the same object.
        tapjoy = GetComponent<TapjoyManager>();
        SendOpenNotification();
    }

    public void SendOpenNotification()
    {               
    }

    #region TAPJOY
    /// <summary>
    /// Credits only the increase since the last check, because the saved point total acts as a
    /// high-water mark. For example, saved 10 and queried 25 adds 15 gold and saves 25, while a
    /// query at or below the saved value credits nothing and changes nothing.
    /// </summary>
    public void CheckTapPoints()
    {
        Debug.Log("SWIMMER - ads manager - CheckTapPoints");

        if (tapjoy.IsConnected())
        {
            int newPointsValue = TapjoyPlugin.QueryTapPoints();
            if (newPointsValue > Managers.Settings.LoadTapPoints())
            {
                int tapPonts = newPointsValue - Managers.Settings.LoadTapPoints();
                // Saving the new total stops the next check from crediting these points again.
                Managers.Settings.SaveTapPoints(newPointsValue);

                Managers.Settings.SaveBankStatus_Gold(Managers.Settings.LoadBankStatus_Gold() + tapPonts);
            }
        }
    }

    public void ShowPanel()
    {
        Debug.Log("SWIMMER - ads manager - ShowPanel");
        if (tapjoy.IsConnected())
        {
            tapjoy.ShowPanel();
        }
    }

    public void ShowFeaturedPanel()
    {
        Debug.Log("SWIMMER - ads manager - ShowFeaturedPanel");
        if (tapjoy.IsConnected())
        {
            tapjoy.ShowFeaturedPanel();
        }
    }


    /// <summary>
    /// Blocked ads return before the connection check and the logging. The position string is
    /// passed on unchanged; this class uses "left", "right" and "center".
    /// </summary>
    public void ShowBanner(string position)
    {
        if (Managers.Settings.isAdsBlocked()) { return; }

        Debug.Log("SWIMMER - ads manager - show banner");
        if (tapjoy.IsConnected())
        {
            tapjoy.ShowBanner(position);
        }
        else
        {
            Debug.Log("SWIMMER - banner - none connected");
        }
    }

    /// <summary>
    /// Unlike the show methods, this calls the plugin directly, with no IsConnected check and no
    /// use of the tapjoy field.
    /// </summary>
    public void HideBanner()
    {
        Debug.Log("SWIMMER - ads manager - HideBanner");
        TapjoyPlugin.HideDisplayAd();
    }

    public void ShowNotification()
    {
    }

    public void ShowOfferWall()
    {
        if (tapjoy.IsConnected())
        {
            tapjoy.ShowOfferWall();
        }
    }
    #endregion
    /// <summary>
    /// Codes 2, 6, 7 and 9 show a banner at a fixed position, and 1, 3, 4 and 5 hide it. Any other
    /// code, such as 8, leaves the banner as it was.
    /// </summary>
    public void HandleScreenDisplay(int currentScreen)
    {
        Debug.Log("AdsScreenManager - HandleScreenDisplay: " + currentScreen);

        switch (currentScreen)
        {
            case 1: //TitleScreen
                HideBanner();
                break;
            case 2: //MainMenu
                ShowBanner("left");
                break;
            case 3: //IAPScreen
                HideBanner();
                break;
            case 4: //SettingsScreen
                HideBanner();
                break;
            case 5: //AdvertisingScreen
                HideBanner();
                break;
            case 6: //StageScreen
                ShowBanner("right");
                break;
            case 7: //ShopScreen
                ShowBanner("right");
                break;
            case 9: //DonateScreen
                ShowBanner("center");
                break;
        }
    }

    public void HandleGameScreenDisplay(int currentScreen)
    {
        Debug.Log("AdsScreenManager - HandleGameScreenDisplay: " + currentScreen);
        // Drops any delayed promotion scheduled by an earlier HUD visit, so it cannot appear over
        // the screen being opened now.
        CancelInvoke();

        switch (currentScreen)
        {
            case 1: //HudGameScreen
                HideBanner();

                // At most one promotion is scheduled, because the out-of-coins check runs only
                // when the shop promotion was not.
                if (!Check_ShowShopPromotion())
                {
                    Check_ShowOutOfCoinsPromotion();
                }

                break;
            case 4: //MenuGameScreen
                HideBanner();
                break;
            case 3: //GameOverGameScreen
                ShowBanner("center");
                break;
            case 8: //SteerGameScreen
                ShowFeaturedPanel();
                HideBanner();
                break;
            case 9: //GyroGameScreen
                HideBanner();
                ShowFeaturedPanel();
                break;
            case 10: //TestScreen
                HideBanner();
                break;
            case 5: //PauseGameScreen
                ShowFeaturedPanel();
                break;
            case 6: //TutorialGameScreen
                HideBanner();
                break;
            case 7: //CheckpointGameScreen
                HideBanner();
                break;
        }
    }

    /// <summary>
    /// Differs from HandleGameScreenDisplay in several ways: it cancels nothing, schedules no
    /// promotion and opens no featured panel. The pause screen gets a center banner instead.
    /// </summary>
    public void HandleGameScreenReDisplay(int currentScreen)
    {
        Debug.Log("AdsScreenManager - HandleGameScreenReDisplay: " + currentScreen);

        switch (currentScreen)
        {
            case 1: //HudGameScreen
                HideBanner();
                break;
            case 4: //MenuGameScreen
                HideBanner();
                break;
            case 3: //GameOverGameScreen
                ShowBanner("center");
                break;
            case 8: //SteerGameScreen
                HideBanner();
                break;
            case 9: //GyroGameScreen
                HideBanner();
                break;
            case 10: //TestScreen
                HideBanner();
                break;
            case 5: //PauseGameScreen
                ShowBanner("center");
                break;
            case 6: //TutorialGameScreen
                HideBanner();
                break;
            case 7: //CheckpointGameScreen
                HideBanner();
                break;
        }
    }


    #region Out of coins promotion and Shop promotion functions
    /// <summary>
    /// Returns true only after scheduling the shop promotion, which needs a world index above 0 and
    /// no stocked shop items. The HUD case uses the result to skip the out-of-coins check.
    /// </summary>
    private bool Check_ShowShopPromotion() 
    {
        if (Managers.Settings.LoadWorldProgressIndex() == 0)      
        {
            return false;                      
        }

        var shopItems = Managers.Data.ShopItems.FindShopItemWithStock();
        if (shopItems.Count == 0)
        {
            // Invoke finds the method by this name string, so renaming either side silently stops
            // the promotion. It fires 0.7 seconds later unless CancelInvoke runs first.
            Invoke("Delayed_ShowShopPromotion", 0.7f);
            return true;
        }

        return false;
    }

    private void Delayed_ShowShopPromotion()
    {
        Managers.Screen.GameScreen.ShowShopPromotion();
    }

    private bool Check_ShowOutOfCoinsPromotion()
    {
        if (Managers.Settings.LoadWorldProgressIndex() == 0) 
        {
            return false;            
        }

        // Triggers only when the player is below both prices. Gold 4000 with 3 pearls schedules
        // the promotion, but gold 6000 with 0 pearls does not, because the gold test fails.
        int goldPrice = 5000;
        int pearlPrice = 5;
        int gold = Managers.Settings.LoadBankStatus_Gold();
        int pearls = Managers.Settings.LoadBankStatus_Pearls();
        if (gold < goldPrice && pearls < pearlPrice)
        {
            Invoke("Delayed_ShowOutOfCoinsPromotion", 0.7f);
            return true;
        }

        return false;
    }

    private void Delayed_ShowOutOfCoinsPromotion()
    {
        Managers.Screen.GameScreen.ShowOutOfCoinsPromotion();             
    }
    #endregion 

    public void ShowReward()
    {
    }

    public void ShowLaunchReward()
    {
    }

    public void ShowVirtualGoodsPromotion()
    {
    }
}
