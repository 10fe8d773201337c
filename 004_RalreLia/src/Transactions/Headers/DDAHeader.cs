/*
 * Builds the Xamarin.Forms header shown above an account's transaction list, and runs the bill-pay
 * entry check behind one of its buttons. GetLayout picks a closed or open layout from the account
 * category, and both include a "view statements" link. The open layout adds the posted balance, a
 * collapsible interest section when the account has an interest feature, and a row of action
 * buttons. The bill-pay button starts a callback chain: GotoBillPay, then ValidateConsumer and
 * GetConsumer or GetBillPayees directly, then ListPayees, CheckForPayees and ProcessResults. The
 * page and account number are kept in static fields so that the last step can navigate after the
 * asynchronous callbacks return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Services;
using RalreLia.Interfaces;
using RalreLia.Controls;
using Rg.Plugins.Popup.Pages;
using Bank.Online.Accounts;
using Bank.Online.Accounts.Features;
using System.Globalization;
using RalreLia.Helpers;
using RalreLia.Transfers;
using RalreLia.Statements.Views;
using Bank.Online.Payments;
using RalreLia.BillPay;
using RalreLia.SendMoney.Views;

namespace RalreLia.Transactions.Headers
{
    public class DDAHeader
    {
        /// <summary>
        /// Created on the first bill-pay tap with that tap's page, then reused for every later tap,
        /// even one from a different page.
        /// </summary>
        private static BillPayClient billPayclient;
        /// <summary>
        /// Written by GotoBillPay and read by ProcessResults; being static, it is shared by every
        /// header, so a second tap before the chain finishes overwrites it.
        /// </summary>
        private static int bankAccount;
        /// <summary>
        /// Set together with bankAccount and used by ProcessResults as the page to push the payment
        /// modal from.
        /// </summary>
        private static AccountActivityPage page;
        /// <summary>
        /// A closed account gets only the closed-account prefix plus nickname and the statements
        /// link, with no balance, interest section or action buttons.
        /// </summary>
        public static StackLayout GetClosedLayout(BankAccount account, AccountActivityPage page)
        {
            StackLayout closedLayout = new StackLayout();
            closedLayout.BackgroundColor = Color.White;
            closedLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            closedLayout.Padding = new Thickness(15, 10);

            AppLabel accountDetails = new AppLabel
            {
                Style = StyleHelper.CardAccountMaskandAmount,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = TransactionsResources.ClosedAccountHeader + account.Nickname
            };

            AppLabel viewStatements = GetViewStatementsLabel(account, page);
            var accountDetailsLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        accountDetails,
                        viewStatements
                    }
            };

            closedLayout.Children.Add(accountDetailsLayout);

            return closedLayout;
        }

        public static StackLayout GetLayout(BankAccount account, TransactionCollection transactions, AccountActivityPage page)
        {

            // Closed is detected by comparing the category's resource text, and any other category
            // gets the open layout.
            if (account.Category.Resource == AccountResources.CategoryClosed)
            {
                return GetClosedLayout(account, page);
            }
            return GetOpenLayout(account, transactions, page);
        }

        private static AppLabel GetViewStatementsLabel(BankAccount account, AccountActivityPage page)
        {
            AppLabel viewStatements = new AppLabel
            {
                Style = StyleHelper.ActionableLinkGreenMedium,
                Text = AccountResources.ViewStatementsText,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
            };

            TapGestureRecognizer viewStatementsTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            // The handler captures this account and page, so each tap opens statements for the
            // account whose header was built.
            viewStatementsTap.Tapped += async (a, c) => {

                var viewStatementsPage = new ViewStatementsPage(account.Reference);
                await page.Navigation.PushAsyncSingle(viewStatementsPage, App.IsAnimationEnabled);
            };

            viewStatements.GestureRecognizers.Add(viewStatementsTap);
            return viewStatements;
        }

        public static StackLayout GetOpenLayout(BankAccount account, TransactionCollection transactions, AccountActivityPage page)
        {
            var accountDetailsLayout = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            AppLabel accountDetails = new AppLabel
            {
                Style = StyleHelper.CardAccountMaskandAmount,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = account.Nickname
            };

            AppLabel viewStatements = GetViewStatementsLabel(account, page);
            var hlayout = new StackLayout
            {
                Padding = new Thickness(15, 0),
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        accountDetails,
                        viewStatements
                    }
            };

            accountDetailsLayout.Children.Add(hlayout);
            var payments = transactions.Where(x => x.Status.Value == TransactionStatus.Posted).Count();
            var count = payments.ToString();
            var amount = CurrencyFormatter.ToCurrency(account.Balance.Pending ?? 0.0M, true, true);

            var balanceLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 0, 15, 5),
            };

            String balance = TransactionsResources.CurrentBalance;
            // A null posted balance shows fixed "$0.00" text instead of going through the
            // formatter.
            String build = account.Balance.Posted.HasValue ? CurrencyFormatter.ToCurrency(account.Balance.Posted) : "$0.00";
            // The value style turns red only for a negative posted balance; a null Posted makes
            // the comparison false, so the normal style is used.
            HeaderFactory.AddInformationRow(balance, build, balanceLayout,StyleHelper.CardDetailsContent,
                     account.Balance?.Posted < 0.0M ? StyleHelper.CardBalanceLabelRed : StyleHelper.CardDetailsContent, true);

            accountDetailsLayout.Children.Add(balanceLayout);

            var accountDetails1 = StyleHelper.TransparentButton(TransactionsResources.InterestDetails, "accountDetails", StyleHelper.ActionableLinkButton);
            accountDetails1.HorizontalOptions = LayoutOptions.EndAndExpand;
            accountDetails1.VerticalOptions = LayoutOptions.CenterAndExpand;

            var toggleImage = new FontAwesome5Label
            {
                Text = "\uf078", //chevron-down
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = StyleHelper.ButtonGreen,
                FontSize = 10,
            };

            // Takes the first feature that is an InterestBearingDeposits; with none, the link
            // button and chevron built above are never added and no interest section appears.
            var interest = account.Features.Where(f => f is InterestBearingDeposits).FirstOrDefault() as InterestBearingDeposits;
            if (interest != null)
            {
                var interestLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(15, 0),
                    Spacing = 0,
                };

                interestLayout.Children.Add(accountDetails1);
                interestLayout.Children.Add(toggleImage);

                var hiddenDetailsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var hiddenDetails = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(15, 0),
                };

                // The details start hidden, and hide holds the visibility the next click will
                // apply.
                hiddenDetailsLayout.IsVisible = false;
                // Trace: the first click sets IsVisible to true and flips hide to false, which
                // shows chevron-up; the second click sets IsVisible to false and hide back to
                // true, which restores chevron-down.
                bool hide = true;
                accountDetails1.Clicked += (object sender, EventArgs e) =>
                {
                    hiddenDetailsLayout.IsVisible = hide;
                    hide = !hide;
                    if (hide)
                    {
                        toggleImage.Text = "\uf078"; //chevron-down
                    }
                    else
                    {
                        toggleImage.Text = "\uf077"; //chevron-up
                        // On iOS alone, opening the details also broadcasts "Search Unfocused"
                        // with the button as sender, for any MessagingCenter subscriber to that
                        // message.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            MessagingCenter.Send<object>(accountDetails1, "Search Unfocused");
                        }
                    }
                    // Forces the outer layout to re-measure so the shown or hidden details change
                    // the header's height.
                    accountDetailsLayout.ForceLayout();
                };

                // The "P" format multiplies by 100 with two decimals under a fixed English
                // culture, so a rate of 0.0125 shows as 1.25 with a percent sign whatever the
                // device culture.
                HeaderFactory.AddInformationRow(TransactionsResources.InterestRate, String.Format(new CultureInfo("en"), "{0:P}", interest.Rate), hiddenDetails,
                    StyleHelper.CardDetailsContent, false);

                List<AdditionalInfoElement> additionalDetails = new List<AdditionalInfoElement>();

                additionalDetails.Add(new AdditionalInfoElement()
                {
                    Caption = TransactionsResources.InterestEarnedYTD,
                    Value = String.Format(new CultureInfo("en"), "{0:C}", interest.EarnedYearToDate)
                });

                additionalDetails.Add(new AdditionalInfoElement()
                {
                    Caption = String.Format(TransactionsResources.InterestEarnedYear, DateTime.Now.Year - 1),
                    Value = String.Format(new CultureInfo("en"), "{0:C}", interest.EarnedPriorYear)
                });

                AdditionalInfoLayout addInfoLayout = new AdditionalInfoLayout();
                // The info layout is given the screen width so it can arrange the caption and
                // value pairs for the device.
                addInfoLayout.Process(App.ScreenSize.Width, additionalDetails);
                hiddenDetails.Children.Add(addInfoLayout);

                hiddenDetailsLayout.Children.Add(hiddenDetails);

                accountDetailsLayout.Children.Add(interestLayout);
                accountDetailsLayout.Children.Add(hiddenDetailsLayout);

            }
            var screenWidth = App.ScreenSize.Width;
            // Four buttons show when P2P is active, so spacing drops to 30; with the send-money
            // button hidden, the three left are spaced 60 apart.
            var spacing = App.IsP2PActive ? 30 : 60;
            accountDetailsLayout.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Orientation = StackOrientation.Horizontal,
                Children = {
                     new StackLayout
                    {
                        // Inner row of action buttons, centred within the gray strip that spans
                        // the full width.
                        Orientation = StackOrientation.Horizontal,
                        Spacing = spacing,
                        Margin = new Xamarin.Forms.Thickness(0,10,0,0),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            new SVGImageView
                            {
                                // Deposit routes to the page's own title-button handler, passing
                                // null sender and arguments.
                                ImageFile = Constants.SVGDeposit,
                                LabelText = AppResources.DepositMenuAndTitle,
                                HorizontalOptions = LayoutOptions.Center,
                                AutomationId = AutomationLabelResources.FontAwesome_Deposits_Button,
                                ButtonCommand = new AsyncCommand(async () => await page.TitleButton_BlockingClicked(null, null))
                            },
                            new SVGImageView
                            {
                                ImageFile = Constants.SVGTransfers,
                                LabelText = AppResources.TransfersMenuAndTitle,
                                HorizontalOptions = LayoutOptions.Center,
                                AutomationId = AutomationLabelResources.FontAwesome_Transfer_Button,
                                ButtonCommand = new AsyncCommand(async () => await page.Navigation.PushModalAsyncSingle(new NavigationPage(new TransferModelPage(account.Reference)), true))
                            },
                            new SVGImageView
                            {
                                ImageFile = Constants.SVGBillPay,
                                LabelText = AppResources.BillPayMenuAndTitle,
                                HorizontalOptions = LayoutOptions.Center,
                                AutomationId = AutomationLabelResources.FontAwesome_BillPay_Button,
                                ButtonCommand = new AsyncCommand(async()=> await GotoBillPay(page, account.Reference))
                            },
                            new SVGImageView {
                                ImageFile = Constants.SVGP2P,
                                LabelText = AppResources.SendMoneyTitleButtonText,                                
                                HorizontalOptions = LayoutOptions.Center,
                                IsVisible = App.IsP2PActive,
                                AutomationId = AutomationLabelResources.FontAwesome_SendMoney_Button,
                                ButtonCommand = new AsyncCommand(async () => await page.Navigation.PushAsyncSingle(new SendMoneyOverviewPage(), App.IsAnimationEnabled)),
                            }
                        }
                    }
                }
            });

            return accountDetailsLayout;
        }

        /// <summary>
        /// Stores the page and account in static fields before any await, because GetConsumer and
        /// GetBillPaymentPayeeData are invoked as callbacks and have no other way to reach them.
        /// </summary>
        private static async Task GotoBillPay(AccountActivityPage _page, int _bankAccount)
        {
            if (billPayclient == null)
            {
                billPayclient = new BillPayClient(_page);
            }

            page = _page;
            bankAccount = _bankAccount;

            // The loading page shown here is hidden in GetConsumer's not-enrolled branch, in
            // GetBillPayees' cached branch, or in GetBillPaymentPayeeData, before the outcome is
            // handled.
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

            // With no cached payment profile, ValidateConsumer is asked to fetch it and report to
            // GetConsumer; otherwise the flow goes straight to payees.
            if (SessionCache.PaymentProfile == null)
            {
                await billPayclient.ValidateConsumer(GetConsumer, false);
            }
            else
            {
                await GetBillPayees();
            }
        }

        /// <summary>
        /// Declared async void so it can be passed as a callback; an enrolled profile moves on to
        /// payees, while a non-enrolled one hides the loader and shows code 1, the not-enrolled
        /// message, without awaiting it.
        /// </summary>
        internal static async void GetConsumer(Services.Api<PaymentProfileResponse> message, PaymentProfileResponse response)
        {
            if (response.Profile.IsEnrolled)
            {
                await GetBillPayees();
            }
            else
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                ProcessResults(1);
            }
        }

        static async Task GetBillPayees()
        {
            // Cached payees skip the network call and go straight to the checks; without a cache,
            // ListPayees reports to GetBillPaymentPayeeData.
            if (SessionCache.Payees == null)
            {
                await billPayclient.ListPayees(GetBillPaymentPayeeData, null, false);
            }
            else
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                CheckForPayees(SessionCache.Payees);
            }
        }

        /// <summary>
        /// Callback for ListPayees, which hides the loader and checks the returned payee
        /// collection.
        /// </summary>
        private static void GetBillPaymentPayeeData(Services.Api<PayeeSearchResponse> message, PayeeSearchResponse response)
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            CheckForPayees(response.Payees);
        }

        /// <summary>
        /// Reads SessionCache.PaymentProfile, so a profile must be cached by this point. Later
        /// checks overwrite earlier ones, making no payees (3) win over not enrolled (1), which
        /// wins over blocking (2); for example, a blocked profile with zero payees yields 3.
        /// </summary>
        internal static async void CheckForPayees(PayeeCollection payees)
        {
            // Zero means no problem was found, which leads ProcessResults to open the payment
            // page.
            int iHeader = 0;

            if (SessionCache.PaymentProfile.Profile.SystemProtection.Blocking)
            {
                iHeader = 2;
            }

            if (!SessionCache.PaymentProfile.Profile.IsEnrolled)
            {
                iHeader = 1;
            }

            if (payees.Count == 0)
            {
                iHeader = 3;
            }

            await ProcessResults(iHeader);
        }

        /// <summary>
        /// Maps codes 1 to 3 to a message and shows it in a dialog; any other code leaves the
        /// message empty and navigates to the payment modal instead.
        /// </summary>
        private static async Task ProcessResults(int iHeader)
        {
            string message = string.Empty;

            if (iHeader == 1)
            {
                message = PaymentResources.NotEnrolledMessage;
            }
            else if (iHeader == 2)
            {
                message = PaymentResources.NoMultiFactorAuthentication;
            }
            else if (iHeader == 3)
            {
                message = PaymentResources.ErrorNoPayees;
            }

            if (!string.IsNullOrWhiteSpace(message))
            {
                // The dialog has the bill-pay title, the chosen message, and an OK button with an
                // empty second button label.
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(new SytadorDialogPage(AppResources.BillPayMenuAndTitle, message, AppResources.OK, "", true));
            }
            else
            {
                // Uses the static page and bankAccount set by the latest GotoBillPay call, not
                // values passed into this method.
                await page.Navigation.PushModalAsyncSingle(new NavigationPage(new PaymentModalPage(bankAccount)), true);
            }
        }
    }
}
