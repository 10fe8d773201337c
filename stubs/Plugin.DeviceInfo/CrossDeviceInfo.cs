// Stand-in for the device information plugin (see README).
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        /// <summary>
        /// The operating system's version, e.g. "9.3.1".
        /// </summary>
        string Version { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();

        sealed class DeviceInfoImplementation : IDeviceInfo
        {
            public string Version => Xamarin.Essentials.DeviceInfo.VersionString;
        }
    }
}
