/*
 * Launcher activity that records the device's two-letter region code in a static field, starts
 * Activitycheck and finishes itself. Its static fields are shared state between screens.
 * Activitycheck sets fromscheme and schemeurl, and loadRecyclerView reads them together with cc
 * and sets open.
 */
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;

namespace evnelor
{
    [Activity(MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class MainActivity : Activity
    {
        public static bool fromscheme;
        public static string schemeurl;
        public static bool showads = true;
        public static string cc;
        public static bool open;
        public static string sname;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            cc = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            StartActivity(new Intent(this, typeof(Activitycheck)));
            // Finishing here takes this screen off the back stack, so back from later screens
            // never returns to it.
            Finish();
        }
    }
}
