/*
 * Statuses take character codes as their values, so a status character casts straight to a member.
 * New is 0, the default.
 */
namespace Bank.Online.WesternUnion
{
    using Enterprise;

    public enum MoneyTransferStatus
    {
        New = 0,

        WillCall = ' ',

        Processing = '!',
        Suspended = '"',
        Queued = '#',
        PendingCancellation = '$',
        PendingRefund = '%',

        Complete = '@',
        Cancelled = 'A',
        Refunded = 'B',
        Aborted = 'C',

        Unknown = 'D'
    }
}
