/*
 * Thin wrapper over an IAPTest component on the same GameObject. Init must run first to fetch it.
 * Opening and closing the store toggle its enabled state, purchases go through with quantity 1,
 * completed transactions grant shop items, and restoration saves the no-ads setting from
 * HasBought.
 */
using UnityEngine;
using System;

public class InAppsManager : MonoBehaviour
{
    private bool isAndroid;
    private bool isIPhone;
    private IAPTest inapps;
    private String CODE_IAP_NOADS = "SWIMMER_IAP_NOADS";
    
    public void Init()
    {
        inapps = GetComponent<IAPTest>();
    }

    public void StoreOpening()
    {
        inapps.enabled = true;
    }

    public void StoreClosing()
    {
        inapps.enabled = false;
    }
    
    public void BuyItem(String id)
    {
    	inapps.Buy(id, 1);
    }

    public void BuyNoAdsItem()
    {
        // Ads are already blocked, so no purchase is started.
        if (Managers.Settings.isAdsBlocked())
        {
            return;
        }
    	BuyItem(CODE_IAP_NOADS);
    }
    
    public void RestoreTransactions()
    {
    	inapps.RestoreCompletedTransactions();
    }
    
    public void ProcessTransactionCompleted(String p_id, int amount)
    {
    	Managers.Data.ShopItems.GiveByInAppCode(p_id, amount);
    }
    
    public void ProcessRestorationCompleted()
    {
        Managers.Settings.SaveNoAds(inapps.HasBought(CODE_IAP_NOADS));
    }
}
