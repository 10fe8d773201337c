/*
 * A two-value scope, Occurrence (0) or Schedule (1), for transfer maintenance.
 */
namespace Bank.Online.Transfer
{
    public enum TransferMaintenanceScope
    {
        Occurrence,
        Schedule
    }
}
