using System.Collections.Generic;

namespace Foundation.Diagnostics
{
    /// <summary>
    /// Collection of IHealthProfile items, implemented by HealthProfileCollection.
    /// </summary>
    public interface IHealthProfileCollection : IList<IHealthProfile>
    {
    }
}
