/*
 * Network categories for an address; Unknown is the zero default.
 */
namespace Foundation.Geography.Net {
    public enum NetworkType {
        Unknown,
        Anonymous,
        Public,
        Private,
        Domain,
        Local
    }
}
