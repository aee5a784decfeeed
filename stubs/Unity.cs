// Stand-in for the Unity Ads SDK binding (an ad service): it answers as a network that fills every
// request: placements are ready after Initialize, a banner loads as a placeholder view, a shown ad is
// printed by the device.
using Android.App;
using Android.Widget;
using Com.Unity3d.Services.Banners.View;
using stubs;

namespace Com.Unity3d.Ads
{
    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string p0);
        void OnUnityAdsStart(string p0);
        void OnUnityAdsError(UnityAds.UnityAdsError p0, string p1);
        void OnUnityAdsFinish(string p0, UnityAds.FinishState p1);
    }
    public class UnityAds
    {
        public enum UnityAdsError { NotInitialized, InternalError }
        public enum FinishState { Error, Skipped, Completed }
        static IUnityAdsListener listener;
        static bool ready;
        public static void Initialize(Activity activity, string gameId, IUnityAdsListener listener, bool testMode)
        {
            UnityAds.listener = listener;
            Host.Post(() => { ready = true; listener.OnUnityAdsReady("rewardedVideo"); });
        }
        /// <summary>
        /// True for every placement id once Initialize's posted work has run. The Unity Ads SDK
        /// answers per placement.
        /// </summary>
        public static bool InvokeIsReady(string placementId) => ready;
        public static void Show(Activity activity, string placementId)
        {
            // Start and Completed are reported at once, without checking readiness. The SDK
            // finishes only after the ad has played.
            Host.Show("ad shown: unity " + placementId);
            listener.OnUnityAdsStart(placementId);
            listener.OnUnityAdsFinish(placementId, FinishState.Completed);
        }
    }
}
namespace Com.Unity3d.Services.Banners
{
    public interface IUnityBannerListener
    {
        void OnUnityBannerClick(string placementId);
        void OnUnityBannerError(string placementId);
        void OnUnityBannerHide(string placementId);
        void OnUnityBannerLoaded(string placementId, Android.Views.View view);
        void OnUnityBannerShow(string placementId);
        void OnUnityBannerUnloaded(string placementId);
    }
    public static class UnityBanners
    {
        public static IUnityBannerListener BannerListener { get; set; }
        public static void Destroy() { }
        public static void SetBannerPosition(BannerPosition position) { }
        public static void LoadBanner(Activity activity, string placementId)
        {
            var l = BannerListener;
            Host.Post(() => l.OnUnityBannerLoaded(placementId, new TextView(activity) { Text = "unity banner " + placementId }));
        }
    }
}
namespace Com.Unity3d.Services.Banners.View
{
    public class BannerPosition { public static BannerPosition BottomCenter { get; } = new BannerPosition(); }
}
