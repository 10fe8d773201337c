/*
 * Marks whether a payment change applies to one occurrence (0) or to the whole schedule (1).
 */
namespace Bank.Online.Payments
{
    public enum PaymentMaintenanceScope
    {
        Occurrence = 0, Schedule = 1
    }
}
