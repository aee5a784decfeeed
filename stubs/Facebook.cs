// Stand-in for the Facebook Audience Network binding (an ad service): it answers as a network that
// fills every request: a loaded banner shows its placement id, an interstitial calls OnAdLoaded on the
// listener set by then, and a shown one is printed by the device.
using Android.Content;
using stubs;

namespace Xamarin.Facebook.Ads
{
    public interface IAd { }
    public class AdError { }
    public interface IInterstitialAdListener
    {
        void OnAdClicked(IAd p0);
        void OnAdLoaded(IAd p0);
        void OnError(IAd p0, AdError p1);
        void OnInterstitialDismissed(IAd p0);
        void OnInterstitialDisplayed(IAd p0);
        void OnLoggingImpression(IAd p0);
    }
    public static class AudienceNetworkAds { public static void Initialize(Context context) { } }
    public class AdSize { public static AdSize BannerHeight50 { get; } = new AdSize(); }
    public class AdView : Android.Views.View, IAd
    {
        readonly string placementId;
        bool loaded;
        public AdView(Context context, string placementId, AdSize adSize) : base(context) { this.placementId = placementId; }
        public void LoadAd() => loaded = true;
        internal override string shows => loaded ? "facebook banner " + placementId : null;
    }
    public class InterstitialAd : IAd
    {
        readonly string placementId;
        IInterstitialAdListener listener;
        bool destroyed;
        public InterstitialAd(Context context, string placementId) { this.placementId = placementId; }
        public void SetAdListener(IInterstitialAdListener listener) => this.listener = listener;
        public void LoadAd() => Host.Post(() => { if (!destroyed) listener?.OnAdLoaded(this); });
        public bool Show()
        {
            Host.Show("ad shown: facebook interstitial " + placementId);
            listener?.OnInterstitialDisplayed(this);
            return true;
        }
        public void Destroy() => destroyed = true;
    }
}
