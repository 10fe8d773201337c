/*
 * Lets a value render itself as a string using a format.
 */
using Foundation.Diagnostics;

namespace Foundation.Serialization
{
    public interface IParsableString
    {
        string ToParsableString(string format);
    }
}
