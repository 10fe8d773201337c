/*
 * Contract returning a CultureInfo from the implementing class for the current culture.
 */
using System.Globalization;

namespace RalreLia.Interfaces
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
