// Stand-in for Android's system side: starts the app, keeps its activities, dialogs and main looper,
// reads its resources and manifest, and runs the device's commands. The screen is text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using AndroidX.RecyclerView.Widget;

namespace stubs
{
    public static class Host
    {
        static readonly Looper looper = new Looper();
        static readonly List<string> events = new List<string>();
        static Assembly app;
        static Application application;
        static Activity resumed;
        static int busy;
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();

        static Host() { DiagnosticListener.AllListeners.Subscribe(new Http()); }

        // Creates the [Application] class, calls OnCreate, then opens the MainLauncher activity.
        public static string Start(Assembly assembly)
        {
            app = assembly;
            Stack.Clear(); Dialogs.Clear(); events.Clear(); resumed = null;
            while (looper.queue.TryTake(out _)) { }
            return run(() =>
            {
                var type = app.GetTypes().FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute)));
                application = (Application)Activator.CreateInstance(type ?? typeof(Application), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                Application.Context = application;
                application.OnCreate();
                StartActivity(new Intent(application, app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));
            });
        }

        // link URL · tap N · click ID · back · start CLASS · screen
        public static string Command(string line)
        {
            var w = line.Trim().Split(' ', 2);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            return run(() =>
            {
                var top = Stack.LastOrDefault();
                try
                {
                    switch (w[0])
                    {
                        case "link": views(top.content).OfType<WebView>().First().tap(arg); break;
                        case "tap": views(top.content).OfType<RecyclerView>().First().children[int.Parse(arg)].PerformClick(); break;
                        case "click": top.FindViewById(resource("Id", arg)).PerformClick(); break;
                        case "back": top.OnBackPressed(); break;
                        case "start":
                            var type = app.GetType(arg);
                            if (type?.IsDefined(typeof(ActivityAttribute)) != true) throw new ArgumentException("no registered activity " + arg);
                            StartActivity(new Intent(application, type));
                            break;
                        case "screen": break;
                        default: throw new ArgumentException("commands: link URL, tap N, click ID, back, start CLASS, screen");
                    }
                }
                catch (Exception e) { events.Add("cannot " + line.Trim() + ": " + e.Message); }
            });
        }

        internal static void Post(Action action) => looper.queue.Add(action);
        internal static void Show(string what) => events.Add(what);

        internal static void StartActivity(Intent intent)
        {
            // An intent with no class, such as ActionView with a link, is only printed. Android
            // would hand it to an app that handles the action and data.
            if (intent.type == null) { Show("handed to another app: " + intent.data); return; }
            Post(() =>
            {
                var a = (Activity)Activator.CreateInstance(intent.type);
                Stack.Add(a);
                // create runs only OnCreate, with a null Bundle. The activity itself gets no
                // OnStart or OnResume as it would on Android.
                a.create(intent);
                top();
            });
        }

        /// <summary>
        /// The activity is dropped without the OnPause, OnStop or OnDestroy that Android would call
        /// on it.
        /// </summary>
        internal static void Finish(Activity a) { Stack.Remove(a); top(); }

        // Pauses the activity that was on top and resumes the new one, telling the lifecycle callbacks.
        static void top()
        {
            var t = Stack.LastOrDefault();
            if (t == resumed) return;
            // Only paused and resumed reach the callbacks. Android also reports created, started,
            // stopped, saved state and destroyed.
            foreach (var c in application.callbacks)
            {
                if (resumed != null) c.OnActivityPaused(resumed);
                if (t != null) c.OnActivityResumed(t);
            }
            resumed = t;
        }

        internal static string Package => (string)XElement.Load(file("Properties/AndroidManifest.xml")).Attribute("package");
        /// <summary>
        /// This gives the same value for every package, taken from the host's machine id. Android 8
        /// and later give each app signing key its own value.
        /// </summary>
        internal static string AndroidId => File.ReadAllText("/etc/machine-id").Trim().Substring(0, 16);

        internal static string GetString(int id) =>
            XElement.Load(file("Resources/values/strings.xml")).Elements("string").First(e => (string)e.Attribute("name") == name("String", id)).Value;

        internal static View Inflate(Context context, int layout) => build(context, XElement.Load(file("Resources/layout/" + name("Layout", layout) + ".xml")));

        static View build(Context context, XElement e)
        {
            var type = typeof(View).Assembly.GetTypes().First(t => t.Name == e.Name.LocalName.Split('.').Last() && typeof(View).IsAssignableFrom(t));
            var v = (View)Activator.CreateInstance(type, context);
            var id = (string)e.Attribute(XName.Get("id", "http://schemas.android.com/apk/res/android"));
            if (id != null) v.Id = resource("Id", id.Split('/')[1]);
            foreach (var child in e.Elements()) ((ViewGroup)v).AddView(build(context, child));
            return v;
        }

        static string file(string path) => Path.Combine(Path.GetDirectoryName(app.Location), path);
        static Type R(string kind) => app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested).GetNestedType(kind);
        static int resource(string kind, string name) => (int)(R(kind).GetField(name) ?? throw new ArgumentException("no id " + name)).GetValue(null);
        static string name(string kind, int value) => R(kind).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == value)?.Name;
        static IEnumerable<View> views(View v) => new[] { v }.Concat(v is ViewGroup g ? g.children.SelectMany(views) : new View[0]);

        static string run(Action action)
        {
            var old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(looper);
            try
            {
                Post(action);
                // Runs the app's work until 200 ms pass with nothing queued for the looper or the thread pool
                // and no request open, 5 s at most.
                var all = Stopwatch.StartNew();
                var quiet = Stopwatch.StartNew();
                while (all.ElapsedMilliseconds < 5000 && quiet.ElapsedMilliseconds < 200)
                    if (looper.queue.TryTake(out var a, 20) || busy > 0 || ThreadPool.PendingWorkItemCount > 0) { a?.Invoke(); quiet.Restart(); }
            }
            finally { SynchronizationContext.SetSynchronizationContext(old); }
            return screen();
        }

        static string screen()
        {
            var sb = new StringBuilder();
            var a = Stack.LastOrDefault();
            sb.AppendLine(a == null ? "(home screen)" : "[" + a.GetType().FullName + "]");
            print(sb, a?.content, 1, "");
            foreach (var d in Dialogs) print(sb, d.content, 1, "dialog: ");
            foreach (var e in events) sb.AppendLine("  " + e);
            events.Clear();
            return sb.ToString();
        }

        static void print(StringBuilder sb, View v, int depth, string label)
        {
            if (v == null) return;
            sb.Append(' ', depth * 2).Append(label).Append(name("Id", v.Id) ?? v.GetType().Name).AppendLine(v.shows == null ? "" : ": " + v.shows);
            if (v is ViewGroup g)
                for (int i = 0; i < g.children.Count; i++) print(sb, g.children[i], depth + 1, v is RecyclerView ? "[" + i + "] " : "");
        }

        class Looper : SynchronizationContext
        {
            internal readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        }

        // Counts the HTTP requests in flight, so that the screen waits for the app's answers.
        class Http : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener l) { if (l.Name == "HttpHandlerDiagnosticListener") l.Subscribe(this); }
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key.EndsWith(".Start")) Interlocked.Increment(ref busy);
                if (e.Key.EndsWith(".Stop")) Interlocked.Decrement(ref busy);
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
