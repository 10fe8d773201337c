/*
 * One page of device backgrounds, with a nullable End flag read alongside the collection.
 */
namespace Core.Consumer.Announce.Backgrounds
{
    using Enterprise.Serialization;

    [DataRoot("backgrounds", DefaultType = typeof(DeviceBackgroundPage))]
    public interface IDeviceBackgroundPage
    {
        bool? End { get; }

        IDeviceBackgroundCollection Backgrounds { get; }
    }
}
