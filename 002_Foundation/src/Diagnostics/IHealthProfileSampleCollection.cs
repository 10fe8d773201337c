using System.Collections.Generic;

namespace Foundation.Diagnostics
{
    /// <summary>
    /// Collection of IHealthProfileSample items, implemented by HealthProfileSampleCollection.
    /// </summary>
    public interface IHealthProfileSampleCollection : IList<IHealthProfileSample>
    {
    }
}
