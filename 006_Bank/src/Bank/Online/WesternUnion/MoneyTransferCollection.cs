/*
 * List of abstract MoneyTransfer records, so any non-null item is a derived type such as
 * ReceiveMoneyTransfer; unlike the other collections here it has no DataRoot attribute.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    public class MoneyTransferCollection : List<MoneyTransfer>
    {
        public MoneyTransferCollection()
        {
        }

        public MoneyTransferCollection( int capacity ) : base( capacity )
        {
        }

        public MoneyTransferCollection( IEnumerable<MoneyTransfer> collection ) : base( collection )
        {
        }
    }
}
