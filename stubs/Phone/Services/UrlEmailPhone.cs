// Stand-in host: hands an address to the phone's mail app or a number to its dialer
// (IUrlEmailPhone); the host says what was opened.
namespace Phone.Services
{
    public sealed class UrlEmailPhone : RalreLia.IUrlEmailPhone
    {
        readonly Host host;

        public UrlEmailPhone(Host host)
        {
            this.host = host;
        }

        public void OpenEmail(string sEmailAddress)
        {
            host.Say("opened mail to: " + sEmailAddress);
        }

        public void OpenPhone(string sPhoneNumber)
        {
            host.Say("opened dialer: " + sPhoneNumber);
        }
    }
}
