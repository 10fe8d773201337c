/*
 * Protected response giving the receiver's accounts, eligible contact points, primary postal
 * address, a lock flag and the current receive state as a ReceiveMoneySetup. It shares the
 * "transfer_state" and "is_receive_locked" tags with ReceiveMoneyResponse.
 */
using Bank.Online.Accounts;
using Bank.Online.Contacts;
using Bank.Online.Security;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class ReceiveProfileResponse : ProtectedSystemResponse
    {
        [DataProperty( "accounts", DataSetType.Csv, DataSetType.Xml)]
        public BankAccountReferenceCollection Accounts
        {
            get;
            set;
        }

        /// <summary>
        /// Uses ContactPointCollection, unlike ReceiveMoneyTransferResponse, which tags a
        /// ContactInformationCollection as "addresses".
        /// </summary>
        [DataProperty( "addresses", DataSetType.Csv, DataSetType.Xml)]
        public ContactPointCollection EligibleAddresses
        {
            get;
            set;
        }

        [DataProperty( "address", DataSetType.Csv, DataSetType.Xml)]
        public PostalAddress PrimaryAddress
        {
            get;
            set;
        }

        [DataAttribute( "is_receive_locked", DataSetType.Csv )]
        public bool IsReceiveLocked
        {
            get;
            set;
        }

        [DataProperty( "transfer_state", DataSetType.Csv, DataSetType.Xml)]
        public ReceiveMoneySetup State
        {
            get;
            set;
        }
    }
}
