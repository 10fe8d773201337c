/*
 * Device platforms: Web is 0 and the default, then Android and iOS.
 */
namespace Core.Consumer.Announce
{
    using Enterprise;

    public enum DevicePlatform
    {
        Web,
        Android,
        iOS
    }
}
