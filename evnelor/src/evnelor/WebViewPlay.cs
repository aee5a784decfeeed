/*
 * Shows a single web page whose address arrives in the intent's "url" extra. It reuses the af
 * layout's WebView with JavaScript enabled. loadRecyclerView starts it with a post's Content when
 * a grid tile is tapped.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using mypclXam;
namespace evnelor
{
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class webviewplay : Activity
    {
        WebView webView;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.af);
            var url = Intent.GetStringExtra("url");
            webView = FindViewById<WebView>(Resource.Id.webView);
            webView.Settings.JavaScriptEnabled = true;
            // With any WebViewClient set, links open inside this WebView instead of being handed
            // to a browser. The custom client's only override just calls the base.
            webView.SetWebViewClient(new CustomWebClient(this));
            webView.LoadUrl(url);
        }
        public class CustomWebClient : WebViewClient
        {
            private readonly webviewplay activity;
            public CustomWebClient(webviewplay activity)
            {
                this.activity = activity;
            }
            public override void OnPageFinished(WebView view, string url) { base.OnPageFinished(view, url); }
        }
    }
}
