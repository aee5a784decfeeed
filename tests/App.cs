// Test helper: an HttpListener on 127.0.0.1 serves the JSON a test sets (CONFIG_URL and CONTENT_URL
// point at it), and the app is started on the stand-in as the device starts it, from a clean state.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using evnelor;
using stubs;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared by every test. The static constructor runs once per process, so the server and both
/// environment variables exist before any member is first used.
/// </summary>
static class App
{
    public const string Config = "/apps/test.json", Games = "/content/xamgame.json";
    public static readonly Dictionary<string, string> Files = new Dictionary<string, string>();
    public static readonly List<string> Asked = new List<string>();

    static App()
    {
        // Port 0 asks the OS for a free loopback port. It is read back from LocalEndpoint and
        // released before HttpListener binds it, so no fixed port is assumed.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string root = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var http = new HttpListener();
        http.Prefixes.Add(root + "/");
        http.Start();
        new Thread(() =>
        {
            while (true)
            {
                var c = http.GetContext();
                string path = c.Request.Url.AbsolutePath, body;
                // The lock keeps the request log and file table consistent with Serve and Reset.
                // Those run on the test thread while this loop runs on its own thread.
                lock (Files) { Asked.Add(path); Files.TryGetValue(path, out body); }
                // A path with no body answers 404, so Serve(path, null) makes the app's fetch of
                // that path fail.
                c.Response.StatusCode = body == null ? 404 : 200;
                c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body ?? "not found"));
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("CONFIG_URL", root + Config);
        Environment.SetEnvironmentVariable("CONTENT_URL", root + "/content/");
    }

    public static void Serve(string path, string body) { lock (Files) { if (body == null) Files.Remove(path); else Files[path] = body; } }

    /// <summary>
    /// active is lower-cased because bool.ToString gives True or False, which JSON rejects. With
    /// false, the text reads "active": false beside Banner B1 and Inter I1.
    /// </summary>
    public static string Active(bool active) =>
        "{ \"com.example.evnelor\": { \"active\": " + active.ToString().ToLower() + ", \"Banner\": \"B1\", \"Inter\": \"I1\" } }";

    // Clean preferences, server files and MainActivity's fields.
    public static void Reset(bool active = true)
    {
        // Setting null removes each key, so the app reads its defaults as on a first run.
        foreach (var key in new[] { "isopen", "dlink", "adjid", "advid", "banner", "inter" }) Preferences.Set(key, null);
        lock (Files) { Files.Clear(); Asked.Clear(); }
        Serve(Config, Active(active));
        Serve(Games, "[{\"Title\":\"Ludo\",\"Thumbnail\":\"https://t/0.png\",\"Content\":\"https://g/0.html\"},{\"Title\":\"Chess\",\"Thumbnail\":\"https://t/1.png\",\"Content\":\"https://g/1.html\"}]");
        // MainActivity keeps these in static fields that outlive Host.Start, so each test sets
        // them back before starting.
        MainActivity.fromscheme = false; MainActivity.schemeurl = null; MainActivity.showads = true; MainActivity.open = false; MainActivity.sname = null;
    }

    // The device's start, from a clean state.
    public static string Start(bool active = true)
    {
        Reset(active);
        return Host.Start(typeof(MainActivity).Assembly);
    }

    public static string Run(string command) => Host.Command(command);
}
