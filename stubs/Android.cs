// Stand-in for Android (Mono.Android) and AndroidX: only the members the app calls. The host's work
// (activities, resources, the looper) is done by stubs.Host from the app's own files; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using stubs;

namespace Java.Lang
{
    public class Object { }
    public class Exception : System.Exception { }
}
namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer }
}
namespace Android.OS
{
    public class Bundle { }
}
namespace Android.Graphics
{
    public class Bitmap { }
    public struct Color { public static Color Transparent => new Color(); }
}
namespace Android.Graphics.Drawables
{
    public class Drawable { }
    public class ColorDrawable : Drawable { public ColorDrawable(Color color) { } }
}
namespace Android.Net
{
    public class Uri
    {
        readonly string s;
        Uri(string s) { this.s = s; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public string GetQueryParameter(string key)
        {
            int q = s.IndexOf('?');
            foreach (var p in q < 0 ? new string[0] : s.Substring(q + 1).Split('#')[0].Split('&'))
            {
                var kv = p.Split('=', 2);
                if (kv[0] == key) return System.Uri.UnescapeDataString((kv.Length > 1 ? kv[1] : "").Replace('+', ' '));
            }
            return null;
        }
        public override string ToString() => s;
    }
}
namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public virtual string PackageName => Host.Package;
        public virtual Android.Content.Res.Resources Resources => new Android.Content.Res.Resources();
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public virtual void StartActivity(Intent intent) => Host.StartActivity(intent);
    }
    public class ContentResolver { }
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        internal Type type;
        internal Android.Net.Uri data;
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();
        public Intent(Context packageContext, Type type) { this.type = type; }
        public Intent(string action, Android.Net.Uri uri) { data = uri; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name);
    }
}
namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { KeyboardHidden = 32, Orientation = 128, ScreenSize = 1024 }
}
namespace Android.Content.Res
{
    public class Resources { public string GetString(int id) => Host.GetString(id); }
}
namespace Android.Provider
{
    public class Settings
    {
        public class Secure
        {
            public const string AndroidId = "android_id";
            /// <summary>
            /// Any name other than AndroidId gives null in this stub, while Android has values for
            /// other secure settings.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? Host.AndroidId : null;
        }
    }
}
namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }
    public class ApplicationAttribute : Attribute { public bool AllowBackup { get; set; } }
    public class Application : Android.Content.Context
    {
        internal readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }
        public static Android.Content.Context Context { get; internal set; }
        public virtual void OnCreate() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }
    public class Activity : Android.Content.Context
    {
        internal View content;
        public Intent Intent { get; internal set; }
        internal void create(Intent intent) { Intent = intent; OnCreate(null); }
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public void SetContentView(int layoutResID) => content = Host.Inflate(this, layoutResID);
        public View FindViewById(int id) => content?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public void Finish() => Host.Finish(this);
        public virtual void OnBackPressed() => Finish();
    }
    public class Dialog
    {
        internal View content;
        public Dialog(Android.Content.Context context) { }
        public Window Window { get; } = new Window();
        /// <summary>
        /// Ignored here: the dialog stays in Host.Dialogs until Dismiss, while Android would let a
        /// cancelable dialog be closed by back or an outside tap.
        /// </summary>
        public void SetCancelable(bool flag) { }
        public void SetContentView(View view) => content = view;
        public void Show() => Host.Dialogs.Add(this);
        public void Dismiss() => Host.Dialogs.Remove(this);
    }
}
namespace Android.Views
{
    public enum ViewStates { Visible, Invisible, Gone }
    /// <summary>
    /// The drawable is ignored, while Android sets it as the window's background.
    /// </summary>
    public class Window { public void SetBackgroundDrawable(Drawable drawable) { } }
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public event EventHandler Click;
        public bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public virtual View FindViewById(int id) => Id == id ? this : null;
        internal virtual string shows => null;
    }
    public class ViewGroup : View
    {
        internal readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public int ChildCount => children.Count;
        public void AddView(View child) => children.Add(child);
        public void RemoveAllViews() => children.Clear();
        public override View FindViewById(int id) => base.FindViewById(id) ?? children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
    }
    public class LayoutInflater
    {
        Context context;
        public static LayoutInflater From(Context context) => new LayoutInflater { context = context };
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var v = Host.Inflate(context, resource);
            // With attachToRoot true this stub returns the inflated view, while Android returns
            // root.
            if (attachToRoot) root.AddView(v);
            return v;
        }
    }
}
namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
        internal override string shows => Text;
    }
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
        internal override string shows => Indeterminate ? "spinning" : null;
    }
    public class ImageView : View
    {
        internal string image;
        public ImageView(Context context) : base(context) { }
        internal override string shows => image;
    }
}
namespace Android.Webkit
{
    public class WebSettings { public bool JavaScriptEnabled { get; set; } }
    public interface IWebResourceRequest { }
    public class WebResourceError { }
    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
    }
    public class WebView : View
    {
        WebViewClient client = new WebViewClient();
        readonly List<string> history = new List<string>();
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public void SetWebViewClient(WebViewClient client) => this.client = client;
        /// <summary>
        /// Nothing is fetched. The address is only recorded once the looper runs the posted action,
        /// and the client gets OnPageStarted and OnPageFinished but never OnReceivedError, so a
        /// page never fails to load.
        /// </summary>
        public void LoadUrl(string url) => Host.Post(() => { history.Add(url); load(url); });
        public bool CanGoBack() => history.Count > 1;
        public void GoBack()
        {
            if (!CanGoBack()) return;
            history.RemoveAt(history.Count - 1);
            Host.Post(() => load(history.Last()));
        }
        void load(string url) { client.OnPageStarted(this, url, null); client.OnPageFinished(this, url); }
        internal void tap(string url) { if (!client.ShouldOverrideUrlLoading(this, url)) LoadUrl(url); }
        internal override string shows => history.LastOrDefault();
    }
}
namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        LayoutManager layout;
        public RecyclerView(Context context) : base(context) { }
        public void SetLayoutManager(LayoutManager layout) => this.layout = layout;
        /// <summary>
        /// Every item is created and bound at once, in order, with view type 0, and AdapterPosition
        /// is set before binding. Android's RecyclerView binds only the rows that fit on screen
        /// during layout and reuses holders.
        /// </summary>
        public void SetAdapter(Adapter adapter)
        {
            RemoveAllViews();
            for (int i = 0; i < adapter.ItemCount; i++)
            {
                var holder = adapter.OnCreateViewHolder(this, 0);
                holder.AdapterPosition = i;
                adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }
        internal override string shows => layout is GridLayoutManager g ? "grid of " + g.spans + " columns" : null;
        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
        }
        public class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; }
        }
        public class LayoutManager : Java.Lang.Object { }
    }
    public class GridLayoutManager : RecyclerView.LayoutManager
    {
        internal readonly int spans;
        public GridLayoutManager(Context context, int spanCount) { spans = spanCount; }
    }
}
