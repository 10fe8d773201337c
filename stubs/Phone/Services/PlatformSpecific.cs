// Stand-in host: the phone's platform facts (PlatformSpecificInterface): the app's version and
// build from its assembly, the device's address, and the store page as a link opened.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace Phone.Services
{
    public sealed class PlatformSpecific : RalreLia.PlatformSpecificInterface
    {
        /// <summary>
        /// The Android API level of the stand-in phone.
        /// </summary>
        public const int ApiLevel = 33;

        readonly Host host;

        public PlatformSpecific(Host host)
        {
            this.host = host;
        }

        static Assembly AppAssembly => typeof(RalreLia.PlatformSpecificInterface).Assembly;

        public int OSVersion => ApiLevel;

        public string GetVersionNumber()
        {
            Version version = AppAssembly.GetName().Version;
            return version.Major + "." + version.Minor + "." + Math.Max(0, version.Build);
        }

        /// <summary>
        /// The last three parts of the assembly version, as the phone reports its build.
        /// </summary>
        public string GetBuildNumber()
        {
            string build = AppAssembly.GetName().Version.ToString();
            string[] parts = build.Split('.');
            return parts.Length == 4 ? parts[1] + "." + parts[2] + "." + parts[3] : build;
        }

        public string GetBuildDate()
        {
            return File.GetLastWriteTime(AppAssembly.Location).ToString("yyyy-MM-dd");
        }

        public string GetIPAddress()
        {
            IPAddress[] addresses = Dns.GetHostAddresses(Dns.GetHostName());
            IPAddress address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.FirstOrDefault();
            return address?.ToString();
        }

        public bool IsDialerBug()
        {
            return false;
        }

        public void GetUserRatings()
        {
        }

        public void OpenStoreReviewPage(string appId)
        {
            host.Say("opened the store's review page" + (string.IsNullOrEmpty(appId) ? string.Empty : " for " + appId));
        }
    }
}
