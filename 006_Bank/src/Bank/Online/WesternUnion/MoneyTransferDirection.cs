/*
 * Transfer direction: Send is 0 and the default, Receive 1.
 */
namespace Bank.Online.WesternUnion
{
    public enum MoneyTransferDirection
    {
        Send,
        Receive
    }
}
