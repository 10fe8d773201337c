/*
 * Exposes the amount and description that a transaction list can sort by.
 */
using System;

namespace Bank.Online.Accounts
{
    public interface ISortableTransaction
    {
        decimal Amount { get; }

        String Description { get; }
        
    }
}
