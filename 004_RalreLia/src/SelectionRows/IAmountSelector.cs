/*
 * Contract for a selection row that accepts a decimal amount.
 */
namespace RalreLia.SelectionRows
{
    public interface IAmountSelector
    {
        void SetAmount(decimal amount);
    }
}
