/*
 * Hosts a Ludo web page in a WebView and chooses what to do next from static flags on
 * MainActivity: open a scheme URL in another app, load ads from one of two networks, or show a
 * label that switches to a second WebView screen. webviewplay loads its page and then runs
 * loadyfAsync, which uses appLinkService.checkA to choose between an Audience Network banner and
 * interstitial or Unity Ads. With Unity Ads, the banner is requested only once UnityAdsListener
 * reports a ready placement, and UnityBannerListener then places the banner view in the
 * bannerViewgt container. originalview loads MainActivity.schemeurl and copies its sName query
 * parameter into MainActivity.sname. Each activity's label clears showads and starts the other
 * activity.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.Res;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Newtonsoft.Json;
using FFImageLoading;
using FFImageLoading.Views;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Webkit;
using Android.Net;
using Com.Unity3d.Services.Banners;
using Com.Unity3d.Services.Banners.View;
using Com.Unity3d.Ads;
using Xamarin.Facebook.Ads;
using mypclXam;
using evnelor;
using Android.Content.PM;

namespace LudoPlus
{
    /// <summary>
    /// Because the activity handles orientation and screen-size changes itself, rotating the device
    /// does not recreate it, so the page and ads are not loaded again.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class webviewplay : Activity
    {

        WebView webView;

        /// <summary>
        /// Static, but reassigned from a string resource on every OnCreate; it is read when Unity
        /// Ads is initialised.
        /// </summary>
        private static string _unityGameID;
        private readonly bool _isTestMode = true;
        /// <summary>
        /// The same placement id is used both by Adsbanner and by the ready callback in
        /// UnityAdsListener.
        /// </summary>
        private readonly string _placementId = "banner";
        AppLinkService appLinkService;
        /// <summary>
        /// Stays empty if reading the package name throws, and checkA then receives the empty
        /// string.
        /// </summary>
        string packageName = "";
        TextView markall;
        /// <summary>
        /// Held in a field so that AdListener.OnAdLoaded can reach the loaded interstitial and show
        /// it.
        /// </summary>
        InterstitialAd mInterstitialAd;
        AdView adView;


        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_webview);
            // Only the subdomain comes from the jslink string resource; the scheme, domain and
            // path are fixed.
            string url = "https://" + Resources.GetString(Resource.String.jslink) + ".cloudfront.net/content/ludo/index.html";
          

            webView = FindViewById<WebView>(Resource.Id.webView);
            webView.Settings.JavaScriptEnabled = true;
            // Setting any WebViewClient keeps link navigation inside this WebView instead of
            // handing it to a browser.
            webView.SetWebViewClient(new CustomWebClient(this));
            webView.LoadUrl(url);
            appLinkService = new AppLinkService();
            _unityGameID = Resources.GetString(Resource.String.gameId);

            try
            {
                packageName = Android.App.Application.Context.PackageName;
            }
            catch
            {

            }
            // The returned task is not awaited, so OnCreate finishes while checkA may still be
            // pending; the ad setup runs once the check completes.
            loadyfAsync();

        }
        public void Adsbanner()
        {
            // Destroying any existing banner first means a new load does not stack a second banner
            // on the first one.
            UnityBanners.Destroy();
            UnityBanners.BannerListener = new UnityBannerListener(this);
            UnityBanners.SetBannerPosition(BannerPosition.BottomCenter);
            UnityBanners.LoadBanner(this, _placementId);
        }
        public async Task loadyfAsync()
        {
            // The fromscheme flag takes priority over everything else; only when it is false does
            // showads choose between ads and the label.
            if (MainActivity.fromscheme)
            {
                // ActionView lets the system pick the app that handles the scheme URL, and this
                // activity stays underneath it.
                Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(MainActivity.schemeurl));
                StartActivity(browserIntent);
            }
            else
            {
                if (MainActivity.showads)
                {
                    // A true result selects Audience Network ads, and a false result falls back to
                    // Unity Ads.
                    if (await appLinkService.checkA(packageName, MainActivity.cc))
                    {
                        MainActivity.open = true;
                        AudienceNetworkAds.Initialize(this);
                        // The banner and interstitial placement ids come from the preference keys
                        // "banner" and "inter", which default to an empty string if never stored.
                        adView = new AdView(this, Xamarin.Essentials.Preferences.Get("banner", ""), AdSize.BannerHeight50);
                        LinearLayout adContainer = (LinearLayout)FindViewById(Resource.Id.banner_container);
                        adContainer.AddView(adView);
                        adView.LoadAd();
                        adContainer.AddView(new TextView(this));
                        mInterstitialAd = new InterstitialAd(this, Xamarin.Essentials.Preferences.Get("inter", ""));
                        mInterstitialAd.LoadAd();
                        mInterstitialAd.SetAdListener(new AdListener(this));
                    }
                    else
                    {
                        // No banner is requested here; OnUnityAdsReady loads it once the SDK
                        // reports a ready placement.
                        UnityAds.Initialize(this, _unityGameID, new UnityAdsListener(this), _isTestMode);

                    }
                }
                else
                {
                    markall = (TextView)FindViewById(Resource.Id.markall);
                    // The text comes from MainActivity.sname, which originalview fills from the
                    // sName query parameter of the scheme URL.
                    markall.Text = MainActivity.sname;
                    markall.Click += (sender, e) => {
                        // Clearing showads means that when originalview sends the user back here,
                        // this branch runs again instead of the ad branch.
                        MainActivity.showads = false;
                        Intent intent = new Intent(this, typeof(originalview));
                        StartActivity(intent);
                        Finish();
                    };
                }
            }
        }
        private class UnityAdsListener : Java.Lang.Object, IUnityAdsListener
        {
            private readonly webviewplay activity;

            public UnityAdsListener(webviewplay activity)
            {
                this.activity = activity;
            }

            public void OnUnityAdsError(UnityAds.UnityAdsError p0, string p1)
            {

            }

            public void OnUnityAdsFinish(string p0, UnityAds.FinishState p1)
            {
            }

            /// <summary>
            /// Each ready callback destroys the current banner and loads a fresh one at the bottom
            /// centre, using the activity's placement id.
            /// </summary>
            public void OnUnityAdsReady(string p0)
            {
                UnityBanners.Destroy();
                UnityBanners.BannerListener = new UnityBannerListener(activity);
                UnityBanners.SetBannerPosition(BannerPosition.BottomCenter);
                UnityBanners.LoadBanner(activity, activity._placementId);
            }

            public void OnUnityAdsStart(string p0)
            {
            }
        }
        private class UnityBannerListener : Java.Lang.Object, IUnityBannerListener
        {
            private readonly webviewplay _activity;

            public UnityBannerListener(webviewplay activity)
            {
                _activity = activity;
            }

            public void OnUnityBannerClick(string placementId)
            {
            }

            public void OnUnityBannerError(string placementId)
            {
            }

            public void OnUnityBannerHide(string placementId)
            {
            }

            /// <summary>
            /// Old children are removed before the new view is added, so the container holds at
            /// most the latest banner. The container is made visible even when view is null, and
            /// any Java exception is swallowed, leaving the container in whatever state it had
            /// reached.
            /// </summary>
            public void OnUnityBannerLoaded(string placementId, Android.Views.View view)
            {

                try
                {

                    if (((ViewGroup)_activity.FindViewById(Resource.Id.bannerViewgt)).ChildCount > 0)
                    {
                        ((ViewGroup)_activity.FindViewById(Resource.Id.bannerViewgt)).RemoveAllViews();
                    }
                    _activity.FindViewById(Resource.Id.bannerViewgt).Visibility = Android.Views.ViewStates.Visible;


                    if (view != null)
                    {
                        ((ViewGroup)_activity.FindViewById(Resource.Id.bannerViewgt)).AddView(view);
                    }
                }
                catch (Java.Lang.Exception)
                {
                }
            }

            public void OnUnityBannerShow(string placementId)
            {

            }

            public void OnUnityBannerUnloaded(string placementId)
            {
            }
        }
        /// <summary>
        /// Only OnAdLoaded acts: it shows the interstitial stored on the owning activity as soon as
        /// it has loaded, and the other callbacks do nothing.
        /// </summary>
        public class AdListener : Activity, IInterstitialAdListener
        {
            private readonly webviewplay activity;

            public AdListener(webviewplay activity)
            {
                this.activity = activity;
            }


            public void OnAdClicked(IAd p0)
            {

            }

            public void OnAdLoaded(IAd p0)
            {
                activity.mInterstitialAd.Show();

            }

            public void OnError(IAd p0, AdError p1)
            {

            }

            public void OnInterstitialDismissed(IAd p0)
            {
            }

            public void OnInterstitialDisplayed(IAd p0)
            {

            }

            public void OnLoggingImpression(IAd p0)
            {
            }
        }

        public class  CustomWebClient : WebViewClient
        {
            private readonly webviewplay activity;
            
            public CustomWebClient(webviewplay activity)
            {
                this.activity = activity;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
            }

          
        }
        /// <summary>
        /// Back steps through the WebView history first and closes the activity only when no
        /// earlier page remains.
        /// </summary>
        public override void OnBackPressed()
        {
            if (webView.CanGoBack()) webView.GoBack();
            else base.OnBackPressed();
        }
    }

   

    /// <summary>
    /// Uses the same layout as webviewplay but shows MainActivity.schemeurl and never loads ads.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class originalview : Activity
    {

        WebView webView;
        TextView markall;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_webview);
          
            webView = FindViewById<WebView>(Resource.Id.webView);
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebViewClient(new CustomWebClient(this));
            webView.LoadUrl(MainActivity.schemeurl);
           
            markall = (TextView)FindViewById(Resource.Id.markall);
            try
            {
                // If parsing throws, sname keeps its previous value, and webviewplay's label shows
                // that value.
                MainActivity.sname = Android.Net.Uri.Parse(MainActivity.schemeurl).GetQueryParameter("sName");
            }
            catch { }
            // Also clears showads, so the webviewplay instance started here shows the label again
            // rather than ads.
            markall.Click += (sender, e) => {
                MainActivity.showads = false;
                Intent intent = new Intent(this, typeof(webviewplay));                    
                StartActivity(intent);
                Finish();
            };

            
        }
        /// <summary>
        /// Like webviewplay's client, it only defers to the base class and exists to keep
        /// navigation inside the WebView.
        /// </summary>
        public class CustomWebClient : WebViewClient
        {
            private readonly originalview activity;

            public CustomWebClient(originalview activity)
            {
                this.activity = activity;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
            }


        }
        public override void OnBackPressed()
        {
            if (webView.CanGoBack()) webView.GoBack();
            else base.OnBackPressed();
        }
    }
    /// <summary>
    /// Callback contract for reacting when a Data item is selected.
    /// </summary>
    public interface itemclick
    {
        void onclick(Data item);
    }
}
