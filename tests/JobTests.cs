// One test a job, through the app as the device starts it.
using System.Globalization;
using System.Linq;
using Android.Provider;
using Com.Adjust.Sdk;
using evnelor;
using stubs;
using Xamarin.Essentials;
using Xunit;

public class JobTests
{
    /// <summary>
    /// A command for App.Run that follows a link to the landing host's games page, which the app
    /// treats as a native section and opens as the grid instead of loading it in the web view.
    /// </summary>
    const string Native = "link https://landing.cloudfront.net/games.html";

    [Fact]
    public void start_configures_attribution_and_opens_the_landing()
    {
        // App.Start returns the rendered screen as indented text whose first line names the top
        // activity in brackets, so StartsWith checks which activity is showing.
        Assert.StartsWith("[evnelor.Activitycheck]", App.Start());
        var c = Adjust.config;
        // Comparing tuples checks the token, environment, log level and background sending in one
        // assert, and a failure prints all four values together.
        Assert.Equal(("apptoken0000", AdjustConfig.EnvironmentProduction, LogLevel.Verbose, true), (c.appToken, c.environment, c.logLevel, c.sendInBackground));
        Assert.Equal(6, c.listeners.Count);
        Assert.All(c.listeners, l => Assert.IsType<AdjustClass>(l));
        // The expected device id is read the same way as the session parameter's value, through
        // Settings.Secure with a null resolver, so the two must match exactly.
        Assert.Equal(Settings.Secure.GetString(null, Settings.Secure.AndroidId), Adjust.sessionParameters["App_To_Adjust_DeviceId"]);
        Assert.True(Adjust.resumed);
        Assert.Equal(RegionInfo.CurrentRegion.TwoLetterISORegionName, MainActivity.cc);
    }

    [Fact]
    public void landing_shows_the_address_stores_the_id_once_and_goes_back()
    {
        // The expected landing address is built from the Adjust id read right after start, the UI
        // language and the Android id; gpsAdid and referringLink are empty because nothing set
        // them in this run.
        string screen = App.Start(), first = Adjust.Adid;
        string url = "https://landing.cloudfront.net/?packageName=com.example.evnelor&AdjustId=" + first + "&flowName=xamBA&lang="
            + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + "&deviceId=" + Settings.Secure.GetString(null, Settings.Secure.AndroidId)
            + "&isPremium=false&gpsAdid=&referringLink=";
        Assert.Contains("webView: " + url + "\n", screen);
        Assert.Contains("webView: https://landing.cloudfront.net/page2\n", App.Run("link https://landing.cloudfront.net/page2"));
        // Going back after following a link reloads the first landing address, which still carries
        // the first id.
        Assert.Contains("webView: " + url + "\n", App.Run("back"));
        // A second start of the same assembly still sends the first id while Adjust.Adid has
        // changed, so the landing uses the id kept from the first run rather than the current one.
        Assert.Contains("AdjustId=" + first + "&", Host.Start(typeof(MainActivity).Assembly));
        Assert.NotEqual(first, Adjust.Adid);
    }

    [Fact]
    public void native_section_opens_the_grid_and_closes_the_landing()
    {
        App.Start();
        Assert.StartsWith("[evnelor.loadRecyclerView]", App.Run(Native));
        // One activity on the host stack means the landing activity was closed when the grid
        // opened, not left beneath it.
        Assert.Single(Host.Stack);
    }

    [Fact]
    public void link_to_another_app_is_kept_and_handed_on()
    {
        App.Start();
        string screen = App.Run("link market://details?id=other");
        // A link with a non-web scheme is stored in schemeurl with fromscheme set, and the grid
        // still opens, with no banner ad.
        Assert.Equal(("market://details?id=other", true), (MainActivity.schemeurl, MainActivity.fromscheme));
        Assert.StartsWith("[evnelor.loadRecyclerView]", screen);
        Assert.Contains("handed to another app: market://details?id=other\n", screen);
        Assert.DoesNotContain("AdView", screen);
    }

    [Fact]
    public void grid_shows_the_games_in_two_columns_and_ignores_back()
    {
        App.Start();
        string screen = App.Run(Native);
        // Each served game becomes a cell holding an image and a title, laid out two to a row
        // ahead of the banner container.
        Assert.Contains("recyclerView1: grid of 2 columns\n      [0] LinearLayout\n        imageView: https://t/0.png\n        textView: Ludo\n"
            + "      [1] LinearLayout\n        imageView: https://t/1.png\n        textView: Chess\n    banner_container", screen);
        Assert.DoesNotContain("dialog", screen);
        // After back, the screen equals the first grid screen cut off before its ad line, so back
        // leaves the grid in place and only the interstitial is gone.
        Assert.Equal(screen.Split("  ad shown")[0], App.Run("back"));
        App.Start();
        // Serving null for the games file leaves the grid without cells, and still no dialog
        // appears.
        App.Serve(App.Games, null);
        screen = App.Run(Native);
        Assert.Contains("recyclerView1: grid of 2 columns\n    banner_container", screen);
        Assert.DoesNotContain("dialog", screen);
    }

    [Fact]
    public void ads_follow_the_remote_switch()
    {
        App.Start();
        string screen = App.Run(Native);
        Assert.Contains("banner_container\n      AdView: facebook banner B1\n", screen);
        Assert.Contains("ad shown: facebook interstitial I1\n", screen);
        // The remote switch's answer also stores the banner and interstitial ids in Preferences
        // and sets MainActivity.open.
        Assert.Equal(("B1", "I1", true), (Preferences.Get("banner", ""), Preferences.Get("inter", ""), MainActivity.open));
        Assert.DoesNotContain("unity", screen);

        // With the switch served inactive, the other ad network's banner fills unit_banner
        // instead.
        App.Start(active: false);
        screen = App.Run(Native);
        Assert.Contains("unit_banner\n      TextView: unity banner banner\n", screen);
        Assert.DoesNotContain("AdView", screen);

        App.Start();
        // Setting cc to "lb" means the config is never requested, as the last assert shows, and
        // the fallback banner is used.
        MainActivity.cc = "lb";
        Assert.Contains("unit_banner\n      TextView: unity banner banner\n", App.Run(Native));
        Assert.DoesNotContain(App.Config, App.Asked);
    }

    [Fact]
    public void tapping_a_game_shows_an_ad_and_its_page()
    {
        App.Start();
        App.Run(Native);
        string screen = App.Run("tap 1");
        Assert.StartsWith("[evnelor.webviewplay]\n  webView: https://g/1.html\n", screen);
        Assert.Contains("ad shown: facebook interstitial I1", screen);
        Assert.StartsWith("[evnelor.loadRecyclerView]", App.Run("back"));
        // Only the host is restarted here, with the config now inactive, and tapping a game still
        // opens its page.
        App.Serve(App.Config, App.Active(false));
        Host.Start(typeof(MainActivity).Assembly);
        App.Run(Native);
        Assert.StartsWith("[evnelor.webviewplay]", App.Run("tap 0"));

        App.Start(active: false);
        App.Run(Native);
        Assert.Contains("ad shown: unity rewardedVideo", App.Run("tap 0"));
    }

    [Fact]
    public void other_version_shows_the_ludo_page_and_the_original_view()
    {
        App.Start();
        // Starting webviewplay directly loads the fixed ludo page; links open in the same view and
        // back returns to that page.
        string screen = App.Run("start LudoPlus.webviewplay");
        Assert.Contains("webView: https://games.cloudfront.net/content/ludo/index.html\n", screen);
        Assert.Contains("AdView: facebook banner B1", screen);
        Assert.Contains("webView: https://g/next\n", App.Run("link https://g/next"));
        Assert.Contains("webView: https://games.cloudfront.net/content/ludo/index.html\n", App.Run("back"));

        App.Start();
        // With ads off and a schemeurl carrying sName, clicking markall opens originalview on that
        // address, and sname is decoded with '+' read as a space.
        MainActivity.showads = false;
        MainActivity.schemeurl = "https://g/original?sName=Lucky+Star";
        App.Run("start LudoPlus.webviewplay");
        screen = App.Run("click markall");
        Assert.StartsWith("[LudoPlus.originalview]", screen);
        Assert.Contains("webView: https://g/original?sName=Lucky+Star\n", screen);
        Assert.Equal("Lucky Star", MainActivity.sname);
        App.Run("link https://g/next");
        Assert.Contains("webView: https://g/original?sName=Lucky+Star\n", App.Run("back"));
        // Clicking markall again returns to webviewplay, whose markall button now shows the
        // decoded name.
        screen = App.Run("click markall");
        Assert.StartsWith("[LudoPlus.webviewplay]\n  LinearLayout\n    markall: Lucky Star\n", screen);
        Assert.DoesNotContain("AdView", screen);
    }
}
