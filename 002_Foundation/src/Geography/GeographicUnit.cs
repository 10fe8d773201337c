/*
 * Two distance units for geographic work: miles or kilometers.
 */
namespace Foundation.Geography {
    public enum GeographicUnit {
        Miles,
        Kilometers
    }
}
