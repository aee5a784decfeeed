// The library's calls, and the rules and error paths the screens rest on.
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using mypclXam;
using Xamarin.Essentials;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own service and the
    /// constructor's App.Reset runs first each time.
    /// </summary>
    readonly AppLinkService appLinkService = new AppLinkService();

    public LibraryTests() { App.Reset(); }

    [Fact]
    public void buildurl_gives_the_offer_address()
    {
        // The expected address takes adjid, advid and dlink from Preferences, adds
        // ".cloudfront.net" to the host and URL-encodes the referring link.
        Preferences.Set("adjid", "A1"); Preferences.Set("advid", "G1"); Preferences.Set("dlink", "https://l/x?a=1&b=2");
        Assert.Equal("https://h.cloudfront.net/?packageName=p&AdjustId=A1&flowName=xamBA&lang=en&deviceId=d&isPremium=false&gpsAdid=G1&referringLink=https%3A%2F%2Fl%2Fx%3Fa%3D1%26b%3D2",
            appLinkService.buildurl("en", "p", "d", "h"));
    }

    [Fact]
    public async Task checkandgo_waits_on_the_first_run_only()
    {
        // With isopen already "yes" the call does not wait: false gives the content page named
        // from the host and the last argument, and true gives the offer address.
        Preferences.Set("isopen", "yes");
        Assert.Equal("https://h.cloudfront.net/contentv.html", await appLinkService.checkandgoAsync(false, "en", "p", "d", "h", "v"));
        Assert.Equal(appLinkService.buildurl("en", "p", "d", "h"), await appLinkService.checkandgoAsync(true, "en", "p", "d", "h", "v"));

        // On a first run the call waits, so a dlink set 1.2 seconds later is still picked up and
        // the offer address comes back.
        Preferences.Set("isopen", null);
        var found = appLinkService.checkandgoAsync(false, "en", "p", "d", "h", "v");
        await Task.Delay(1200);
        Preferences.Set("dlink", "https://l/x");
        Assert.Equal(appLinkService.buildurl("en", "p", "d", "h"), await found);

        // If no link arrives, the call waits 11 to 20 seconds before returning the content page,
        // and isopen is written only after the wait: empty at 1.2 seconds, "yes" at the end.
        Preferences.Set("isopen", null); Preferences.Set("dlink", null);
        var watch = Stopwatch.StartNew();
        var none = appLinkService.checkandgoAsync(false, "en", "p", "d", "h", "v");
        await Task.Delay(1200);
        Assert.Equal("", Preferences.Get("isopen", ""));
        Assert.Equal("https://h.cloudfront.net/contentv.html", await none);
        Assert.InRange(watch.ElapsedMilliseconds, 11000, 20000);
        Assert.Equal("yes", Preferences.Get("isopen", ""));
    }

    [Fact]
    public async Task checkA_reads_the_remote_switch()
    {
        // Country "LB" returns false before any request is made, so App.Asked stays empty.
        Assert.False(await appLinkService.checkA("com.example.evnelor", "LB"));
        Assert.Empty(App.Asked);

        Assert.True(await appLinkService.checkA("com.example.evnelor", "us"));
        Assert.Equal(("B1", "I1"), (Preferences.Get("banner", ""), Preferences.Get("inter", "")));

        // The banner id is cleared first so the inactive answer can be seen to leave it empty; a
        // different package, an inactive switch, malformed JSON and a missing file each return
        // false instead of throwing.
        Preferences.Set("banner", null);
        Assert.False(await appLinkService.checkA("com.example.other", "us"));
        App.Serve(App.Config, App.Active(false));
        Assert.False(await appLinkService.checkA("com.example.evnelor", "us"));
        Assert.Equal("", Preferences.Get("banner", ""));
        App.Serve(App.Config, "{ not json");
        Assert.False(await appLinkService.checkA("com.example.evnelor", "us"));
        App.Serve(App.Config, null);
        Assert.False(await appLinkService.checkA("com.example.evnelor", "us"));
    }

    [Fact]
    public void opennative_knows_the_four_sections()
    {
        // Each of the four section pages counts even when it has a query string, while other
        // pages, including game.html, do not.
        foreach (var page in new[] { "/m.html", "/mix.html", "/games.html", "/videos.html" })
            Assert.True(appLinkService.opennative("https://h.cloudfront.net" + page + "?x=1"));
        Assert.False(appLinkService.opennative("https://h.cloudfront.net/home.html"));
        Assert.False(appLinkService.opennative("https://h.cloudfront.net/game.html"));
    }

    [Fact]
    public async Task getcontent_fetches_the_file_for_each_section()
    {
        // Each section letter maps to its content file, and an unknown letter such as "x" requests
        // "/content/" with an empty file name.
        foreach (var (ver, file) in new[] { ("g", "xamgame.json"), ("v", "xamvideo.json"), ("m", "xammix.json"), ("x", "") })
        {
            App.Serve("/content/" + file, "[" + ver + "]");
            Assert.Equal("[" + ver + "]", await appLinkService.getcontent(ver));
        }
        // When the games file is missing, getcontent lets the HttpRequestException through, unlike
        // checkA, which returns false.
        App.Serve(App.Games, null);
        await Assert.ThrowsAsync<HttpRequestException>(() => appLinkService.getcontent("g"));
    }
}
