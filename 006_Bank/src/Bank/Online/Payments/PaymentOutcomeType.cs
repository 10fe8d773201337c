/*
 * Payment outcomes with the same names in the same order as PaymentStatusType, so members with
 * equal names have equal values.
 */
namespace Bank.Online.Payments
{
    public enum PaymentOutcomeType
    {
        Scheduled, InProcess, InsufficientFunds, Canceled, Completed, Pending, Cleared, Sent, Declined, Returned, FundsCleared, FundsOutpound, Hold, Processed, Stopped, Suspended, Review, Failed
    }
}
