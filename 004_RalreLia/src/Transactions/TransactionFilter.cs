/*
 * Transaction filter modes; All is the first member and so is the default value.
 */
namespace RalreLia.Transactions
{
    public enum TransactionFilter
    {
        All,
        Deposits,
        Withdrawals
    }
}
