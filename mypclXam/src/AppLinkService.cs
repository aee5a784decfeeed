using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Newtonsoft.Json;
using System.Net.Http;
namespace mypclXam
{
    public class AppLinkService
    {
        public AppLinkService()
        {
        }
       /// <summary>
       /// Waits for a stored deep link only on the first run; afterwards it checks once. Returns an
       /// offer address when a link exists or orgaSupport is true, otherwise the content page for
       /// vertical.
       /// </summary>
       public async Task<string> checkandgoAsync(bool orgaSupport,string lang,string pkgname,string deviceid,string htmllink,string vertical)
        {
            bool isvalid = false;
            if (Preferences.Get("isopen", "") != "yes")
            {
                int polls = 0;
                // Polls every 500 ms up to 24 times, so a first run waits at most about 12 seconds
                // for "dlink".
                while (polls < 24)
                {
                    if (Preferences.Get("dlink", "") == "")
                    {
                        await Task.Delay(500);
                        polls++;
                    }
                    else
                    {
                        // Setting polls past the limit still enters the block below, so a found link
                        // also sets "isopen" and makes the result valid.
                        polls = 25;
                        break;
                    }
                }
                if (polls >= 24)
                {
                    // Reached after a full wait or a found link, so later calls stop waiting;
                    // the recheck also catches a link stored during the last delay.
                    Preferences.Set("isopen", "yes");
                    if (Preferences.Get("dlink", "") != "")
                    { isvalid = true; }
                }
            }
            else
            {
                if (Preferences.Get("dlink", "") != "")
                { isvalid = true; }
            }

            // Non-short-circuit AND; both operands are plain bools, so this evaluates like &&.
            if (!isvalid&orgaSupport)
            {
                return buildurl(lang,pkgname,deviceid,htmllink);
            }

            if (isvalid)
            {
                return buildurl(lang,pkgname, deviceid, htmllink);
            }
            else
            {
                // vertical is appended raw, e.g. "v" gives ".../contentv.html".
                return "https://"+ htmllink + ".cloudfront.net/content" + vertical + ".html";
            }
        }
        public string buildurl(string lang,string pkgname,string deviceid,string htmllink)
        {
            // The referring link is URL-encoded, the other values are appended as they are; missing
            // preferences leave their parameters empty.
            string url = "https://" + htmllink + ".cloudfront.net/";
            url = url + "?packageName=" + pkgname;
            url = url + "&AdjustId=" + Preferences.Get("adjid", "");
            url = url + "&flowName=xamBA&lang=" + lang + "&deviceId=" + deviceid;
            url = url + "&isPremium=false&gpsAdid=" + Preferences.Get("advid", "");
            url = url + "&referringLink=" + Uri.EscapeDataString(Preferences.Get("dlink", ""));
            return url;

        }
        public async Task<bool> checkA(string pkg,string country)
        {
            bool active = false;
            // Country "lb" (any case) never reads the remote switch and always gets false.
            if (country.ToLower() != "lb")
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        using (HttpResponseMessage response = await client.GetAsync(Environment.GetEnvironmentVariable("CONFIG_URL") ?? "https://config.example/apps/test.json"))
                        {
                            response.EnsureSuccessStatusCode();

                            using (HttpContent content = response.Content)
                            {
                                string json = await content.ReadAsStringAsync();
                                try
                                {
                                    // Any network, parse or missing-key failure is swallowed and
                                    // leaves active false.
                                    var apps = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                                    try
                                    {
                                        var entry = JsonConvert.DeserializeObject<Dictionary<string, object>>(apps[pkg].ToString());
                                        
                                        
                                        active = bool.Parse(entry["active"].ToString());
                                        if (active)
                                        {
                                            // Ad unit values are stored only when the package
                                            // entry is active.
                                            Preferences.Set("banner", entry["Banner"].ToString());
                                            Preferences.Set("inter", entry["Inter"].ToString());
                                        }
                                        
                                    }
                                    catch { }
                                }
                                catch { }
                            }
                        }
                    }

                }
                catch { }
            }
            return active;
            
        }
        public bool opennative(string url)
        {
            // Non-short-circuit OR; url must not be null.
            if(url.Contains("/m.html")|url.Contains("/mix.html")|url.Contains("/games.html")|url.Contains("/videos.html"))
            {
                return true;
            }
            return false;
        }
        public async Task<string> getcontent(string ver)
        {
            string file = "";
            // An unrecognised ver leaves file empty, so the request goes to the bare content folder;
            // HTTP errors throw to the caller.
            if(ver == "v")
            {
                file = "xamvideo.json";
            }
            if (ver == "g")
            {
                file = "xamgame.json";
            }
            if (ver == "m")
            {
                file = "xammix.json";
            }
            string url = (Environment.GetEnvironmentVariable("CONTENT_URL") ?? "https://content.example/content/")+file;
            using (HttpClient client = new HttpClient())
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    response.EnsureSuccessStatusCode();

                    using (HttpContent content = response.Content)
                    {
                        return await content.ReadAsStringAsync();
                    }
                }
            }

            
        }
    }
}
