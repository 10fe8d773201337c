/*
 * Bill payment statuses numbered from 0 in declared order. Inserting a member shifts the value of
 * every later one.
 */
namespace Bank.Online.BillPay
{
    public enum PaymentStatusType
    {
        Scheduled,
        InProcess,
        InsufficientFunds,
        Canceled,
        Completed,
        Pending,
        Cleared,
        Sent,
        Declined,
        Returned,
        FundsCleared,
        FundsOutpound,
        Hold,
        Processed,
        Stopped,
        Suspended,
        Review,
        Failed
    }
}
