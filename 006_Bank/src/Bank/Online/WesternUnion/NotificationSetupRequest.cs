/*
 * Request listing notification targets as strings.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class NotificationSetupRequest
    {
        /// <summary>
        /// Starts as an empty list with a private setter, so callers add entries to it rather than
        /// replace the list.
        /// </summary>
        [DataProperty( "send_to", DataSetType.Csv, DataSetType.Xml)]
        public List<string> SendTo
        {
            get;
            private set;
        } = new List<string>();
    }
}
