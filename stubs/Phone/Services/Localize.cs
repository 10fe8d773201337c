// Stand-in host: the phone's language setting (ILocalize), taken from the host's culture.
using System.Globalization;
using RalreLia.Interfaces;

namespace Phone.Services
{
    public sealed class Localize : ILocalize
    {
        /// <summary>
        /// A new, writable culture each time, as the phone builds one from its locale.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            string name = CultureInfo.CurrentUICulture.Name;
            return new CultureInfo(string.IsNullOrEmpty(name) ? "en-US" : name);
        }
    }
}
