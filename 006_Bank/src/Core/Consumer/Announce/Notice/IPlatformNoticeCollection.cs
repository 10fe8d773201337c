/*
 * A list of platform notices, read as a PlatformNoticeCollection by default.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Core.Consumer.Announce.Notice {
    [DataRoot("notices", DefaultType = typeof(PlatformNoticeCollection))]
    public interface IPlatformNoticeCollection : IList<IPlatformNotice> {
    }
}
