// Stand-in for Xamarin.Essentials Preferences (the served package throws off a device): strings kept
// in memory for the run; setting null removes the key.
using System.Collections.Concurrent;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();
        public static string Get(string key, string defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void Set(string key, string value)
        {
            if (value == null) values.TryRemove(key, out _);
            else values[key] = value;
        }
    }
}
