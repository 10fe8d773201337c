// Stand-in host: the app that this phone runs, as the phone's main activity does before
// LoadApplication(new App()).
using Xamarin.Forms;

namespace Phone
{
    public sealed partial class Host
    {
        /// <summary>
        /// A phone running the app, with the device services registered.
        /// </summary>
        public Host()
            : this(CreateApp, DeviceServices.Register)
        {
        }

        /// <summary>
        /// The activity tells the app its screen size (in device-independent units) before it
        /// loads it.
        /// </summary>
        static Application CreateApp()
        {
            RalreLia.App.ScreenSize = Device.Info.ScaledScreenSize;
            return new RalreLia.App();
        }
    }
}
