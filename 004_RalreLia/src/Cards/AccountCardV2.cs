/*
 * Builds one account-summary card as a vertical stack: a titled header, an optional row of
 * shortcut buttons, then one framed block for each account whose summary visibility flag is set.
 * The caller passes a ref flag, and the first card built with it set to true shows the buttons and
 * clears it, so later cards skip them. The card's category picks the balance caption and decides
 * whether an extra detail row is built from the account's feature objects. Deposit and
 * certificate-of-deposit accounts get different padding, a different detail width, and no tap
 * handler. Tapping any other account starts a transaction search.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bank.Online.Accounts;
using Bank.Online.Accounts.Features;
using RalreLia.BillPay;
using RalreLia.CustomRenderers;
using RalreLia.Deposits;
using RalreLia.Helpers;
using RalreLia.SendMoney.Views;
using RalreLia.Services;
using RalreLia.Transfers;
using Xamarin.Forms;

namespace RalreLia.Cards
{
    /// <summary>
    /// A stack layout whose whole content is assembled once in the constructor; nothing is rebuilt
    /// after construction.
    /// </summary>
    public class AccountCardV2 : StackLayout
    {
        /// <summary>
        /// The ref on _ShowButtons matters: clearing it here also clears the caller's variable, so
        /// later cards built with that same variable show no button row.
        /// </summary>
        public AccountCardV2(ProductCategory cardType, BankAccountCollection accounts, double parentWidth, Page page,
            ref bool _ShowButtons)
        {
            Orientation = StackOrientation.Vertical;
            BackgroundColor = Color.FromHex(ColorResources.White);
            Padding = new Thickness(0);
            Spacing = 0;

            // balanceColumnLabel stays empty for categories not matched below, unless the closed
            // or charged-off branch inside the loop sets it for each account.
            var cardTitle = string.Empty;
            var balanceColumnLabel = string.Empty;
            
            cardTitle = cardType.Name;

            // Checking and business checking show available balance; loans, certificates and
            // retirement accounts show current balance; lines of credit show available credit.
            if (cardType.Resource == AccountResources.CategoryCheckingAndSavings ||
                cardType.Resource == AccountResources.CategoryBusinessChecking)
                balanceColumnLabel = AccountResources.AvailableBalance;
            else if (cardType.Resource == AccountResources.CategoryLoans ||
                     cardType.Resource == AccountResources.CategoryCOD ||
                     cardType.Resource == AccountResources.CategoryIRA)
                balanceColumnLabel = AccountResources.CurrentBalance;
            else if (cardType.Resource == AccountResources.CategoryLinesOfCredit)
                balanceColumnLabel = AccountResources.AvailableCredit;

            // The header is always the card's first child, so the buttons and account rows that
            // follow appear beneath it.
            var cardheader = new CardHeaderLayout(parentWidth, cardTitle);
            Children.Add(cardheader);

            if (_ShowButtons)
            {
                // With person-to-person payments active, four buttons share the row, so the gap is
                // 30; otherwise the send-money button is hidden and the three remaining buttons
                // are spread with a gap of 60.
                var horizontalStep = App.IsP2PActive ? 30 : 60;
                Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                    Children =
                    {
                        new StackLayout
                        {
                            // CenterAndExpand centres the button row within the light gray band
                            // instead of packing it to the left.
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            Spacing = horizontalStep,
                            Margin = new Thickness(0, 10),
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                new SVGImageView
                                {
                                    // Each button pushes a new page through this layout's own
                                    // Navigation property, so the layout must be attached to a
                                    // page for navigation to work.
                                    ImageFile = Constants.SVGDeposit,
                                    LabelText = AppResources.DepositMenuAndTitle,
                                    HorizontalOptions = LayoutOptions.Center,
                                    AutomationId = AutomationLabelResources.FontAwesome_Deposits_Button,
                                    ButtonCommand = new AsyncCommand(async () =>
                                    {
                                        await Navigation.PushAsyncSingle(new DepositsPage(), App.IsAnimationEnabled);
                                    })
                                },
                                new SVGImageView
                                {
                                    ImageFile = Constants.SVGTransfers,
                                    LabelText = AppResources.TransfersMenuAndTitle,
                                    HorizontalOptions = LayoutOptions.Center,
                                    AutomationId = AutomationLabelResources.FontAwesome_Transfer_Button,
                                    ButtonCommand = new AsyncCommand(async () =>
                                    {
                                        await Navigation.PushAsyncSingle(new ScheduleTransferPage(), App.IsAnimationEnabled);
                                    })
                                },
                                new SVGImageView
                                {
                                    ImageFile = Constants.SVGBillPay,
                                    LabelText = AppResources.BillPayMenuAndTitle,
                                    HorizontalOptions = LayoutOptions.Center,
                                    AutomationId = AutomationLabelResources.FontAwesome_BillPay_Button,
                                    ButtonCommand = new AsyncCommand(async () =>
                                    {
                                        await Navigation.PushAsyncSingle(new BillPayPage(), App.IsAnimationEnabled);
                                    })
                                },
                                new SVGImageView
                                {
                                    ImageFile = Constants.SVGP2P,
                                    LabelText = AppResources.SendMoneyTitleButtonText,
                                    HorizontalOptions = LayoutOptions.Center,
                                    AutomationId = AutomationLabelResources.FontAwesome_SendMoney_Button,
                                    IsVisible = App.IsP2PActive,
                                    ButtonCommand =
                                        new AsyncCommand(async () =>
                                        {
                                            await Navigation.PushAsyncSingle(new SendMoneyOverviewPage(),
                                                App.IsAnimationEnabled);
                                        })
                                }
                            }
                        }
                    }
                });
                // Cleared only after the row is added; this is what limits the row to the first
                // card built with the flag set.
                _ShowButtons = false;
            }


            // A fixed 15-unit gap between the header or button band and the first account block.
            Children.Add(ScheduleTransferHelpers.SpacerStack(15));

            foreach (var account in accounts)
            {
                // True for every family except deposits and certificates of deposit. It controls
                // padding, the detail width, and whether the green action strip and tap handler
                // are attached.
                var horJustficationVisibility = true;

                if (account.Product.Family == ProductFamily.Deposits ||
                    account.Product.Family == ProductFamily.CertificateOfDeposit)
                
                    horJustficationVisibility = false;
                
                // Accounts with summary visibility off add nothing to the card, not even a spacer.
                if (account.Visibility.AccountSummary)
                {
                    // Closed and charged-off cards mix product families, so the caption is chosen
                    // for each account here. For example, an installment loan gets current balance
                    // and a revolving-credit account gets available credit. The variable lives
                    // outside the loop, but this branch assigns it on every pass, so the previous
                    // account's value never carries over.
                    if (cardType.Resource == AccountResources.CategoryClosed ||
                        cardType.Resource == AccountResources.CategoryChargedOff)
                    {
                        if (account.Product.Family == ProductFamily.CertificateOfDeposit ||
                            account.Product.Family == ProductFamily.Deposits ||
                            account.Product.Family == ProductFamily.InstallmentLoan)
                            balanceColumnLabel = AccountResources.CurrentBalance;
                        else if (account.Product.Family == ProductFamily.RevolvingCredit)
                            balanceColumnLabel = AccountResources.AvailableCredit;
                        else
                            balanceColumnLabel = AccountResources.AvailableBalance;
                    }

                    // The recognizer is created for each account but attached at the third row
                    // only for accounts that are not deposits or certificates; otherwise it is
                    // discarded.
                    var accountActions = new TapGestureRecognizer
                    {
                        NumberOfTapsRequired = 1
                    };

                    accountActions.Tapped += async (sender, e) =>
                    {
                        // Taps are ignored unless exactly one page is on the navigation stack.
                        // This keeps a second search from starting while another page is already
                        // shown.
                        if (Navigation.NavigationStack.Count != 1) return;
                            
                        // The client is given the page that was passed in. The search is capped at
                        // 50 transactions and keyed by the account's reference; the awaited call's
                        // result is not used here.
                        var client = new AccountClient(page);
                        var searchCriteria = new TransactionSearchCriteria
                        {
                            Max = 50
                        };

                        await client.SearchTransactions(account.Reference, null,
                            searchCriteria, true);
                                
                    };


                    #region First Row

                    StringHelper.Truncate($"{account.Nickname}", 24).ToUpper();
                    // The left column shows the mask and nickname, sized against the parent width.
                    var accountLayout =
                        new AccountColumnLayoutV2(account.Mask, account.Nickname, parentWidth);

                    // Installment loans show the posted balance, or zero when the balance or its
                    // posted amount is null. Every other family shows GetCurrent().
                    var balance = account.Product.Family == ProductFamily.InstallmentLoan
                        ? CurrencyFormatter.ToCurrency(account.Balance?.Posted ?? 0.0M)
                        : CurrencyFormatter.ToCurrency(account.Balance.GetCurrent());
                    // StyleId carries the account mask so the balance column can be identified per
                    // account.
                    var balanceLayout = new BalanceColumnLayoutV2(balance, balanceColumnLabel,
                        parentWidth, account) {StyleId = account.Mask};

                    // The first row puts the account column and the balance column side by side,
                    // with 10 units of right padding.
                    var top = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(0, 0, 10, 0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.White,
                        AutomationId = AutomationLabelResources.AccountOverViewPageCard,
                        Spacing = 0,
                        Children = {accountLayout, balanceLayout}
                    };

                    #endregion


                    // A 10-unit spacer placed before the first row inside the horizontal
                    // second-row container.
                    var spacer = ScheduleTransferHelpers.SpacerStack(10);

                    #region Second Row

                    // This container grows with the spacer, the first row, and then either a
                    // detail layout or a trailing spacer, depending on the card category.
                    var full = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = {spacer, top}
                    };

                    // Deposit and certificate accounts get 15 units of right padding; all others
                    // get none.
                    if (horJustficationVisibility)
                        full.Padding = new Thickness(0);
                    else
                        full.Padding = new Thickness(0, 0, 15, 0);

                    // height ends up as the spacing of the holder stack. It is zero unless the
                    // Android line-of-credit case below adds 12.
                    var height = 0;
                    // Detail width is the parent width minus 50 for tappable accounts or minus 30
                    // for deposits and certificates. For example, a parent width of 400 gives 350
                    // or 370.
                    var width = parentWidth - (horJustficationVisibility ? 50 : 30);

                    // Only these four categories get a detail row; every other category gets just
                    // a 10-unit spacer.
                    if (cardType.Resource == AccountResources.CategoryLinesOfCredit ||
                        cardType.Resource == AccountResources.CategoryLoans ||
                        cardType.Resource == AccountResources.CategoryCOD ||
                        cardType.Resource == AccountResources.CategoryIRA)
                    {
                        // This spacer is added before any detail layout, so it sits between the
                        // first row and the details.
                        full.Children.Add(ScheduleTransferHelpers.SpacerStack(10));
                        // This default instance is the one added for credit accounts. The
                        // certificate, retirement and loan branches each replace it with a fresh
                        // instance.
                        var infoLayout = new AdditionalInfoLayout
                        {
                            HorizontalPadding = 15
                        };

                        if (account.Product.Family == ProductFamily.RevolvingCredit ||
                            account.Product.Family == ProductFamily.LineOfCredit)
                        {
                            // The feature is matched on its exact runtime type, so subclasses of
                            // LineOfCredit are not found. When none matches, the cast of null
                            // yields null and the block is skipped.
                            var additional =
                                (LineOfCredit) account.Features.FirstOrDefault(l => l.GetType() == typeof(LineOfCredit));

                            if (additional != null)
                            {
                                // With a next payment present, the detail layout is added to the
                                // row. It is filled with values only when the card is the
                                // lines-of-credit category.
                                if (additional.NextPayment != null)
                                {
                                    if (cardType.Resource == AccountResources.CategoryLinesOfCredit)
                                    {
                                        // On Android the detail width shrinks by 12, for example
                                        // from 350 to 338. Because width is declared inside the
                                        // loop, the reduction does not accumulate across accounts.
                                        if (Device.RuntimePlatform.Equals("Android"))
                                        {
                                            width -= 12;
                                        }
                                    
                                        // Three caption and value pairs: the posted balance, or
                                        // the literal $0.00 when none is posted; the minimum due;
                                        // and the due date.
                                        var attributes = new List<AdditionalInfoElement> {
                                            new AdditionalInfoElement {
                                                // The due date falls back to the current moment when
                                                // the payment date is null. The format gives an
                                                // abbreviated month, an unpadded day and a
                                                // four-digit year in the current culture.
                                                Caption = TransactionsResources.CurrentBalance,
                                                Value = account.Balance.Posted.HasValue
                                                    ? CurrencyFormatter.ToCurrency(account.Balance.Posted)
                                                    : "$0.00"
                                            },
                                            new AdditionalInfoElement {
                                                Caption = TransactionsResources.MinimumDue,
                                                Value = CurrencyFormatter.ToCurrency(additional.NextPayment.Amount)
                                            },
                                            new AdditionalInfoElement {
                                                Caption = TransactionsResources.DueDate,
                                                Value = (additional.NextPayment.Date ?? DateTime.Now)
                                                    .ToString("MMM d, yyyy")
                                            }
                                        };
                                        
                                        // Process lays out the elements within the computed width;
                                        // it runs only on this lines-of-credit path.
                                        infoLayout.Process(width, attributes);
                                    }
                                    
                                    // Added whenever a next payment exists, including for credit
                                    // accounts on loan, certificate or retirement cards, where
                                    // Process has not run.
                                    full.Children.Add(infoLayout);
                                }
                                else
                                    if (cardType.Resource == AccountResources.CategoryLinesOfCredit &&
                                        Device.RuntimePlatform.Equals("Android"))
                                {
                                    // With no next payment, Android lines-of-credit cards get 12
                                    // units of holder spacing.
                                    height += 12;
                                }
                            }
                        }

                        else if (account.Product.Family == ProductFamily.CertificateOfDeposit)
                        {
                            // Certificate accounts show the maturity date and the interest rate
                            // when an exact CertificateOfDeposit feature exists. A null maturity
                            // date is shown as the current date.
                            var additional = (CertificateOfDeposit) account.Features.FirstOrDefault(l =>
                                l.GetType() == typeof(CertificateOfDeposit));

                            if (additional != null)
                            {
                                var attributes = new List<AdditionalInfoElement>
                                {
                                    new AdditionalInfoElement
                                    {
                                        // The {0:P} format with English culture multiplies by 100
                                        // and shows two decimals with a percent sign, so 0.025
                                        // appears as 2.50 percent.
                                        Caption = TransactionsResources.MaturityDate,
                                        Value = (additional.MaturityDate ?? DateTime.Now).ToString("MMM d, yyyy")
                                    },
                                    new AdditionalInfoElement
                                    {
                                        Caption = TransactionsResources.InterestRate,
                                        Value = string.Format(new CultureInfo("en"), "{0:P}", additional.InterestRate)
                                    }
                                };

                                // Replacing the default instance keeps each branch's detail layout
                                // independent of the credit branch.
                                infoLayout = new AdditionalInfoLayout
                                {
                                    HorizontalPadding = 15
                                };
                                // Processed at the full computed width, which for certificate
                                // accounts is the parent width minus 30.
                                infoLayout.Process(width, attributes);

                                full.Children.Add(infoLayout);
                            }
                        }

                        else if (account.Product.Family == ProductFamily.Deposits)
                        {
                            // Deposit accounts on these cards show only an interest rate, taken
                            // from an exact IndividualRetirement feature if present.
                            var additional = (IndividualRetirement) account.Features.FirstOrDefault(f =>
                                f.GetType() == typeof(IndividualRetirement));

                            if (additional != null)
                            {
                                // A single-element list, so the detail layout holds one caption
                                // and value pair.
                                var details = new List<AdditionalInfoElement>
                                {
                                    new AdditionalInfoElement
                                    {
                                        Caption = TransactionsResources.InterestRate,
                                        Value = string.Format(new CultureInfo("en"), "{0:P}", additional.InterestRate)
                                    }
                                };

                                // A fresh layout with the same 15-unit horizontal padding as the
                                // other branches.
                                infoLayout = new AdditionalInfoLayout
                                {
                                    HorizontalPadding = 15
                                };
                                // Uses the parent width minus 30, since deposit accounts skip the
                                // tap padding.
                                infoLayout.Process(width, details);

                                // Only added when the retirement feature exists; otherwise the row
                                // ends after the first row.
                                full.Children.Add(infoLayout);
                            }
                        }
                        else if (account.Product.Family == ProductFamily.InstallmentLoan)
                        {
                            // Installment loans need both the LoanInformation feature and its next
                            // payment. The null-conditional access covers a missing feature.
                            var additional = (LoanInformation) account.Features.FirstOrDefault(l =>
                                l.GetType() == typeof(LoanInformation));

                            // Unlike the credit branch, the due date here falls back to today's
                            // date with no time part. Either way, only the date is printed.
                            if (additional?.NextPayment != null)
                            {
                                var attributes = new List<AdditionalInfoElement>
                                {
                                    new AdditionalInfoElement
                                    {
                                        // Two rows, next payment amount and due date, formatted
                                        // like the credit case.
                                        Caption = TransactionsResources.NextPayment,
                                        Value = CurrencyFormatter.ToCurrency(additional.NextPayment
                                            .Amount)
                                    },
                                    new AdditionalInfoElement
                                    {
                                        Caption = TransactionsResources.DueDate,
                                        Value = (additional.NextPayment
                                                     .Date ?? DateTime.Today)
                                            .ToString("MMM d, yyyy")
                                    }
                                };

                                // A fresh layout keeps loan details separate from the unused
                                // default instance.
                                infoLayout = new AdditionalInfoLayout
                                {
                                    HorizontalPadding = 15
                                };
                                // Loan details get 10 fewer units than the computed width. For a
                                // tappable loan with a parent width of 400, that is 340.
                                infoLayout.Process(width - 10, attributes);

                                // Added only when the next payment exists.
                                full.Children.Add(infoLayout);
                            }
                        }
                    }
                    else
                    {
                        // For categories without details, this trailing spacer balances the
                        // leading spacer in the row.
                        var spacerLayout = ScheduleTransferHelpers.SpacerStack(10);
                        full.Children.Add(spacerLayout);
                    }

                    // Repeats the padding rule from earlier; tappable accounts end up with zero
                    // padding whatever the branches did.
                    if (horJustficationVisibility)
                        full.Padding = new Thickness(0);

                    #endregion


                    // The holder stacks the second-row container above the optional green action
                    // strip, separated by the height value.
                    var holder = new StackLayout
                    {
                        Spacing = height,
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0),
                        Children = {full}
                    };

                    #region Third Row

                    // Only accounts that are neither deposits nor certificates get the action
                    // strip and become tappable. The recognizer is on the holder, so taps anywhere
                    // in it trigger the search.
                    if (horJustficationVisibility)
                    {
                        var info = AccountsHelper.GreenActionStack();
                        holder.Children.Add(info);
                        holder.GestureRecognizers.Add(accountActions);
                    }

                    #endregion

                    // The frame wraps the holder, and the outer stack adds 15 units on the left,
                    // right and bottom between account blocks.
                    var final = new StackLayout
                    {
                        Padding = new Thickness(15, 0, 15, 15),
                        Spacing = 0,
                        Children = {AccountsHelper.AccountOverviewFrame(holder)}
                    };


                    // Each visible account contributes exactly one framed block, in the order the
                    // collection enumerates.
                    Children.Add(final);
                }
            }

            // A closing 20-unit spacer is added even when no account was visible.
            Children.Add(ScheduleTransferHelpers.SpacerStack(20));
        }
    }
}
