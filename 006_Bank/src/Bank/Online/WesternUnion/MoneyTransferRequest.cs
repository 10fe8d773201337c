/*
 * Request naming a transfer by Id, sent with a nonce string and a device profile.
 */
using System.Runtime.Serialization;
using Enterprise.Security;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class MoneyTransferRequest
    {
        [DataAttribute( "nonce", DataSetType.Csv )]
        public string Nonce
        {
            get;
            set;
        }

        [DataAttribute( "id", DataSetType.Csv )]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Device alone also carries DataMember from System.Runtime.Serialization alongside its
        /// DataProperty mapping.
        /// </summary>
        [DataMember]
        [DataProperty( "device", DataSetType.Csv, DataSetType.Xml)]
        public DeviceProfile Device
        {
            get;
            set;
        }
    }
}
