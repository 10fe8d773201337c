/*
 * The same three members and values as DevicePlatform, but declared as a separate type.
 */
namespace Core.Consumer.Announce.Notice
{
    public enum NoticePlatform
    {
        Web,
        Android,
        iOS
    }
}
