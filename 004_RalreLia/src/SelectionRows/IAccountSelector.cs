/*
 * Selection row contract in which accounts are set as BankAccount objects but read back as int
 * values.
 */
using Bank.Online.Accounts;

namespace RalreLia.SelectionRows
{
    public interface IAccountSelector
    {
        void SetFromAccount(BankAccount account);
        void SetToAccount(BankAccount account);
        int GetFromAccount();
        int GetToAccount();
    }
}
