using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager Instance;
	private RewardedAd rewardedAd;
    void Start()
    {
        Instance = this;
		MobileAds.SetiOSAppPauseOnBackground(true);
		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(HandleInitCompleteAction);
    }
	  private void HandleInitCompleteAction(InitializationStatus initstatus)
    {
        // Callbacks from GoogleMobileAds are not guaranteed to be called on main thread.
        MobileAdsEventExecutor.ExecuteInUpdate(() =>
        {
            CreateAndLoadRewardedAd();
        });
    }

    public void CreateAndLoadRewardedAd()
    {
        string adUnitId = "ca-app-pub-3940256099942544/5224354917";

        this.rewardedAd = new RewardedAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.rewardedAd.OnAdLoaded += this.HandleRewardedAdLoaded;
        // Called when the user should be rewarded for interacting with the ad.
        this.rewardedAd.OnUserEarnedReward += this.HandleUserEarnedReward;
        // Called when the ad is closed.
        this.rewardedAd.OnAdClosed += this.HandleRewardedAdClosed;
        this.rewardedAd.OnAdFailedToLoad += this.HandleRewardedAdFailedToLoad;
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded ad with the request.
        this.rewardedAd.LoadAd(request);
        Debug.LogError("AD create");
    }
    public void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        Debug.LogError("HandleRewardedAdClosed");
        // A rewarded ad is shown only once, so a new one is loaded after each close to have one
        // ready for the next ShowAd.
        CreateAndLoadRewardedAd();
    }
    int adtype=1;
    public bool ShowAd(int type)
    {
        // Stored before showing because the reward callback arrives later and reads it. Every
        // value currently takes the default branch.
        this.adtype = type;
        // No ad exists yet until the SDK has finished initializing.
        if (this.rewardedAd != null && this.rewardedAd.IsLoaded())
        {
            this.rewardedAd.Show();
            return true;
        }
        else
        {
            Debug.LogError("Ad not ready");
            // Nothing is queued. The caller decides what to do when no ad is ready.
            return false;
        }
    }
    public void HandleUserEarnedReward(object sender, Reward args)
    {
        // The reward opens and closes panels, so it runs on the main thread like the init callback.
        MobileAdsEventExecutor.ExecuteInUpdate(() =>
        {
            switch (this.adtype)
            {
                default:
                    CyritecInterface.GetInstance().AdReward();
                    break;
            }
        });
    }
    public void HandleRewardedAdFailedToLoad(object sender, AdErrorEventArgs args)
    {
        print("HandleRewardedAdFailedToLoad event received with message: " + args.Message);
        // Waits 4 before retrying the load. The tick disposes its own timer so that each failure
        // triggers only one retry. The timer is scheduled on the main thread, which runs the timers.
        MobileAdsEventExecutor.ExecuteInUpdate(() =>
        {
            Singleton<TimerManager>.Instance.Schedule(4, delegate (Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                // Skips the retry if an ad has loaded in the meantime.
                if (!this.rewardedAd.IsLoaded())
                {
                    this.CreateAndLoadRewardedAd();
                }
            }, true);
        });
    }

    public void HandleRewardedAdLoaded(object sender, EventArgs args)
    {
        print("HandleRewardedAdLoaded event received");
    }
}
