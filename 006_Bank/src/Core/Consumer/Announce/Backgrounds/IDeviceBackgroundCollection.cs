/*
 * A list of device backgrounds, read from data as a DeviceBackgroundCollection by default.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Core.Consumer.Announce.Backgrounds {
    [DataRoot("backgrounds", DefaultType = typeof(DeviceBackgroundCollection))]
    public interface IDeviceBackgroundCollection : IList<IDeviceBackground> {
    }
}
