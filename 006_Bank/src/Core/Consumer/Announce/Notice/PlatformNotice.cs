/*
 * Carries one notice as plain settable data: an id, the platform and culture it applies to, a
 * severity and its text. PlatformNoticeAnomaly implements the same IPlatformNotice interface for
 * the error case, so callers read both through that interface.
 */
namespace Core.Consumer.Announce.Notice
{
    using Enterprise.Serialization;

    using Foundation;

    [DataRoot("notice")]
    public class PlatformNotice : IPlatformNotice
    {
        #region Properties

        [DataProperty("id", DataSetType.Sync, DataSetType.None)]
        public string Id { get; set; }


        [DataProperty("platform", DataSetType.Sync, DataSetType.None)]
        public NoticePlatform Platform { get; set; }


        [DataProperty("culture", DataSetType.Sync, DataSetType.None)]
        public Core.Public.Globalization.ICulture Culture { get; set; }


        [DataProperty("severity", DataSetType.Sync, DataSetType.None)]
        public NoticeSeverity Severity { get; set; }


        [DataProperty("description", DataSetType.Sync, DataSetType.None)]
        public string Description { get; set; }
        #endregion
    }
}
