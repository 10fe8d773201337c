/*
 * Request to remove the card membership named by the Membership string, sent with a nonce.
 */
using Enterprise.Security;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class RemoveMembershipRequest
    {
        /// <summary>
        /// Nonce is tagged with DataProperty for CSV and XML, while MoneyTransferRequest and
        /// ReceiveMoneyTransferRequest tag their nonces with DataAttribute.
        /// </summary>
        [DataProperty( "nonce", DataSetType.Csv, DataSetType.Xml)]
        public string Nonce
        {
            get;
            set;
        }

        [DataAttribute( "membership", DataSetType.Csv )]
        public string Membership
        {
            get;
            set;
        }
    }
}
