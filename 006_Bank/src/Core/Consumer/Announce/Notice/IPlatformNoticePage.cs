/*
 * A page of platform notices, with a nullable End flag beside the collection.
 */
namespace Core.Consumer.Announce.Notice
{
    using Enterprise.Serialization;

    [DataRoot("notices", DefaultType = typeof(PlatformNoticePage))]
    public interface IPlatformNoticePage
    {
        bool? End { get; }

        IPlatformNoticeCollection Notices { get; }
    }
}
