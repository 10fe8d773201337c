/*
 * Due-date or start-date scheduling, with the same names and values as PaymentType.
 */
namespace Bank.Online.Payments
{
    public enum PaymentScheduleType
    {
        DueDate, StartDate
    }
}
