/*
 * Builds a two-column card for one product category: a header row, then for each account flagged
 * for the summary a name cell and a balance cell, sometimes followed by a full-width detail row
 * and a spacer, and finally an empty row and a one-unit silver divider. Each child is placed in
 * the row at RowDefinitions.Count - 1 right after that row is added, so rows and children must be
 * added in that order. The balance caption comes from the category, and for closed or charged-off
 * categories it is chosen per account. Tapping an account whose family is not Term or Deposit
 * starts a transaction search when the navigation stack holds a single page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bank.Online.Accounts;
using Bank.Online.Accounts.Features;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Cards
{
    public class AccountCard : Grid
    {
        /// <summary>
        /// The page argument is used only to build the AccountClient when a row is tapped, and
        /// parentWidth sets both the column widths and the widths passed to the child layouts.
        /// </summary>
        public AccountCard(ProductCategory cardType, BankAccountCollection accounts, double parentWidth, Page page)

        {
            BackgroundColor = Color.White;
            RowSpacing = 0;
            ColumnSpacing = 0;
            MinimumWidthRequest = parentWidth;
            RowDefinitions = new RowDefinitionCollection();
            ColumnDefinitions = new ColumnDefinitionCollection();
            // The single-argument GridLength is absolute, so each column is a fixed half of
            // parentWidth; for example, 360 gives two 180-unit columns.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(parentWidth * 0.5) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(parentWidth * 0.5) });
            var Name = string.Empty;
            var ValueName = string.Empty;
            Name = cardType.Name;
            // Categories not matched here leave ValueName empty unless the closed or charged-off
            // branch below sets it for each account.
            if (cardType.Resource == AccountResources.CategoryCheckingAndSavings ||
                cardType.Resource == AccountResources.CategoryBusinessChecking)
            {
                ValueName = AccountResources.AvailableBalance;
            }
            else if (cardType.Resource == AccountResources.CategoryLoans ||
                     cardType.Resource == AccountResources.CategoryCOD || cardType.Resource == AccountResources.CategoryIRA)
            {
                ValueName = AccountResources.CurrentBalance;
            }
            else if (cardType.Resource == AccountResources.CategoryLinesOfCredit)
            {
                ValueName = AccountResources.AvailableCredit;
            }

            Padding = 0;
            // Row 0 is the 48-unit header row.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(48, GridUnitType.Absolute) });
            var CardHeader = new CardHeaderLayout(parentWidth, Name);

            // Both definitions are created here, but only RowSpace is added now; the 30-unit row
            // is added after the loop, below the last account.
            var RowSpace = new RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) };
            var row = new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) };

            // This overload takes left, right, top and bottom bounds, so the header spans columns
            // 0 to 2 in row 0.
            Children.Add(CardHeader, 0, ColumnDefinitions.Count, 0, 1);
            // Row 1 is a 10-unit gap, so the first account row gets index 2.
            RowDefinitions.Add(RowSpace);
            // Accounts whose Visibility.AccountSummary is false add no rows at all.
            foreach (var account in accounts.ToList())
            {
                // Term and Deposit accounts get no tap gesture, so their cells do nothing when
                // tapped.
                var staticColor = true;
                if (account.Product.Family == ProductFamily.Term || account.Product.Family == ProductFamily.Deposit)
                {
                    staticColor = false;
                }

                if (account.Visibility.AccountSummary)
                {
                    // In these two categories the caption follows each account's product family:
                    // Deposit, Term and Loan show current balance, CreditCard shows available
                    // credit, and any other family shows available balance.
                    if (cardType.Resource == AccountResources.CategoryClosed ||
                        cardType.Resource == AccountResources.CategoryChargedOff)
                    {

                        if (account.Product.Family == ProductFamily.Deposit ||
                            account.Product.Family == ProductFamily.Term ||
                            account.Product.Family == ProductFamily.Loan)
                        {
                            ValueName = AccountResources.CurrentBalance;
                        }
                        else if (account.Product.Family == ProductFamily.CreditCard)
                        {
                            ValueName = AccountResources.AvailableCredit;
                        }
                        else
                        {
                            ValueName = AccountResources.AvailableBalance;
                        }
                    }
                    // One recognizer is shared by the account cell and the balance cell, so a tap
                    // on either runs the same handler.
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.NumberOfTapsRequired = 1;


                    // The handler captures this iteration's account, so each row searches its own
                    // account's reference.
                    tapGestureRecognizer.Tapped += async (sender, e) =>
                    {
                        // The search runs only while the navigation stack holds exactly one page;
                        // once another page is pushed, further taps are ignored.
                        if (Navigation.NavigationStack.Count == 1)
                        {
                            var client = new AccountClient(page);

                            // The criteria cap the search at 50 transactions.
                            var transactionSearchCriteria =
                                new TransactionSearchCriteria {Max = 50};
                            await client.SearchTransactions(account.Reference,
                                null, transactionSearchCriteria, true);
                        }
                    };

                    // Each account gets a star-height row, and both cells are placed in it.
                    var line = new RowDefinition { Height = new GridLength(1, GridUnitType.Star) };
                    RowDefinitions.Add(line);
                    var AccountColumn = new AccountColumnLayout(
                        account.Mask, account.Nickname, parentWidth, 60);
                    if (staticColor)
                    {
                        AccountColumn.GestureRecognizers.Add(tapGestureRecognizer);
                    }

                    // RowDefinitions.Count - 1 is the index of the row just added, which is 2 for
                    // the first visible account.
                    Children.Add(AccountColumn, 0, RowDefinitions.Count - 1);
                    string balance;
                    // Loans show the posted balance, while other families format
                    // Balance.GetCurrent().
                    if (account.Product.Family == ProductFamily.Loan)
                    {
                        // The pattern matches only when Balance is present and Posted holds a
                        // decimal; otherwise the expression yields null and the ?? falls back to a
                        // formatted zero.
                        balance = (account.Balance?.Posted is decimal posted ? CurrencyFormatter.ToCurrency(posted) : null)
                                  ?? CurrencyFormatter.ToCurrency(0.0m);
                    }
                    else
                    {
                        balance = CurrencyFormatter.ToCurrency(account.Balance.GetCurrent());
                    }

                    var BalanceColumn = new BalanceColumnLayout(balance, ValueName,
                        parentWidth, 60, account);

                    if (staticColor)
                    {
                        BalanceColumn.GestureRecognizers.Add(tapGestureRecognizer);
                    }

                    // StyleId carries the account mask on the balance cell.
                    BalanceColumn.StyleId = account.Mask;
                    Children.Add(BalanceColumn, 1, RowDefinitions.Count - 1);
                    // Detail rows are considered only in these four categories; in every other
                    // category the account rows are followed directly by the next account.
                    if (cardType.Resource == AccountResources.CategoryLinesOfCredit ||
                        cardType.Resource == AccountResources.CategoryLoans ||
                        cardType.Resource == AccountResources.CategoryCOD || cardType.Resource == AccountResources.CategoryIRA)
                    {
                        // The revolving and credit-card branch uses this instance, and each of the
                        // other branches replaces it with a new one before use.
                        var additionalInfoLayout = new AdditionalInfoLayout();
                        if (account.Product.Family == ProductFamily.Revolving ||
                            account.Product.Family == ProductFamily.CreditCard)
                        {
                            // Features are matched by exact runtime type, so a subclass of
                            // LineOfCredit would not be found.
                            var moreInfo =
                                account.Features.FirstOrDefault(l => l.GetType() ==
                                                                     typeof(Bank.Online.Accounts.Features
                                                                         .LineOfCredit));
                            // The detail and spacer rows are added whenever a next payment exists,
                            // but the list is filled and Process is called only for the Lines of
                            // Credit category; in Loans, COD or IRA the layout is added without
                            // Process.
                            if ((moreInfo as LineOfCredit)?.NextPayment != null)
                            {
                                if (cardType.Resource == AccountResources.CategoryLinesOfCredit)
                                {
                                    var list = new List<AdditionalInfoElement>
                                    {
                                        new AdditionalInfoElement
                                        {
                                            // This detail reads Balance.Current directly, unlike
                                            // the row balance above, which calls GetCurrent().
                                            Caption = TransactionsResources.CurrentBalance,
                                            Value = CurrencyFormatter.ToCurrency(account.Balance.Current)
                                        },
                                        new AdditionalInfoElement
                                        {
                                            Caption = TransactionsResources.MinimumDue,
                                            Value = CurrencyFormatter.ToCurrency(
                                                ((LineOfCredit)moreInfo).NextPayment.Amount)
                                        },
                                        new AdditionalInfoElement
                                        {
                                            Caption = TransactionsResources.DueDate,
                                            Value = ((LineOfCredit)moreInfo).NextPayment.Date.GetValueOrDefault(DateTime.Now).ToString("MMM d, yyyy")
                                        }
                                    };
                                    // Process receives the width along with the three caption and
                                    // value pairs: current balance, minimum due and due date.
                                    additionalInfoLayout.Process(parentWidth, list);
                                }

                                // A star-height detail row spanning both columns is followed by a
                                // 10-unit row that holds an empty BoxView as a spacer.
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(1, GridUnitType.Star)});
                                Children.Add(additionalInfoLayout, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(additionalInfoLayout, 2);
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(10, GridUnitType.Absolute)});
                                var boxView = new BoxView();
                                Children.Add(boxView, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(boxView, 2);
                            }
                        }
                        else if (account.Product.Family == ProductFamily.Deposit)
                        {
                            // Deposit accounts get a detail row only when a CertificateOfDeposit
                            // feature is present.
                            var moreInfo =
                                account.Features.FirstOrDefault(l => l.GetType() ==
                                                                     typeof(Bank.Online.Accounts.Features
                                                                         .CertificateOfDeposit));

                            if (moreInfo != null)
                            {
                                var list = new List<AdditionalInfoElement>
                                {
                                    new AdditionalInfoElement
                                    {
                                        // A missing maturity date falls back to the current time
                                        // and is shown with an abbreviated month name, the day and
                                        // a four-digit year.
                                        Caption = TransactionsResources.MaturityDate,
                                        Value = ((CertificateOfDeposit) moreInfo).MaturityDate.GetValueOrDefault(DateTime.Now).ToString("MMM d, yyyy")
                                    },
                                    new AdditionalInfoElement
                                    {
                                        Caption = TransactionsResources.InterestRate,
                                        Value = string.Format(new CultureInfo("en"), "{0:P}",
                                            ((CertificateOfDeposit) moreInfo).InterestRate)
                                    }
                                };
                                // The instance created before the branch is replaced here, so only
                                // this new layout is added to the grid.
                                additionalInfoLayout = new AdditionalInfoLayout();
                                additionalInfoLayout.Process(parentWidth, list);
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(1, GridUnitType.Star)});
                                Children.Add(additionalInfoLayout, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(additionalInfoLayout, 2);
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(10, GridUnitType.Absolute)});
                                var boxView = new BoxView();
                                Children.Add(boxView, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(boxView, 2);
                            }
                        }
                        else if (account.Product.Family == ProductFamily.Term)
                        {
                            // Term accounts look up an IndividualRetirement feature and show only
                            // its interest rate.
                            var moreInfo =
                                account.Features.FirstOrDefault(f => f.GetType() ==
                                                                     typeof(Bank.Online.Accounts.Features
                                                                         .IndividualRetirement));

                            if (moreInfo != null)
                            {
                                var list = new List<AdditionalInfoElement>
                                {
                                    new AdditionalInfoElement
                                    {
                                        Caption = TransactionsResources.InterestRate,
                                        Value = string.Format(new CultureInfo("en"), "{0:P}",
                                            ((IndividualRetirement) moreInfo).InterestRate)
                                    }
                                };
                                // The detail row and spacer follow the same pattern as the Deposit
                                // branch: a star-height row spanning both columns, then a 10-unit
                                // row holding an empty BoxView.
                                additionalInfoLayout = new AdditionalInfoLayout();
                                additionalInfoLayout.Process(parentWidth, list);
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(1, GridUnitType.Star)});
                                Children.Add(additionalInfoLayout, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(additionalInfoLayout, 2);
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(10, GridUnitType.Absolute)});
                                var boxView = new BoxView();
                                Children.Add(boxView, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(boxView, 2);
                            }
                        }
                        else if (account.Product.Family == ProductFamily.Loan)
                        {
                            // Loan accounts need a LoanInformation feature with a next payment
                            // before any detail row is added.
                            var moreInfo =
                                account.Features.FirstOrDefault(l => l.GetType() ==
                                                                     typeof(Bank.Online.Accounts.Features
                                                                         .LoanInformation));

                            // The as cast with ?. means a missing feature and a missing
                            // NextPayment both skip the detail rows.
                            if ((moreInfo as LoanInformation)?.NextPayment != null)
                            {
                                var list = new List<AdditionalInfoElement>
                                {
                                    new AdditionalInfoElement
                                    {
                                        Caption = TransactionsResources.NextPayment,
                                        Value = CurrencyFormatter.ToCurrency(
                                            ((LoanInformation) moreInfo).NextPayment.Amount)
                                    },
                                    new AdditionalInfoElement
                                    {
                                        Caption = TransactionsResources.DueDate,
                                        Value = ((LoanInformation) moreInfo).NextPayment.Date.GetValueOrDefault(DateTime.Today).ToString("MMM d, yyyy")
                                    }
                                };
                                additionalInfoLayout = new AdditionalInfoLayout();
                                additionalInfoLayout.Process(parentWidth, list);
                                // Unlike the other branches, the loan detail row has a fixed
                                // height of 60 units instead of a star height.
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(60, GridUnitType.Absolute)});
                                Children.Add(additionalInfoLayout, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(additionalInfoLayout, 2);
                                RowDefinitions.Add(new RowDefinition
                                    {Height = new GridLength(10, GridUnitType.Absolute)});
                                var boxView = new BoxView();
                                Children.Add(boxView, 0, RowDefinitions.Count - 1);
                                SetColumnSpan(boxView, 2);
                            }
                        }
                    }
                }
            }

            // The 30-unit row created earlier is added only now, as an empty gap below the last
            // account.
            RowDefinitions.Add(row);
            // The same height of 1 sets both the divider's minimum height and the absolute height
            // of its row.
            var height = 1;
            var BackLine = new StackLayout()
            {
                Padding = 0,
                BackgroundColor = Color.Silver,
                MinimumHeightRequest = height
            };
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Absolute) });
            // The divider goes in the last row and spans both columns, closing the card.
            Children.Add(BackLine, 0, RowDefinitions.Count - 1);
            SetColumnSpan(BackLine, 2);
        }
    }
}
