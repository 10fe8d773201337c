using Enterprise.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Enterprise.Security
{
    /// <summary>
    /// The device profile collection...
    /// </summary>
    [DataRoot("device_profiles")]
    [CollectionDataContract(Name = "DeviceProfileCollection", Namespace = "urn:enterprise:security")]
    public class DeviceProfileCollection : List<DeviceProfile>
    {
    }
}
