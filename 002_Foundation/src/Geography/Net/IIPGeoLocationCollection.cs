using System.Collections.Generic;

namespace Foundation.Geography.Net
{
    /// <summary>
    /// Collection of IIPGeoLocation items, implemented by IPGeoLocationCollection.
    /// </summary>
    public interface IIPGeoLocationCollection : IList<IIPGeoLocation>
    {
    }
}
