using RalreLia.SelectionRows;

namespace RalreLia.Transfers
{
    /// <summary>
    /// The rows of the transfer form report back to the page through this: accounts, amount, date,
    /// memo, the recurring toggle, frequency and repeat schedule.
    /// </summary>
    public interface ITransferSelection : IAccountSelector, IAmountSelector, IDateSelector, ITextSelector, IToggleSelector, IFrequencySelector, IRepeatSelector
    {
    }
}
