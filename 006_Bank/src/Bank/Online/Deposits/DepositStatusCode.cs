/*
 * Deposit states grouped by value: 0 to 3 first, then 32 to 34, then 64 for Aborted.
 */
namespace Bank.Online.Deposits
{
    public enum DepositStatusCode
    {
        New = 0,
        Review = 1,
        Approved = 2,
        Complete = 3,

        Rejected = 32,
        Cancelled = 33,
        Suspended = 34,

        Aborted = 64
    }
}
