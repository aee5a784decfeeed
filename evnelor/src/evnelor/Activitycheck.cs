/*
 * Shows a start page in a WebView and uses the URLs it loads to decide when to hand over to the
 * native list screen. OnCreate caches the package name, stores the Adjust device id in
 * Preferences, reads the UI language, and asks AppLinkService to build the start URL from the
 * language, package name, Android ID and a string resource. The nested client checks every page
 * start. A URL the service accepts calls loadcontent, which opens loadRecyclerView and closes this
 * activity. Any other URL not starting with "http" is first stored in MainActivity's static fields
 * and then does the same.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Webkit;
using mypclXam;
using Xamarin.Essentials;

namespace evnelor
{
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class Activitycheck : Activity
    {
        WebView webView;
        string packageName;
        string adid;
        string lang;
        /// <summary>
        /// Static so the nested ClientWebView can reach it. Each OnCreate replaces it.
        /// </summary>
        static AppLinkService appLinkService;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            appLinkService = new AppLinkService();
            this.SetContentView(Resource.Layout.af);
            try{ packageName= Android.App.Application.Context.PackageName;}catch{ }

            try
            {
                // Runs only while the stored value is empty, so once a non-empty id is saved,
                // later launches keep it and skip the Adjust read.
                if(Preferences.Get("adjid","")== "")
                {
                    adid = Com.Adjust.Sdk.Adjust.Adid;
                    Preferences.Set("adjid",adid);
                }
            }
            catch { }
            try
            {
                // Any failure reading the culture falls back to "en", so the URL always gets a
                // language.
                lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }
            catch { lang = "en"; }
            webView = (WebView)FindViewById(Resource.Id.webView);
            string deviceId = Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId);
            string url = appLinkService.buildurl(lang,packageName,deviceId,Resources.GetString(Resource.String.android_on));
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebViewClient(new ClientWebView(this));
            webView.LoadUrl(url);
        }
        public void loadcontent() {
        Intent i = new Intent(this, typeof(loadRecyclerView));
        StartActivity(i);
        Finish();
        }
        public class ClientWebView : WebViewClient
        {
            private readonly Activitycheck activity;
            public ClientWebView(Activitycheck activity)
            {
                this.activity = activity;
            }
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // Loads every link in this same WebView instead of another app. Returning true
                // tells the WebView the navigation is handled here.
                view.LoadUrl(url);
                return true;
            }
            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {  
                // Runs on each page start, redirects included. opennative is checked first, so a
                // URL it accepts never reaches the scheme branch.
                if(appLinkService.opennative(url)){                                      
                activity.loadcontent();
                }else if(!url.StartsWith("http")){
                // These are set before loadcontent so that loadRecyclerView.loadyfAsync sees
                // fromscheme and opens this URL with an ACTION_VIEW intent.
                MainActivity.schemeurl = url;
                MainActivity.fromscheme = true;
                activity.loadcontent();
                }
                base.OnPageStarted(view, url, favicon); }
            public override void OnPageFinished(WebView view, string url) { base.OnPageFinished(view, url); }
            public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { base.OnReceivedError(view, request, error); }
        }
        public override void OnBackPressed()
        {
           // Back walks the WebView history first and leaves the activity only when there is no
           // page to return to.
           if (webView.CanGoBack()) webView.GoBack();
           else base.OnBackPressed();
        }

    }
}
