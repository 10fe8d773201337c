/*
 * A culture's ISO code together with its display, native and English names, all read-only.
 */
namespace Core.Public.Globalization
{
    using Enterprise.Serialization;

    [DataRoot("culture")]
    public interface ICulture
    {
        string ISOCode { get; }

        string DisplayAs { get; }

        string NativeName { get; }

        string EnglishName { get; }
    }
}
