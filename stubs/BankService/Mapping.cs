// Stand-in for the bank's online service (stubs/BankService): the in-memory bank's records as Bank's data contracts.
using System;
using System.Linq;
using Bank.Online;
using Bank.Online.Accounts;
using Bank.Online.Accounts.Statements;
using Bank.Online.DebitCards;
using Bank.Online.Security;

namespace BankService
{
    public static class Mapping
    {
        /// <summary>Combined flags of an enumeration, from the member names it defines.</summary>
        public static TEnum Flags<TEnum>(params string[] names) where TEnum : struct, Enum
        {
            long value = 0;
            foreach (var name in names)
            {
                if (Enum.TryParse<TEnum>(name, true, out var flag) && Enum.IsDefined(typeof(TEnum), flag))
                {
                    value |= Convert.ToInt64(flag);
                }
            }
            return (TEnum)Enum.ToObject(typeof(TEnum), value);
        }

        public static bool IsSavings(AccountRecord a) => string.Equals(a.Family, "Savings", StringComparison.OrdinalIgnoreCase);

        public static ProductFamily Family(AccountRecord a) =>
            IsSavings(a) ? Contract.Named<ProductFamily>(a.Family, "Savings", "Deposits", "Deposit")
                         : Contract.Named<ProductFamily>(a.Family, "Deposits", "Deposit", "DemandDeposit");

        public static HostingInstitution Institution(BankStore bank) =>
            Contract.New<HostingInstitution>(new { bank.Institution.Name, bank.Institution.ShortName, RoutingNumber = bank.Institution.Routing });

        public static AccountBalance Balance(AccountRecord a)
        {
            var pending = a.Transactions.Where(t => t.Status == "Pending").Sum(t => t.Amount);
            return Contract.New<AccountBalance>(new { AsOf = DateTime.Now, Posted = (decimal?)(a.Balance - pending), Pending = (decimal?)pending, Current = (decimal?)a.Balance });
        }

        public static ProductType Product(AccountRecord a) =>
            Contract.New<ProductType>(new { Resource = a.Product, Name = a.Product, Family = Family(a) });

        public static FeatureAccess Access(AccountRecord a) =>
            Flags<FeatureAccess>("General", "TransactionHistory", "PendingTransactions", "TransferTo", "TransferFrom", "StatementImages",
                                 "EstatementManagement", "RemoteDeposit", IsSavings(a) ? null : "BillPay", IsSavings(a) ? null : "CardManagement",
                                 "WesternUnionSend", "WesternUnionReceive", "WesternUnionFXSend", "WesternUnionRTSend", "WesternUnion",
                                 "WesternUnionInternet", "O_WesternUnion", "O_ThirdPartyWesternUnion", "CreditScore", "CheckImages");

        public static BankAccount Account(BankStore bank, UserRecord user, AccountRecord a) =>
            Contract.New<BankAccount>(new
            {
                Reference = a.Id,
                Nonce = a.Id.ToString(),
                a.Nickname,
                a.Mask,
                SortOrder = user.Accounts.IndexOf(a),
                a.Opened,
                Permissions = Access(a),
                Visibility = (FeatureVisibilitySettings)FeatureVisibility.None,
                Product = Product(a),
                Category = Contract.New<ProductCategory>(new { Resource = a.Category, Name = a.Category, Ordinal = IsSavings(a) ? 2 : 1 }),
                Balance = Balance(a),
                Institution = Institution(bank),
                Transactions = Limits(bank),
                Statements = Contract.New<StatementSettings>(new
                {
                    Cycle = "Monthly",
                    Delivery = a.Paperless ? StatementDeliveryOptions.OnlineBanking : StatementDeliveryOptions.MailingAddress | StatementDeliveryOptions.OnlineBanking,
                    Eligibility = StatementDeliveryOptions.MailingAddress | StatementDeliveryOptions.OnlineBanking,
                    a.Paperless,
                    PaperlessEligible = user.EStatementsEnrolled != null,
                }),
                Features = new AccountFeatureCollection(),
            });

        /// <summary>The limits the account carries: mobile deposits, and Western Union sends and receives up to the network's maximum.</summary>
        public static Bank.Online.Transactions.TransactionSettingsCollection Limits(BankStore bank)
        {
            var limits = DepositEndpoints.Limits();
            foreach (var type in new[] { Bank.Online.Transactions.OnlineTransactionType.WesternUnionSend, Bank.Online.Transactions.OnlineTransactionType.WesternUnionReceive })
            {
                limits.Add(Contract.New<Bank.Online.Transactions.TransactionSettings>(new { Transaction = type, TransactionAmount = (decimal?)bank.WesternUnion.MaxAmount }));
            }
            return limits;
        }

        public static BankAccountReference Reference(BankStore bank, UserRecord user, AccountRecord a) =>
            Contract.New<BankAccountReference>(new
            {
                Reference = a.Id,
                a.Nickname,
                a.Mask,
                SortOrder = user.Accounts.IndexOf(a),
                Institution = Institution(bank),
                Product = Product(a),
                Balance = Balance(a),
            });

        public static BankAccountCollection Accounts(BankStore bank, UserRecord user) =>
            new BankAccountCollection(user.Accounts.Select(a => Account(bank, user, a)));

        public static Transaction Transaction(TransactionRecord t) =>
            Contract.New<Transaction>(new
            {
                t.Id,
                Occurred = t.Date,
                Effective = (DateTime?)t.Date,
                LedgerType = t.Amount < 0 ? TransactionLedgerType.Debit : TransactionLedgerType.Credit,
                Amount = Math.Abs(t.Amount),
                t.Balance,
                Status = Contract.Named<TransactionStatus>(t.Status, "Posted"),
                Type = Contract.New<TransactionType>(new { Uri = "urn:transaction:" + (t.Type ?? "other").ToLowerInvariant().Replace(' ', '_'), Description = t.Type }),
                t.Description,
                t.Serial,
                HasImage = (bool?)(t.Serial != null),
            });

        public static DebitCard Card(BankStore bank, UserRecord user, CardRecord card)
        {
            var account = user.FindAccount(card.Account);
            return Contract.New<DebitCard>(new
            {
                Reference = card.Id,
                Nonce = card.Id.ToString(),
                card.Nickname,
                card.Mask,
                SortOrder = user.Cards.IndexOf(card),
                NameOnCard = card.NameOnCard,
                Class = "debit",
                Opened = account?.Opened ?? DateTime.Today,
                PrimaryAccount = account == null ? null : Reference(bank, user, account),
                Permissions = Flags<FeatureAccess>("General", "CardManagement"),
                Visibility = (FeatureVisibilitySettings)FeatureVisibility.None,
                Institution = Institution(bank),
                Restrictions = Restrictions(card),
            });
        }

        public static DebitCardRestrictions Restrictions(CardRecord card) =>
            Contract.New<DebitCardRestrictions>(new
            {
                All = (bool?)card.Off,
                ATM = (bool?)card.BlockAtm,
                International = (bool?)card.BlockInternational,
                InStore = (bool?)card.BlockInStore,
                Online = (bool?)card.BlockOnline,
                card.Limit,
            });

        public static CustomerName Name(UserRecord user) =>
            Contract.New<CustomerName>(new { Display = user.FullName, Given = user.FirstName, Surname = user.LastName, Billpay = user.FullName.ToUpperInvariant() });
    }
}
