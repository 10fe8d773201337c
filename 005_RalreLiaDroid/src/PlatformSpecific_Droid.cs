/*
 * Supplies Android-specific app and device details and actions for shared code. These include the
 * SDK level, version and build strings, the first address resolved for the local host, and intents
 * that open the Play Store listing or the app's system settings page. OpenAppStoreReviewPage
 * forwards to OpenStoreReviewPage.
 */
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Java.Security.Cert;
using Java.Security;

using System;
using System.Net;
using System.Security.Cryptography;
using RalreLia.Interfaces;
using CrossCurrentActivity = Plugin.CurrentActivity.CrossCurrentActivity;

namespace RalreLia.Droid
{
    using Application = Android.App.Application;

    public class PlatformSpecific_Droid : PlatformSpecificInterface
    {
        /// <summary>
        /// The API level as an integer, such as 28 on Android 9.
        /// </summary>
        public int OSVersion { get { return (int)Android.OS.Build.VERSION.SdkInt; } }

        public string GetVersionNumber()
        {
            return MainApplication.DroidVersion;
        }

        public string GetBuildNumber()
        {
            string sBuild = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string[] _parts = sBuild.Split('.');

            if (_parts.Length == 4)
                return _parts[1] + "." + _parts[2] + "." + _parts[3];
            else
                return sBuild;
        }

        public string GetBuildDate()
        {
            return MainApplication.DroidBuildDate;
        }

        public bool IsDialerBug()
        {
            return false;
        }

        public string GetIPAddress()
        {
            // Takes the first address Dns returns for the local host name, which may be IPv4 or
            // IPv6.
            IPAddress[] addresslist = Dns.GetHostAddresses(Dns.GetHostName());

            if (addresslist != null && addresslist[0] != null)
            {
                return addresslist[0].ToString();
            }

            return null;
        }

        public void GetUserRatings()
        {
        }

        /// <summary>
        /// Tries the market scheme first so the Play Store app handles it; when no activity can
        /// take that intent, the web listing opens instead.
        /// </summary>
        public void OpenStoreReviewPage(string appId)
        {
            Context context = CrossCurrentActivity.Current.Activity.ApplicationContext;

            string WebBrowser_RatingsPage = "http://play.google.com/store/apps/details?id=com.sytador";
            string MobileApp_RatingsPage = "market://details?id=com.sytador";

            var uri = Android.Net.Uri.Parse(MobileApp_RatingsPage);
            var intent = new Intent(Intent.ActionView, uri);

            intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.NewDocument);
            intent.AddFlags(ActivityFlags.MultipleTask);
            // NewTask is required because the intent starts from the application context rather
            // than an activity.
            intent.AddFlags(ActivityFlags.NewTask);

            try
            {
                context.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                var uri2 = Android.Net.Uri.Parse(WebBrowser_RatingsPage);
                var intent2 = new Intent(Intent.ActionView, uri2);

                intent2.AddFlags(ActivityFlags.NoHistory);
                intent2.AddFlags(ActivityFlags.NewDocument);
                intent2.AddFlags(ActivityFlags.MultipleTask);
                intent2.AddFlags(ActivityFlags.NewTask);

                // The fallback start has no catch, so a failure here propagates to the caller.
                context.StartActivity(intent2);
            }
        }
        public void OpenAppStoreReviewPage(string appId)
        {
            OpenStoreReviewPage(appId);
        }

        /// <summary>
        /// Opens the system app-details screen for this package through a "package:" URI; NewTask
        /// is set because it starts from the application context.
        /// </summary>
        public void OpenApplicationUiSettings()
        {
            var intent = new Intent();
            intent.SetAction(Android.Provider.Settings.ActionApplicationDetailsSettings);
            intent.SetData(Android.Net.Uri.Parse("package:" + Application.Context.PackageName));
            intent.SetFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
        }
    }
}
