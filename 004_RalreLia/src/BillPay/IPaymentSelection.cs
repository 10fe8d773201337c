using RalreLia.SelectionRows;

namespace RalreLia.BillPay
{
    /// <summary>
    /// The rows of the bill payment form report back to the page through this: payee, funding
    /// account, amount, date and memo.
    /// </summary>
    public interface IPaymentSelection : IPayeeSelector, IAccountSelector, IAmountSelector, IDateSelector, ITextSelector
    {
    }
}
