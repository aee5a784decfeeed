/*
 * Main list screen. It fetches posts through AppLinkService, shows them in a two-column grid and
 * opens a tapped post in webviewplay, while choosing one of two ad networks. OnCreate starts
 * loadyfAsync without awaiting it and then SetupRecyclerViewAsync, so both run interleaved on the
 * UI thread. loadyfAsync either opens the stored scheme URL or asks checkA with the package name
 * and country code. A true answer sets MainActivity.open and loads Audience Network banner and
 * interstitial ads; otherwise Unity Ads is initialised and its ready callback loads a Unity
 * banner. Each tap calls loadinter, which takes the same path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Com.Unity3d.Ads;
using Com.Unity3d.Services.Banners;
using Com.Unity3d.Services.Banners.View;
using mypclXam;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Facebook.Ads;
using static Com.Unity3d.Ads.UnityAds;

namespace evnelor
{
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class loadRecyclerView : Activity
    {
        private RecyclerView recyclerView;
        private List<Data> myList;
        private AppLinkService appLinkService;
        private string packageName;
        private Dialog _ProgressDialog;
        /// <summary>
        /// Passed to UnityAds.Initialize as its test-mode flag.
        /// </summary>
        private readonly bool _isTestMode = true;
        private readonly string _placementId = "banner";
        private static string _unityGameID;
        internal static loadRecyclerView Instance { get; private set; }
        InterstitialAd mInterstitialAd;
        AdView adView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.acrecyle);
            appLinkService = new AppLinkService();
            _unityGameID = Resources.GetString(Resource.String.unity);
            try{ packageName= Android.App.Application.Context.PackageName;}catch{ }
            // Not awaited. The method runs until its first await, and OnCreate then goes on to
            // build the grid.
            loadyfAsync();
            this.recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView1);
            this.CreateData();
        }
        private void CreateData()
        {
            this.SetupRecyclerViewAsync();
        }
        /// <summary>
        /// The spinner is non-cancelable and has a transparent background. It is kept in
        /// _ProgressDialog so SetupRecyclerViewAsync can dismiss it once the adapter is set.
        /// </summary>
        public void showdialog()
        {
            _ProgressDialog = new Dialog(this);
            ProgressBar p = new ProgressBar(this);
            p.Indeterminate = true;
            p.Visibility = ViewStates.Visible;
            _ProgressDialog.SetCancelable(false);
            _ProgressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            _ProgressDialog.SetContentView(p);
            _ProgressDialog.Show();
        }
        /// <summary>
        /// Runs the same sequence as UnityAdsListener.OnUnityAdsReady: destroy any old banner, then
        /// set the listener and position before loading.
        /// </summary>
        public void Adsbanner()
        {
            UnityBanners.Destroy();
            UnityBanners.BannerListener = new UnityBannerListener(this);
            UnityBanners.SetBannerPosition(BannerPosition.BottomCenter);
            UnityBanners.LoadBanner(this, _placementId);

        }
        public async Task loadyfAsync(){
        // fromscheme is set by Activitycheck when the web flow ended on a non-http URL. In that
        // branch the URL is opened with ACTION_VIEW and no ad network is set up.
        if(MainActivity.fromscheme){
        Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(MainActivity.schemeurl));
        StartActivity(intent);
        }else{ 
        bool active = await appLinkService.checkA(packageName, MainActivity.cc); 
        if (active)
        {
        // Recorded in the shared static so loadinter later takes the Audience Network path.
        MainActivity.open = true;
        AudienceNetworkAds.Initialize(this);
        // Ad placement ids are read from Preferences under the keys "banner" and "inter".
        adView = new AdView(this, Preferences.Get("banner",""), AdSize.BannerHeight50);
        LinearLayout adContainer = (LinearLayout)FindViewById(Resource.Id.banner_container);
        adContainer.AddView(adView);
        adView.LoadAd();
        adContainer.AddView(new TextView(this));
        mInterstitialAd = new InterstitialAd(this, Preferences.Get("inter",""));
        mInterstitialAd.LoadAd();
        // AdListener shows the interstitial as soon as it loads, so an ad also appears when this
        // screen opens.
        mInterstitialAd.SetAdListener(new AdListener(this));
        }else{ 
		
        UnityAds.Initialize(this, _unityGameID, new UnityAdsListener(this), _isTestMode);
        }
        }
        }
        public void loadinter()
        {
        // open stays false until checkA has returned true in this process. Until then, taps take
        // the Unity branch.
        if (MainActivity.open)
        {
        // The previous interstitial is destroyed before a new one replaces it. The new ad is shown
        // from AdListener.OnAdLoaded rather than here.
        mInterstitialAd?.Destroy();
        mInterstitialAd = new InterstitialAd(this, Preferences.Get("inter", ""));
        mInterstitialAd.LoadAd();
        mInterstitialAd.SetAdListener(new AdListener(this));
        }
        else
        {
			// The rewarded video plays only if Unity reports that placement ready. Otherwise the
			// tap just opens the post.
			if (UnityAds.InvokeIsReady("rewardedVideo")){
            UnityAds.Show(this, "rewardedVideo");
			}
        }
        }
        private class UnityAdsListener : Java.Lang.Object, IUnityAdsListener
        {
            private readonly loadRecyclerView activity;
            public UnityAdsListener(loadRecyclerView activity)
            {
                this.activity = activity;
            }
            /// <summary>
            /// Banners are loaded only after the SDK reports a placement ready. This can fire for
            /// more than one placement, and each time the previous banner is destroyed and rebuilt.
            /// </summary>
            public void OnUnityAdsReady(string p0)
            {
                UnityBanners.Destroy();
                UnityBanners.BannerListener = new UnityBannerListener(activity);
                UnityBanners.SetBannerPosition(BannerPosition.BottomCenter);
                UnityBanners.LoadBanner(activity, activity._placementId);
            }
            public void OnUnityAdsStart(string p0) { }
            public void OnUnityAdsError(UnityAdsError p0, string p1) { }
            public void OnUnityAdsFinish(string p0, FinishState p1) { }
        }
        public class AdListener : Activity, IInterstitialAdListener
        {
            private readonly loadRecyclerView activity;
            public AdListener(loadRecyclerView activity)
            {
                this.activity = activity;
            }
            public void OnAdClicked(IAd p0) { }
            /// <summary>
            /// Shows the ad the moment it loads, through whatever interstitial the activity's field
            /// currently holds.
            /// </summary>
            public void OnAdLoaded(IAd p0) { activity.mInterstitialAd.Show(); }
            public void OnError(IAd p0, AdError p1) { }
            public void OnInterstitialDismissed(IAd p0) { }
            public void OnInterstitialDisplayed(IAd p0) { }
            public void OnLoggingImpression(IAd p0) { }
        }
        /// <summary>
        /// Empty override, so the back button does nothing on this screen.
        /// </summary>
        public override void OnBackPressed() { }
        private async Task SetupRecyclerViewAsync()
        {
            showdialog();
            myList = new List<Data>();
            try{
            // A failed request or JSON parse is swallowed, leaving the list empty or partly
            // filled, and the grid is still built.
            string response =await appLinkService.getcontent("g");
            // Expects a JSON array of objects with Title, Thumbnail and Content. A property
            // missing from the JSON keeps Dataapi's empty-string default.
            foreach (Dataapi item in JsonConvert.DeserializeObject<Dataapi[]>(response))
            {
                Data data = new Data();
                data.Heading = item.Title;
                data.Content = item.Content;
                data.ImageURI = item.Thumbnail;
                myList.Add(data);
            }
            }catch{ }
            // Grid with two columns.
            this.recyclerView.SetLayoutManager(new GridLayoutManager(recyclerView.Context, 2));
            var adapter = new PostAdapter(myList);
            adapter.ItemClick += (sender, e) =>
            {
            // Each tap first goes through loadinter for an ad, then opens the post's Content URL
            // in webviewplay.
            loadinter();
            var data = myList[e.Position];
            Intent intent = new Intent(this, typeof(webviewplay));
            intent.PutExtra("url", data.Content);
            StartActivity(intent);
            };
            this.recyclerView.SetAdapter(adapter);
            // Dismissed after the adapter is set, whether or not the fetch succeeded.
            _ProgressDialog.Dismiss();
        }
        private class UnityBannerListener : Java.Lang.Object, IUnityBannerListener
        {
            private readonly loadRecyclerView _activity;
            public UnityBannerListener(loadRecyclerView activity)
            {
                _activity = activity;
            }

            public void OnUnityBannerClick(string placementId) { }

            public void OnUnityBannerError(string placementId) { }

            public void OnUnityBannerHide(string placementId) { }
            public void OnUnityBannerLoaded(string placementId, View view)
            {
                try
                {
                    // Clears any earlier banner from the unit_banner container before adding the
                    // new one, so at most one Unity banner view is there.
                    if(((ViewGroup)_activity.FindViewById(Resource.Id.unit_banner)).ChildCount > 0) {
                ((ViewGroup)_activity.FindViewById(Resource.Id.unit_banner)).RemoveAllViews();
                }
                // A Java exception while working with the container is caught below, and the
                // banner is then not shown.
                _activity.FindViewById(Resource.Id.unit_banner).Visibility = ViewStates.Visible;
                if (view != null)
                {
                ((ViewGroup)_activity.FindViewById(Resource.Id.unit_banner)).AddView(view);
                }

                }
            catch (Java.Lang.Exception) { }
            }
            public void OnUnityBannerShow(string placementId) { }
            public void OnUnityBannerUnloaded(string placementId) { }
        }
        /// <summary>
        /// Shape of one post in the JSON response. Fields start as empty strings, so properties
        /// absent from the JSON are never null.
        /// </summary>
        public class Dataapi
        {
            public string Title;
            public string Thumbnail;
            public string Content;
            public Dataapi()
            {
                Title = "";
                Thumbnail = "";
                Content = "";
            }
        }
    }
}
