/*
 * Marks whether a bill payment is scheduled by its due date or its start date.
 */
namespace Bank.Online.BillPay
{
    public enum PaymentType
    {
        DueDate,
        StartDate
    }
}
