/*
 * Protected response for the nonce-keyed receive. It returns the nonce, a list of accounts, a list
 * of eligible addresses, a primary postal address, the ReceiveMoneyTransfer record and a lock
 * flag.
 */
using Bank.Online.Accounts;
using Bank.Online.Contacts;
using Bank.Online.Security;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class ReceiveMoneyTransferResponse : ProtectedSystemResponse
    {
        [DataAttribute( "nonce", DataSetType.Csv )]
        public string Nonce
        {
            get;
            set;
        }

        [DataProperty( "accounts", DataSetType.Csv, DataSetType.Xml )]
        public BankAccountReferenceCollection Accounts
        {
            get;
            set;
        }

        /// <summary>
        /// Typed ContactInformationCollection, while ReceiveProfileResponse uses
        /// ContactPointCollection under the same "addresses" tag.
        /// </summary>
        [DataProperty( "addresses", DataSetType.Csv, DataSetType.Xml )]
        public ContactInformationCollection EligibleAddresses
        {
            get;
            set;
        }

        [DataProperty( "address", DataSetType.Csv, DataSetType.Xml )]
        public PostalAddress PrimaryAddress
        {
            get;
            set;
        }

        [DataProperty( "money_transfer", DataSetType.Csv, DataSetType.Xml )]
        public ReceiveMoneyTransfer Transfer
        {
            get;
            set;
        }

        /// <summary>
        /// Plain bool, so it is false when unset.
        /// </summary>
        [DataAttribute( "is_receive_locked", DataSetType.Csv )]
        public bool IsReceiveLocked
        {
            get;
            set;
        }
    }
}
