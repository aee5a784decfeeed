// Stand-in for the Adjust attribution SDK binding: it keeps the configuration and session state the
// app gives it and makes the attribution id (Adid) when OnCreate runs; nothing is sent.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Com.Adjust.Sdk
{
    public enum LogLevel { Verbose }
    public class AdjustConfig
    {
        public const string EnvironmentProduction = "production";
        internal readonly string appToken, environment;
        internal LogLevel logLevel;
        internal bool sendInBackground;
        internal readonly List<object> listeners = new List<object>();
        public AdjustConfig(Context context, string appToken, string environment) { this.appToken = appToken; this.environment = environment; }
        public void SetLogLevel(LogLevel logLevel) => this.logLevel = logLevel;
        public void SetSendInBackground(bool sendInBackground) => this.sendInBackground = sendInBackground;
        /// <summary>
        /// Listeners are only stored here and never called, while the Adjust SDK calls them with
        /// tracking, attribution and deeplink results.
        /// </summary>
        public void SetOnAttributionChangedListener(IOnAttributionChangedListener l) => listeners.Add(l);
        public void SetOnSessionTrackingFailedListener(IOnSessionTrackingFailedListener l) => listeners.Add(l);
        public void SetOnSessionTrackingSucceededListener(IOnSessionTrackingSucceededListener l) => listeners.Add(l);
        public void SetOnEventTrackingFailedListener(IOnEventTrackingFailedListener l) => listeners.Add(l);
        public void SetOnEventTrackingSucceededListener(IOnEventTrackingSucceededListener l) => listeners.Add(l);
        public void SetOnDeeplinkResponseListener(IOnDeeplinkResponseListener l) => listeners.Add(l);
    }
    public static class Adjust
    {
        internal static AdjustConfig config;
        internal static readonly Dictionary<string, string> sessionParameters = new Dictionary<string, string>();
        internal static bool resumed;
        public static string Adid { get; private set; }
        public static void AddSessionCallbackParameter(string key, string value) => sessionParameters[key] = value;
        /// <summary>
        /// Adid is a fresh random value as soon as OnCreate runs, while the Adjust SDK gives null
        /// until its backend has assigned one.
        /// </summary>
        public static void OnCreate(AdjustConfig adjustConfig) { config = adjustConfig; Adid = Guid.NewGuid().ToString("N"); }
        public static void OnResume() => resumed = true;
        public static void OnPause() => resumed = false;
    }
    public class AdjustAttribution { }
    public class AdjustSessionFailure { }
    public class AdjustSessionSuccess { }
    public class AdjustEventFailure { }
    public class AdjustEventSuccess { }
    public interface IOnAttributionChangedListener { void OnAttributionChanged(AdjustAttribution attribution); }
    public interface IOnSessionTrackingFailedListener { void OnFinishedSessionTrackingFailed(AdjustSessionFailure sessionFailure); }
    public interface IOnSessionTrackingSucceededListener { void OnFinishedSessionTrackingSucceeded(AdjustSessionSuccess sessionSuccess); }
    public interface IOnEventTrackingFailedListener { void OnFinishedEventTrackingFailed(AdjustEventFailure eventFailure); }
    public interface IOnEventTrackingSucceededListener { void OnFinishedEventTrackingSucceeded(AdjustEventSuccess eventSuccess); }
    public interface IOnDeeplinkResponseListener { bool LaunchReceivedDeeplink(Android.Net.Uri deeplink); }
}
