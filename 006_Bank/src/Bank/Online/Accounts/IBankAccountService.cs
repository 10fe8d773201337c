/*
 * Reads an account summary, one account by id, and that account's transactions, where the search
 * criteria may be left out.
 */
using System;

namespace Bank.Online.Accounts
{
    public interface IBankAccountService
    {
        AccountSummaryResponse GetSummary();

        AccountResponse GetAccount(Int32 id);

        TransactionSearchResponse SearchTransactions(Int32 id, TransactionSearchCriteria criteria = null);
    }
}
