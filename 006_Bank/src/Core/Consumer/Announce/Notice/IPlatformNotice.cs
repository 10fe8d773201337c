/*
 * A notice for one platform: its id, target NoticePlatform, culture, severity and description
 * text, all read-only.
 */
namespace Core.Consumer.Announce.Notice
{
    using Core.Public.Globalization;
    using Enterprise.Serialization;

    [DataRoot("notice", DefaultType = typeof(PlatformNotice))]
    public interface IPlatformNotice
    {
        string Id { get; }

        NoticePlatform Platform { get; }

        ICulture Culture { get; }

        NoticeSeverity Severity { get; }

        string Description { get; }
    }
}
