// Stand-ins for the Play Games plug-in (GooglePlayGames, and the Com.Google.Android.Gms binding types
// that src/Com names) and the mobile-ads plug-in (GoogleMobileAds.Api), which can't be had here.
// No ad or account service is reached: ads load at once and Show prints that the ad was shown.
using System;

namespace GooglePlayGames
{
    /// <summary>Plain: Social's local user stands for the player.</summary>
    public class PlayGamesPlatform
    {
        public static void Activate() { }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() => Console.WriteLine("Interstitial ad shown: " + adUnitId);
        public void Destroy() => loaded = false;
    }

    public class Reward : EventArgs { }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.WriteLine("Rewarded video shown");
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    // Named by the binding interfaces in src/Com; nothing calls them.
    public interface PendingResult<R> { }
    public interface GoogleApiClient { }
    public class Status { }
}
