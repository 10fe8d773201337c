/*
 * A plain data holder pairing one account reference with its transactions and a Success flag. None
 * has an initial value, so Transactions stays null until assigned.
 */
using System.Collections.Generic;
using Bank.Online.Accounts;

namespace RalreLia
{
    public class MobileBankAccount
    {
        public bool Success { get; set; }
        public BankAccountReference Account { get; set; }
        public List<MobileTransaction> Transactions { get; set; }
    }
}
