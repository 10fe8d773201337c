/*
 * Selection row contract for setting and reading a payee identifier string.
 */
namespace RalreLia.SelectionRows
{
    public interface IPayeeSelector
    {
        void SetPayee(string id);

        string GetPayee();
    }
}
