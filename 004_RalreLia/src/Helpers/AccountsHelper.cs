/*
 * Formats account captions, filters account collections by category, reshapes activity responses
 * for display, computes a deliver-by date and builds two small Xamarin.Forms views. The category
 * filters compare ProductCategory.Resource strings rather than object references, so two separate
 * category objects with the same resource count as the same category. GetGroupedTransactions
 * splits transactions into a Pending section and a Posted section and leaves out whichever is
 * empty. IsHolidayWeekend and CalculateDeliverByDate both use the static blackOutDays list. That
 * list is the only shared state; every other method works on its arguments alone.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Bank.Online.Accounts;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Helpers
{
    public static class AccountsHelper
    {
        /// <summary>
        /// The category decides the caption first, and only closed accounts look further at the
        /// product family. For example, a closed HELOC gives AvailableCredit, a closed checking or
        /// savings account gives CurrentBalance, an open loan gives CurrentBalance, and any other
        /// open category gives AvailableBalance.
        /// </summary>
        public static string GetBalanceLabel(BankAccount account)
        {
            if (account.Category.Resource == AccountResources.CategoryClosed)
            {
                if (account.Product.Family.Value == ProductFamily.CheckingAndSavings)
                    return AccountResources.CurrentBalance;
                if (account.Product.Family.Value == ProductFamily.Heloc || account.Product.Family.Value == ProductFamily.Line)
                    return AccountResources.AvailableCredit;
                return AccountResources.AvailableBalance;
            }
            if (account.Category.Resource == AccountResources.CategoryLoans)
                return AccountResources.CurrentBalance;
            if (account.Category.Resource == AccountResources.CategoryLinesOfCredit)
                return AccountResources.AvailableCredit;

            return AccountResources.AvailableBalance;
        }

        public static string GetAccountLabel(string nickname, string mask)
        {
            // A null nickname throws here because Length is read. A nickname over 20 characters
            // goes through Truncate(20) and gets "..." appended, while one of exactly 20
            // characters is used unchanged.
            nickname = nickname.Length > 20 ? (nickname.Truncate(20) + "...") : nickname;
            return string.Format(AccountResources.AccountMaskSimple, nickname, mask);
        }

        public static string GetAccountLabelWithBalance(string nickname, string mask, decimal balance)
        {
            // The limit here is 10 rather than 20, leaving room in the label for the mask and the
            // currency-formatted balance.
            nickname = nickname.Length > 10 ? (nickname.Truncate(10) + "...") : nickname;
            return string.Format(AccountResources.AccountMaskBalance, nickname, mask, balance.ToCurrency());
        }

        public static string GetAccountNicknameWithMask(string nickname, string mask)
        {
            nickname = nickname.Length > 20 ? (nickname.Truncate(20) + "...") : nickname;
            return $"{nickname} {mask}";
        }

        /// <summary>
        /// Keeps the input order. An empty input, or a category that no account has, gives an empty
        /// collection.
        /// </summary>
        public static BankAccountCollection GetCategory(this BankAccountCollection accounts, ProductCategory category)
        {
            var categoryCollection = new BankAccountCollection();
            foreach (BankAccount item in accounts)
            {
                if (item.Category.Resource == category.Resource)
                {
                    categoryCollection.Add(item);
                }
            }

            return categoryCollection;
        }

        public static List<ProductCategory> GetCategories(this BankAccountCollection accounts)
        {
            List<ProductCategory> categories = new List<ProductCategory>();

            foreach (BankAccount item in accounts)
            {
                // The first account seen with each Resource supplies the ProductCategory instance
                // kept for that resource, and later duplicates are skipped.
                if (!categories.Exists(i => i.Resource == item.Category.Resource))
                {
                    categories.Add(item.Category);
                }
            }

            // Sorts by Ordinal. LINQ orderby is stable, so categories with equal Ordinals stay in
            // first-seen order.
            return (from c in categories orderby c.Ordinal select c).ToList();
        }

        /// <summary>
        /// This filter, and GetLinesOfCredit and GetLoans below, do the same work as GetCategory
        /// but with a fixed resource string.
        /// </summary>
        public static BankAccountCollection GetChecking(this BankAccountCollection accounts)
        {
            var checkingCollection = new BankAccountCollection();
            foreach (BankAccount item in accounts)
            {
                if (item.Category.Resource == AccountResources.CategoryCheckingAndSavings)
                {
                    checkingCollection.Add(item);
                }
            }

            return checkingCollection;
        }

        public static BankAccountCollection GetLinesOfCredit(this BankAccountCollection accounts)
        {
            var locCollection = new BankAccountCollection();
            foreach (BankAccount item in accounts)
            {
                if (item.Category.Resource == AccountResources.CategoryLinesOfCredit)
                {
                    locCollection.Add(item);
                }
            }

            return locCollection;
        }

        public static BankAccountCollection GetLoans(this BankAccountCollection accounts)
        {
            var loanCollection = new BankAccountCollection();
            foreach (BankAccount item in accounts)
            {
                if (item.Category.Resource == AccountResources.CategoryLoans)
                {
                    loanCollection.Add(item);
                }
            }

            return loanCollection;
        }

        /// <summary>
        /// Copies each Transaction field by field into a new MobileTransaction, keeping the order.
        /// The returned list is therefore a separate list from accounts.Transactions.
        /// </summary>
        public static MobileBankAccount GetMobileBankAccount(this AccountActivityResponse accounts)
        {
            var accountTransactions = new List<MobileTransaction>();

            foreach (Transaction item in accounts.Transactions)
            {
                MobileTransaction accountItem = new MobileTransaction()
                {
                    Id = item.Id,
                    Occurred = item.Occurred,
                    Effective = item.Effective,
                    LedgerType = item.LedgerType,
                    Amount = item.Amount,
                    Balance = item.Balance,
                    Status = item.Status,
                    Type = item.Type,
                    Description = item.Description,
                    Serial = item.Serial,
                    HasImage = item.HasImage,
                };

                accountTransactions.Add(accountItem);
            }

            var account = new MobileBankAccount()
            {
                Account = accounts.Account,
                Transactions = accountTransactions
            };
            return account;
        }

        /// <summary>
        /// When filter is false every ledger type is kept, but type still decides the
        /// running-balance flag. The two LINQ queries are deferred, so Any() and each later
        /// enumeration re-run them over accountActivity.Transactions.
        /// </summary>
        public static ObservableCollection<Grouping<string, Transaction>> GetGroupedTransactions(
            this TransactionSearchResponse accountActivity, bool filter, TransactionLedgerType type, bool search)
        {
            ObservableCollection<Grouping<string, Transaction>> groupedTransactions =
                new ObservableCollection<Grouping<string, Transaction>>();
            var pendingTransactions = from t in accountActivity.Transactions
                                      where (!filter || t.LedgerType == type) && t.Status == TransactionStatus.Pending
                select t;

            Grouping<string, Transaction> pendingSectionTransactions =
                new Grouping<string, Transaction>(AccountResources.Pending, pendingTransactions);

            if (pendingTransactions.Any())
            {
                groupedTransactions.Add(pendingSectionTransactions);
            }
           
            var confirmedTransactions = from t in accountActivity.Transactions
                where (!filter || t.LedgerType == type) && t.Status != TransactionStatus.Pending
                select t;
            
            // For example, with search false and type Current, posted items show a running
            // balance. With search true, or any other ledger type, they do not.
            bool showRunningBalance = !search && type == TransactionLedgerType.Current;
            foreach (var item in confirmedTransactions)
            {
                // This sets the flag on the Transaction objects owned by the response, so it
                // persists after the call. Pending transactions are never touched here.
                item.ShowRunningBalance = showRunningBalance;
            }

            Grouping<string, Transaction> confirmedSectionTransactions =
                new Grouping<string, Transaction>(AccountResources.Posted, confirmedTransactions);
            if (confirmedTransactions.Any())
            {
                groupedTransactions.Add(confirmedSectionTransactions);
            }

            return groupedTransactions;
        }

        /// <summary>
        /// Passes no ledger filter and uses Current, so the running balance of posted items depends
        /// only on search.
        /// </summary>
        public static ObservableCollection<Grouping<string, Transaction>> GetGroupedTransactions(this TransactionSearchResponse accountActivity, bool search)
        {
            return GetGroupedTransactions(accountActivity, false, TransactionLedgerType.Current, search);
        }

        /// <summary>
        /// Compares day, month and year only, so the time part of selectedDate is ignored.
        /// </summary>
        internal static bool IsHolidayWeekend(DateTime selectedDate)
            {
                if (selectedDate.DayOfWeek == DayOfWeek.Saturday || selectedDate.DayOfWeek == DayOfWeek.Sunday)
                    return true;
                else if (blackOutDays.Any(d => d.Day == selectedDate.Day && d.Month == selectedDate.Month && d.Year == selectedDate.Year))
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// Fixed dates that IsHolidayWeekend and CalculateDeliverByDate treat as non-working.
            /// Any date not in the list counts as an ordinary day unless it falls on a weekend.
            /// </summary>
            private static List<DateTime> blackOutDays = new List<DateTime>
            {
                new DateTime(2016, 05, 30),
                new DateTime(2016, 07, 04),
                new DateTime(2016, 09, 05),
                new DateTime(2016, 10, 10),
                new DateTime(2016, 11, 11),
                new DateTime(2016, 11, 24),
                new DateTime(2016, 12, 26),
                new DateTime(2017, 01, 02),
                new DateTime(2017, 01, 16),
                new DateTime(2017, 02, 20),
                new DateTime(2017, 05, 29)
            };
            /// <summary>
            /// Counting starts at sendOn itself (i = 0). Each weekend or listed day found raises
            /// the loop bound, which pushes the window further out. Example: sendOn Friday with
            /// leadDays 2 checks Fri (no), Sat (+1), Sun (+1) and Mon (no), then returns sendOn +
            /// 4, a Tuesday. When leadDays is 0 or negative the loop does not run and the result is
            /// sendOn + leadDays.
            /// </summary>
            public static DateTime CalculateDeliverByDate(DateTime sendOn, int leadDays)
            {
                int accumWeekendDaysOrBlackOutDays = 0;
                DateTime currentDate;
                for (int i = 0; i < leadDays + accumWeekendDaysOrBlackOutDays; i++)
                {
                    currentDate = sendOn.AddDays(i);

                    if (currentDate.DayOfWeek == DayOfWeek.Saturday || currentDate.DayOfWeek == DayOfWeek.Sunday)
                        accumWeekendDaysOrBlackOutDays++;

                    if (blackOutDays.Any(d => d.Day == currentDate.Day && d.Month == currentDate.Month && d.Year == currentDate.Year))
                        accumWeekendDaysOrBlackOutDays++;
                }


                return sendOn.AddDays(leadDays + accumWeekendDaysOrBlackOutDays);
            }

            /// <summary>
            /// Builds a 30-wide horizontal strip with the action-item background colour. It holds a
            /// single white FontAwesome glyph centred in both directions.
            /// </summary>
            public static StackLayout GreenActionStack()
            {
                var linkImage = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 30,
                    BackgroundColor = Color.FromHex(ColorResources.ActionItemsOnDark72AE56)
                };

                linkImage.Children.Add(new FontAwesome5Label
                {
                    Text = "\uF105",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 18,
                    TextColor = Color.FromHex(ColorResources.White)
                });

                return linkImage;
            }

            /// <summary>
            /// Works one way only. A bool value is negated, any other value, including null, is
            /// returned unchanged, and ConvertBack always throws.
            /// </summary>
            public class InvertBoolenConverter : IValueConverter
            {
                public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
                {
                    if (value is bool)
                    {
                        return !(bool)value;
                    }

                    return value;
                }

                public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// On iOS the stack is wrapped in a ShadowFrame. Every other platform gets a standard
            /// Frame with a light grey border, padding of 1, a shadow and corner radius 1.
            /// </summary>
            public static Frame AccountOverviewFrame(StackLayout stack)
            {
                Frame strongFrame;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    strongFrame = new ShadowFrame
                    {
                        Content = stack,
                    };
                    return strongFrame;
                }
                else
                {
                    strongFrame = new Frame()
                    {
                        BorderColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                        Padding = new Thickness(1),
                        HasShadow = true,
                        Margin = new Thickness(0.25),
                        CornerRadius = 1,
                        Content = stack
                    };

                    return strongFrame;
                }
            }
        }
}
