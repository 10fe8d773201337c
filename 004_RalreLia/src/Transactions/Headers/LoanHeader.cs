/*
 * Builds the details block for consolidated-loan accounts, choosing a closed or open layout from
 * the account category. Both layouts read the first LoanInformation feature on the account and
 * show interest paid year to date, interest rate and payments made through AdditionalInfoLayout.
 * The open layout also lists last and next payment figures, keeps the interest block behind an
 * account-details toggle, and ends with a Make a Payment button that opens a transfer page
 * modally. Without a LoanInformation feature, only the name line (and, when open, the payment
 * button) is shown.
 */
using Bank.Online.Accounts;
using Bank.Online.Accounts.Features;
using System;
using System.Collections.Generic;
using System.Linq;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Transfers;
using Xamarin.Forms;

namespace RalreLia.Transactions.Headers
{
    public class LoanHeader
    {
        /// <summary>
        /// An account is closed only when Category.Resource equals CategoryClosed. Any other
        /// category gets the open layout.
        /// </summary>
        public static StackLayout GetLayout(BankAccount account)
        {
            if (account.Category.Resource == AccountResources.CategoryClosed)
                return GetClosedLayout(account);
            return GetOpenLayout(account);
        }

        public static StackLayout GetClosedLayout(BankAccount account)
        {
            StackLayout layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10),
            };

            // account closed text
            var accountText = new AppLabel { Style = StyleHelper.CardAccountMaskandAmount };
            // The closed caption and the nickname are concatenated directly; no separator is
            // inserted here.
            accountText.Text = TransactionsResources.ClosedAccountHeader + account.Nickname;
            layout.Children.Add(accountText);

            // Takes the first feature that is a LoanInformation. When there is none, only the
            // closed caption line is returned.
            var loanInfo = account.Features.Where(f => f is Bank.Online.Accounts.Features.LoanInformation).FirstOrDefault() as Bank.Online.Accounts.Features.LoanInformation;
            if (loanInfo != null)
            {
                var loanDetails = new AppLabel
                {
                    FontSize = 12,
                    TextColor = Color.FromHex(ColorResources.DarkGrayText)
                };
                layout.Children.Add(loanDetails);
                loanDetails.Text = loanInfo.CollateralDescription;

                List<AdditionalInfoElement> additionalInfo = new List<AdditionalInfoElement>();

                // interest paid YTD (year to date)        
                additionalInfo.Add(new AdditionalInfoElement
                {
                    Caption = TransactionsResources.InterestPaidYTD,
                    Value = string.Format(new System.Globalization.CultureInfo("en"), "{0:C}", loanInfo.InterestPaidYtd),
                });

                // interest rate
                var rate = loanInfo.InterestRate < 1 ? loanInfo.InterestRate : loanInfo.InterestRate / 100;
                // Rates below 1 are taken as fractions; 1 or more are taken as percents and
                // divided by 100, because "P" multiplies by 100. Example: 5.25 becomes 0.0525 and
                // 0.0525 stays as is, so both print 5.25 with a percent sign. Currency and percent
                // use the "en" culture whatever the device culture is.
                additionalInfo.Add(new AdditionalInfoElement
                {
                    Caption = TransactionsResources.InterestRate,
                    Value = string.Format(new System.Globalization.CultureInfo("en"), "{0:P}", rate),
                });

                // payments made
                additionalInfo.Add(new AdditionalInfoElement
                {
                    Caption = TransactionsResources.PaymentsMade,
                    Value = string.Format(TransactionsResources.PaymentsMadeFormat, loanInfo.PaymentsMade, loanInfo.TotalPayments),
                });

                // The element list is complete before Process receives it with the screen width,
                // and the result is added under the collateral text.
                AdditionalInfoLayout infoLayout = new AdditionalInfoLayout();
                infoLayout.Process(App.ScreenSize.Width, additionalInfo);
                layout.Children.Add(infoLayout);
            }
            return layout;
        }

        /// <summary>
        /// Open layout on white: the nickname, then the loan rows and details toggle, then the
        /// payment button at one third of the screen width.
        /// </summary>
        public static StackLayout GetOpenLayout(BankAccount account)
        {
            StackLayout layout = new StackLayout
            {
                BackgroundColor = Xamarin.Forms.Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10),
            };

            var accountText = new AppLabel
            {
                Style = StyleHelper.CardAccountMaskandAmount,
                Text = account.Nickname,
            };
            layout.Children.Add(accountText);

            double screenWidth = App.ScreenSize.Width;

            // add the details for loan accounts
            AddLoanInformationFeatures(account, layout, screenWidth);
                      
            // Adding Make a Payment button
            AppButton btn_Payment = StyleHelper.GreenButtonRoundedBorder(TransactionsResources.MakePayment, "MakePayment", StyleHelper.ButtonLabel);
            btn_Payment.WidthRequest = screenWidth / 3;
            // Each activation runs MakeAPayment_BlockingClicked, which opens the transfer page.
            btn_Payment.BlockingClicked += MakeAPayment_BlockingClicked;
            layout.Children.Add(btn_Payment);

            return layout;
        }

        /// <summary>
        /// Pushes a TransferModelPage(0), wrapped in a NavigationPage, through PushModalAsyncSingle
        /// on the application's current MainPage.
        /// </summary>
        private static async void MakeAPayment_BlockingClicked(object sender, EventArgs e)
        {
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsyncSingle(new NavigationPage(new TransferModelPage(0)));
        }
        /// <summary>
        /// Appends to the given layout. Visible rows come first: last payment amount with its date
        /// in Value2, next payment amount, and due date, each only when its data exists. Then come
        /// a right-aligned details toggle and a hidden block with the collateral description,
        /// interest paid, rate and payments made. Adds nothing when the account has no
        /// LoanInformation feature.
        /// </summary>
        private static void AddLoanInformationFeatures(BankAccount account, StackLayout accountDetailsLayout, double screenWidth)
        {
            var loanInfo = account.Features.Where(f => f is Bank.Online.Accounts.Features.LoanInformation).FirstOrDefault() as Bank.Online.Accounts.Features.LoanInformation;
            if (loanInfo != null)
            {
                List<AdditionalInfoElement> additionalInfo = new List<AdditionalInfoElement>();

                // payment received
                if (loanInfo.LastPayment != null)
                {
                    additionalInfo.Add(new AdditionalInfoElement
                    {
                        Caption = TransactionsResources.PaymentReceived,
                        Value = loanInfo.LastPayment.Amount.ToCurrency(),
                        Value2 = string.Format("{0:MMM d, yyyy}", loanInfo.LastPayment.Date),
                    });
                }

                // next payment amount
                if (loanInfo.NextPayment != null)
                {
                    additionalInfo.Add(new AdditionalInfoElement
                    {
                        Caption = TransactionsResources.NextPayment,
                        Value = loanInfo.NextPayment.Amount.ToCurrency(),
                    });
                }

                // next payment due date;
                if (loanInfo.NextPayment != null && loanInfo.NextPayment.Date.HasValue)
                {
                    additionalInfo.Add(new AdditionalInfoElement
                    {
                        Caption = TransactionsResources.DueDate,
                        Value = string.Format("{0:MMM d, yyyy}", loanInfo.NextPayment.Date.Value),
                    });
                }

                AdditionalInfoLayout infoLayout = new AdditionalInfoLayout();
                infoLayout.Process(screenWidth, additionalInfo);
                accountDetailsLayout.Children.Add(infoLayout);

                // add account details button
                var accountDetails = StyleHelper.TransparentButton(TransactionsResources.AccountDetails, "AccountDetails", StyleHelper.ActionableLinkButton);
                var toggleImage = new FontAwesome5Label
                {
                    Text = "\xf078", // chevron down
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = StyleHelper.ButtonGreen,
                    FontSize = 10
                };

                var buttonLayout = new StackLayout { HorizontalOptions = LayoutOptions.End, Orientation = StackOrientation.Horizontal, Padding = 0, Spacing = 0};
                buttonLayout.Children.Add(accountDetails);
                buttonLayout.Children.Add(toggleImage);

                var hiddenDetailsLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 1 };
                hiddenDetailsLayout.IsVisible = false;

                // hide holds the visibility to apply on the next click. The first click sets
                // IsVisible true, flips hide to false and shows the up chevron. The second click
                // sets IsVisible false, flips hide back and shows the down chevron.
                bool hide = true;
                accountDetails.BlockingClicked += (sender, e) =>
                {
                    hiddenDetailsLayout.IsVisible = hide;
                    hide = !hide;
                    if (hide)  // the detail layout is now hidden
                    {
                        toggleImage.Text = "\xf078"; // chevron down
                    }
                    else
                    {
                        toggleImage.Text = "\xf077"; // chevron up
                        // Only when the block opens on iOS, "Search Unfocused" is sent with the
                        // button as sender. Only subscribers using that key and sender type
                        // receive it.
                        if (Xamarin.Forms.Device.RuntimePlatform == "iOS") {
                            MessagingCenter.Send<object>(accountDetails, "Search Unfocused");
                        }
                    }
                    // Forces the parent layout to re-measure so the shown or hidden block changes
                    // its height.
                    accountDetailsLayout.ForceLayout();
                };

                // additional loan info heading
                var loanDetails = new AppLabel { Style = StyleHelper.CardSubHeader };
                hiddenDetailsLayout.Children.Add(loanDetails);
                loanDetails.Text = loanInfo.CollateralDescription;

                List<AdditionalInfoElement> additionalInfo1 = new List<AdditionalInfoElement>();

                // interest paid YTD (year to date)        
                additionalInfo1.Add(new AdditionalInfoElement
                {
                    Caption = TransactionsResources.InterestPaidYTD,
                    Value = string.Format(new System.Globalization.CultureInfo("en"), "{0:C}", loanInfo.InterestPaidYtd),
                });

                // interest rate
                additionalInfo1.Add(new AdditionalInfoElement
                {
                    Caption = TransactionsResources.InterestRate,
                    Value = string.Format(new System.Globalization.CultureInfo("en"), "{0:P}", loanInfo.InterestRate < 1 ? loanInfo.InterestRate : loanInfo.InterestRate / 100),  
                });

                // payments made
                additionalInfo1.Add(new AdditionalInfoElement
                {
                    Caption = TransactionsResources.PaymentsMade,
                    Value = string.Format(TransactionsResources.PaymentsMadeFormat, loanInfo.PaymentsMade, loanInfo.TotalPayments),
                });

                AdditionalInfoLayout infoLayout1 = new AdditionalInfoLayout();
                infoLayout1.Process(screenWidth, additionalInfo1);
                hiddenDetailsLayout.Children.Add(infoLayout1);

                // The toggle row and then the hidden block go after the visible rows, so the
                // details open directly beneath the button.
                accountDetailsLayout.Children.Add(buttonLayout);
                accountDetailsLayout.Children.Add(hiddenDetailsLayout);
            }
        }
    }
}
