// Stands in for the Google Mobile Ads SDK (GoogleMobileAds.Api, GoogleMobileAds.Common): a rewarded ad
// that loads at once and, when shown, reports the reward and then the close.
using System;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus { }
    public class Reward : EventArgs { }
    public class AdErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }
        public static void Initialize(Action<InitializationStatus> initCompleteAction) => initCompleteAction(new InitializationStatus());
    }

    public class RewardedAd
    {
        internal static bool failNext;
        bool loaded;

        public RewardedAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        public static void FailNextLoadForTest() => failNext = true;

        /// <summary>
        /// Loading completes inside this call, or fails once after FailNextLoadForTest. The SDK
        /// instead loads over the network and raises these events later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (failNext)
            {
                failNext = false;
                OnAdFailedToLoad?.Invoke(this, new AdErrorEventArgs { Message = "No fill" });
                return;
            }
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        /// <summary>
        /// Reward and close fire at once, with no ad shown.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnUserEarnedReward?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Common
{
    public static class MobileAdsEventExecutor
    {
        public static void ExecuteInUpdate(Action action) => UnityEngine.EngineDriver.nextUpdate.Add(action);
    }
}
