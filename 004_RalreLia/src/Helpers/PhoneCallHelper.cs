using Xamarin.Forms;

namespace RalreLia.Helpers
{
    public static class PhoneCallHelper
    {
        /// <summary>
        /// Hands the number to the phone's dialer, which asks the user before it calls.
        /// </summary>
        public static void ProcessCallDialog(string sPhoneNumber)
        {
            DependencyService.Get<IUrlEmailPhone>().OpenPhone(sPhoneNumber);
        }
    }
}
