// Stand-in for the device and app information (see README): the device is the platform Xamarin.Forms
// was started with, running on this machine, which is not a physical phone.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// The platform's name, e.g. "Android", as Xamarin.Forms reports it. (Text rather than a
        /// DevicePlatform type: the app has its own DevicePlatform beside this namespace.)
        /// </summary>
        public static string Platform => Device.RuntimePlatform;

        /// <summary>
        /// The operating system's version: RALRELIA_OS_VERSION when set, else this machine's.
        /// </summary>
        public static string VersionString
        {
            get
            {
                var version = Environment.GetEnvironmentVariable("RALRELIA_OS_VERSION");
                return string.IsNullOrWhiteSpace(version) ? Environment.OSVersion.Version.ToString() : version.Trim();
            }
        }

        /// <summary>
        /// Virtual, unless RALRELIA_LOCATION gives the device a position as a phone's own location
        /// service would (the app puts fixed coordinates in place of a virtual device's position).
        /// </summary>
        public static DeviceType DeviceType =>
            string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("RALRELIA_LOCATION")) ? DeviceType.Virtual : DeviceType.Physical;
    }

    public static class AppInfo
    {
        /// <summary>
        /// The version of the running app: that of the assembly of Application.Current, else of the
        /// process's entry assembly.
        /// </summary>
        public static string VersionString
        {
            get
            {
                var assembly = Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();
                return assembly?.GetName().Version?.ToString() ?? string.Empty;
            }
        }
    }
}
