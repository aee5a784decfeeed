/*
 * Application subclass that starts Adjust tracking when the process starts and feeds it activity
 * pause and resume. OnCreate builds a production AdjustConfig from the app_token resource and adds
 * the Android ID as a session callback parameter. It turns on verbose logging and background
 * sending, and registers this object for attribution, session, event and deeplink callbacks. Only
 * then does it call Adjust.OnCreate. The callbacks are empty except LaunchReceivedDeeplink, which
 * returns false. A nested lifecycle listener forwards pause and resume of every activity, which is
 * how the SDK learns when the app is in the foreground.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Widget;
using Com.Adjust.Sdk;

namespace evnelor
{
    [Android.App.ApplicationAttribute(AllowBackup = true)]
    public class AdjustClass : Android.App.Application, IOnAttributionChangedListener, IOnSessionTrackingFailedListener, IOnSessionTrackingSucceededListener, IOnEventTrackingFailedListener, IOnEventTrackingSucceededListener, IOnDeeplinkResponseListener
    {
        /// <summary>
        /// Xamarin.Android needs a constructor with this signature so the runtime can wrap the
        /// existing Java Application object.
        /// </summary>
        public AdjustClass(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            string appToken = Resources.GetString(Resource.String.app_token);
            string environment = AdjustConfig.EnvironmentProduction;
            AdjustConfig config = new AdjustConfig(this, appToken, environment);
           
            string deviceId = Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId);
            // Added before Adjust.OnCreate so the parameter is already in place when the SDK
            // starts sending session packages.
            Adjust.AddSessionCallbackParameter("App_To_Adjust_DeviceId", deviceId);
            config.SetLogLevel(LogLevel.Verbose);
            config.SetSendInBackground(true);
            config.SetOnAttributionChangedListener(this);
            config.SetOnSessionTrackingFailedListener(this);
            config.SetOnSessionTrackingSucceededListener(this);
            config.SetOnEventTrackingFailedListener(this);
            config.SetOnEventTrackingSucceededListener(this);
            config.SetOnDeeplinkResponseListener(this);
            // Every listener must be set on the config before this call, because Adjust.OnCreate
            // takes the config as it stands.
            Adjust.OnCreate(config);

            // Registered for the whole process, so every activity's pause and resume reaches
            // Adjust, not just this app's first screen.
            RegisterActivityLifecycleCallbacks(new ActivityLifecycleCallbacks());
        }
        
        public void OnAttributionChanged(AdjustAttribution attribution)
        {
        }

        public void OnFinishedSessionTrackingFailed(AdjustSessionFailure sessionFailure)
        {
        }

        public void OnFinishedSessionTrackingSucceeded(AdjustSessionSuccess sessionSuccess)
        {
        }

        public void OnFinishedEventTrackingFailed(AdjustEventFailure eventFailure)
        {
        }

        public void OnFinishedEventTrackingSucceeded(AdjustEventSuccess eventSuccess)
        {
        }

        public bool LaunchReceivedDeeplink(Android.Net.Uri deeplink)
        {
            // to prevent deeplink launch, decide inside this function and return false.
            return false;
        }

        private class ActivityLifecycleCallbacks: Java.Lang.Object, IActivityLifecycleCallbacks
        {
            /// <summary>
            /// Forwards the pause so the SDK can treat the app as backgrounded.
            /// </summary>
            public void OnActivityPaused(Activity activity)
            {
                Adjust.OnPause();
            }

            public void OnActivityResumed(Activity activity)
            {
                // Forwards the resume so the SDK can count foreground time and sessions again.
                Adjust.OnResume();
            }

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
            }

            public void OnActivityDestroyed(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }

            public void OnActivityStarted(Activity activity)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }
        }
    }
}
