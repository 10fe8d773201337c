using Enterprise.Serialization;

namespace Core.Consumer.Announce.Notice {
    /// <summary>
    /// Represents the details of a page of available notices
    /// </summary>
    [DataRoot]
    public class PlatformNoticePage : IPlatformNoticePage {
        #region Properties

        /// <summary>
        /// True if the provided page represents the end of the collection of data
        /// </summary>
        [DataProperty("end")]
        public bool? End { get; set; }

        /// <summary>
        /// The page of requested notices
        /// </summary>
        [DataProperty("notices")]
        public IPlatformNoticeCollection Notices { get; set; }

        #endregion Properties
    }
}
