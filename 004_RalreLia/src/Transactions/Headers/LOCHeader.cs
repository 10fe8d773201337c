/*
 * Builds the header shown above a line-of-credit account's activity list. GetLayout picks one of
 * two builders from the account's category. The closed view shows the nickname and, when a
 * LineOfCredit feature exists, its limit, rate and year-to-date interest. The open view stacks the
 * following: a collapsed balance panel opened and closed by the page's LocDetailsToggled event,
 * the nickname, a summary row, an optional expandable interest-and-payoff section, and a payment
 * button. Each expandable panel's handler captures its own hide flag, so the two panels toggle
 * independently.
 */
using Bank.Online.Accounts;
using Bank.Online.Accounts.Features;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Transfers;
using Xamarin.Forms;

namespace RalreLia.Transactions.Headers
{
    /// <summary>
    /// All members are static builders that keep no state between calls, so each call returns a new
    /// view tree.
    /// </summary>
    public class LOCHeader
    {
        /// <summary>
        /// Returns the closed layout only when the category resource equals the closed-category
        /// resource; any other category gets the open layout, which also uses page for its toggle
        /// event and message sender.
        /// </summary>
        public static StackLayout GetLayout(BankAccount account, AccountActivityPage page)
        {
            if (account.Category.Resource == AccountResources.CategoryClosed)
            {
                return GetClosedLayout(account);
            }

            return GetOpenLayout(account, page);
        }

        /// <summary>
        /// When the account has no LineOfCredit feature, the result holds only the nickname label;
        /// otherwise three information rows follow it.
        /// </summary>
        public static StackLayout GetClosedLayout(BankAccount account)
        {
            StackLayout closedLineOfCreditStack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10)
            };
            AppLabel closedMaskLabel = new AppLabel()
            {
                Style = StyleHelper.CardAccountMaskandAmount
            };

            // The header resource text is joined directly to the nickname, with no separator added
            // here.
            closedMaskLabel.Text = TransactionsResources.ClosedAccountHeader + account.Nickname;

            // Takes the first feature that is a LineOfCredit; FirstOrDefault yields null when none
            // match, and the check below stops early in that case.
            Bank.Online.Accounts.Features.LineOfCredit fre = account.Features.Where(f => { return f is LineOfCredit; }).FirstOrDefault() as LineOfCredit;

            closedLineOfCreditStack.Children.Add(closedMaskLabel);
            if (fre == null)
            {
                return closedLineOfCreditStack;
            }
            // Formatting with the "en" culture keeps currency and percent text independent of the
            // device's current culture.
            HeaderFactory.AddInformationRow(TransactionsResources.CreditLimit, string.Format(new CultureInfo("en"), "{0:C}", fre.CreditLimit), closedLineOfCreditStack);
            // A missing rate shows as zero. Rates of 1 or more are treated as whole percentages
            // and divided by 100, because the P format multiplies by 100: 5.25 becomes 0.0525 and
            // prints as 5.25%, while 0.0525 is left unchanged. An input of exactly 1 is also
            // divided and shows as 1.00%.
            decimal fr = fre.Rate ?? 0;
            if (fr >= 1)
            {
                fr /= 100;
            }
            HeaderFactory.AddInformationRow(TransactionsResources.InterestRate, string.Format(new CultureInfo("en"), "{0:P}", fr), closedLineOfCreditStack);
            // GetValueOrDefault shows a missing year-to-date interest amount as zero instead of
            // failing.
            HeaderFactory.AddInformationRow(TransactionsResources.InterestChargedYTD, string.Format(new CultureInfo("en"), "{0:C}", fre.InterestAccruedThisYear.GetValueOrDefault()), closedLineOfCreditStack);

            return closedLineOfCreditStack;
        }

        /// <summary>
        /// Child order in the white panel is the order of insertion: hidden balance details first,
        /// then nickname, summary row and interest section (both only with a LineOfCredit feature),
        /// spacers and the payment button.
        /// </summary>
        public static StackLayout GetOpenLayout(BankAccount account, AccountActivityPage page)
        {
            StackLayout accountDetailsLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10)
            };

            StackLayout hiddenDetailsLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 1
            };

            // Starts collapsed; the toggle handler below is what reveals it.
            hiddenDetailsLayout.IsVisible = false;

            // Captured by the handler; true means the next toggle expands the panel. It flips on
            // every toggle, so the panel alternates between expanded and collapsed.
            bool hide = true;

            // The lambda captures account, both layouts and hide, so the layout built by this call
            // reacts each time the page raises the event.
            page.LocDetailsToggled += ((sender, e) =>
            {
                // The sum adds 20 for each present Limit, Posted, Pending or Reserved balance and
                // 30 for Current, matching the rows added below; all five present gives 110, only
                // Posted and Current gives 50.
                int heightrequired = ((account.Balance.Limit != null) ? 20 : 0) + 
                                     ((account.Balance.Posted != null) ? 20 : 0) + 
                                     ((account.Balance.Pending != null) ? 20 : 0) + 
                                     ((account.Balance.Reserved != null) ? 20 : 0) +
                                     ((account.Balance.Current != null) ? 30 : 0);

                // Adding 100 gives a value that serves both as the animation length in
                // milliseconds and as the expanded height target: 210 with all balances, 150 with
                // only Posted and Current, 100 with none.
                uint animationDuration = Convert.ToUInt32(heightrequired) + 100;

                // Visibility is taken from hide before it flips. On the first toggle, IsVisible
                // becomes true and hide becomes false, so the else branch expands. On the next
                // toggle, IsVisible becomes false and hide becomes true, so the first branch
                // collapses.
                hiddenDetailsLayout.IsVisible = hide;
                hide = !hide;

                var bounds = hiddenDetailsLayout.Bounds;

                // Collapse path: lays the panel out to zero height and animates HeightRequest from
                // the duration value down to 0, ticking every 1 ms for animationDuration ms.
                if (hide)
                {
                    // The point keeps the panel's current X and Y, so only the height of the
                    // target rectangle changes.
                    var start = new Rectangle(new Point(new Size(bounds.X, bounds.Y)), new Size(hiddenDetailsLayout.Bounds.Size.Width, 0));
                    hiddenDetailsLayout.LayoutTo(start, animationDuration);
                    hiddenDetailsLayout.HeightRequest = 0;
                    hiddenDetailsLayout.Animate("Test", d => hiddenDetailsLayout.HeightRequest = d, animationDuration, 0, 1, animationDuration);
                } else
                {
                    // Expand path: the duration value doubles as the target height, so the panel
                    // grows to between 100 and 210 units depending on which balances exist, with
                    // HeightRequest animated up from 0.
                    var start = new Rectangle(new Point(new Size(bounds.X, bounds.Y)), new Size(hiddenDetailsLayout.Bounds.Size.Width, animationDuration));
                    hiddenDetailsLayout.LayoutTo(start, animationDuration);
                    hiddenDetailsLayout.Animate("Test", d => hiddenDetailsLayout.HeightRequest = d, 0, animationDuration, 1, animationDuration);
                    // Only on iOS, expanding also sends a "Search Unfocused" message through
                    // MessagingCenter with the page as sender.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        MessagingCenter.Send<object>(page, "Search Unfocused");
                    }
                }
                // Forces the outer panel to lay out again so the children below the hidden panel
                // move with its new height.
                accountDetailsLayout.ForceLayout();
            });
            // Added before every other child, so the balance details sit at the top of the panel,
            // above the nickname.
            accountDetailsLayout.Children.Add(hiddenDetailsLayout);

            // Each balance row is added only when that balance has a value, which is what the
            // height terms in the toggle handler count.
            if (account.Balance.Limit != null)
            {
                HeaderFactory.AddInformationRow(TransactionsResources.CreditLimit, string.Format(new CultureInfo("en"), "{0:C}", account.Balance.Limit), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
            }

            if (account.Balance.Posted != null)
            {
                HeaderFactory.AddInformationRow(TransactionsResources.CurrentBalance, string.Format(new CultureInfo("en"), "{0:C}", account.Balance.Posted), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
            }

            if (account.Balance.Pending != null)
            {
                HeaderFactory.AddInformationRow(TransactionsResources.PendingBalance, string.Format(new CultureInfo("en"), "{0:C}", account.Balance.Pending), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
            }
            if (account.Balance.Reserved != null)
            {
                HeaderFactory.AddInformationRow(TransactionsResources.ReserveBalance, string.Format(new CultureInfo("en"), "{0:C}", account.Balance.Reserved), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
            }

            // A one-unit gray rule separates the balances from available credit; it is added even
            // when no balance rows exist.
            hiddenDetailsLayout.Children.Add(new BoxView
            {
                Color = Color.FromHex(ColorResources.LightGrayText),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            // Available credit comes from Current and uses the larger account-amount style rather
            // than the detail style.
            if (account.Balance.Current != null)
            {
                HeaderFactory.AddInformationRow(AccountResources.AvailableCredit, string.Format(new CultureInfo("en"), "{0:C}", account.Balance.Current), hiddenDetailsLayout, StyleHelper.CardAccountMaskandAmount, textAlignTop: true);
            }

            // The reserve explanation is added last in the hidden panel, whichever balances are
            // present.
            hiddenDetailsLayout.Children.Add(new StackLayout
            {
                Padding = new Thickness(5,20),
                Children = {
                    new AppLabel
                    {
                        Style = StyleHelper.CardDetailsContent,
                        Text = TransactionsResources.ReserveText,
                        VerticalTextAlignment = TextAlignment.Start
                    }
                }
            });

            LineOfCredit lineOfCredit = account.Features.Where(f => { return f is LineOfCredit; }).FirstOrDefault() as LineOfCredit;

            AppLabel maskLabel = new AppLabel
            {
                Style = StyleHelper.CardAccountMaskandAmount
            };
            // The open view shows the nickname alone, without the closed header prefix.
            maskLabel.Text = account.Nickname; ;
            accountDetailsLayout.Children.Add(maskLabel);

            double width = App.ScreenSize.Width;

            List<AdditionalInfoElement> additionalInfoList = new List<AdditionalInfoElement>();
            // The summary always starts with current balance; a missing Posted shows the literal
            // "$0.00" instead of going through CurrencyFormatter.
            additionalInfoList.Add(new AdditionalInfoElement { Caption = TransactionsResources.CurrentBalance, Value = account.Balance.Posted.HasValue ? CurrencyFormatter.ToCurrency(account.Balance.Posted) : "$0.00" });

            // Without a LineOfCredit feature, the summary row and the interest section are both
            // skipped, so after the nickname come only the spacers and the payment button.
            if (lineOfCredit != null)
            {
                if (lineOfCredit.NextPayment != null)
                {
                    // These two values use the current culture because no CultureInfo is passed. A
                    // missing amount prints as zero and a missing date as the default DateTime,
                    // Jan 1, 0001.
                    additionalInfoList.Add(new AdditionalInfoElement { Caption = TransactionsResources.MinimumDue, Value = string.Format("{0:C2}", lineOfCredit.NextPayment.Amount ?? 0.00M) });
                    additionalInfoList.Add(new AdditionalInfoElement { Caption = TransactionsResources.DueDate, Value = string.Format("{0:MMM d, yyyy}", lineOfCredit.NextPayment.Date.GetValueOrDefault()) });
                }
                AdditionalInfoLayout additionalInfo = new AdditionalInfoLayout();
                // Process receives the screen width read above together with the one to three
                // summary elements.
                additionalInfo.Process(width, additionalInfoList);

                accountDetailsLayout.Children.Add(additionalInfo);

                // The interest section is added when any one holds: rate is present, credit limit
                // is above zero, payoff is present or year-to-date interest is present.
                if (lineOfCredit.Rate != null || (lineOfCredit.CreditLimit > 0 || lineOfCredit.PayOff != null || lineOfCredit.InterestAccruedThisYear != null))
                {
                    AddInterestAndPayoffDetails(accountDetailsLayout, lineOfCredit);
                }
            }

            //MakeAPayment Button
            var MakeAPayment = StyleHelper.GreenButtonRoundedBorder(TransactionsResources.MakePayment, "MakePayment",
                StyleHelper.ButtonLabel
              );
            // Each click pushes a modal NavigationPage wrapping TransferModelPage(0) on the
            // current main page's navigation stack.
            MakeAPayment.BlockingClicked += async (sender, e) =>
            {
                await Application.Current.MainPage.Navigation.PushModalAsyncSingle(
                    new NavigationPage(new TransferModelPage(0)),
                    true);
            };

            // Spacers of 7 and 5 units put space above and below the button at the end of the
            // panel.
            BoxView padding = new BoxView { HeightRequest = 7 };
            accountDetailsLayout.Children.Add(padding);
            accountDetailsLayout.Children.Add(MakeAPayment);

            BoxView padding2 = new BoxView { HeightRequest = 5 };
            accountDetailsLayout.Children.Add(padding2);

            return accountDetailsLayout;
        }

        /// <summary>
        /// Appends a tappable header with a chevron glyph and a hidden panel of payoff, limit, rate
        /// and interest rows to accountDetailsLayout. Tapping toggles the panel with the same
        /// show/hide flip as the balance details, using its own captured hide flag.
        /// </summary>
        private static void AddInterestAndPayoffDetails(Xamarin.Forms.StackLayout accountDetailsLayout, LineOfCredit lineOfCredit)
        {
            var interestDetails = StyleHelper.TransparentButton(TransactionsResources.InterestAndPayoff, "interestdetails", StyleHelper.ActionableLinkButton);
            // Starts with the collapsed glyph; the handler swaps between two code points so the
            // glyph follows the panel's state.
            var toggleImage = new FontAwesome5Label
            {
                Text = "\uF078",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = StyleHelper.ButtonGreen,
                FontSize = 10
            };
            
            // Only interestDetails carries the Clicked handler; the glyph sits beside it in the
            // same horizontal row.
            StackLayout clickableLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = 1,
                Children = { interestDetails, toggleImage }
            };

            StackLayout hiddenDetailsLayout = new StackLayout()
            {
                Spacing = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            hiddenDetailsLayout.IsVisible = false;

            bool hide = true;

            // Duration, and expanded height target, is 130 when payoff rows exist and 80
            // otherwise, leaving room for the two payoff rows and their spacer.
            interestDetails.Clicked += (sender, e) =>
            {
                uint animationDuration = Convert.ToUInt32((lineOfCredit.PayOff != null) ? 130 : 80);

                hiddenDetailsLayout.IsVisible = hide;
                hide = !hide;

                var bounds = hiddenDetailsLayout.Bounds;

                if (hide)
                {
                    var start = new Rectangle(new Point(new Size(bounds.X, bounds.Y)), new Size(hiddenDetailsLayout.Bounds.Size.Width, 0));
                    hiddenDetailsLayout.LayoutTo(start, animationDuration);
                    hiddenDetailsLayout.HeightRequest = 0;
                    // Uses the animation name "Test2", distinct from the balance panel's "Test",
                    // so the two panels animate under separate names.
                    hiddenDetailsLayout.Animate("Test2", d => hiddenDetailsLayout.HeightRequest = d, animationDuration, 0, 1, animationDuration);
                    toggleImage.Text = "\uF078";
                }
                else
                {
                    var start = new Rectangle(new Point(new Size(bounds.X, bounds.Y)), new Size(hiddenDetailsLayout.Bounds.Size.Width, animationDuration));
                    hiddenDetailsLayout.LayoutTo(start, animationDuration);
                    hiddenDetailsLayout.Animate("Test2", d => hiddenDetailsLayout.HeightRequest = d, 0, animationDuration, 1, animationDuration);
                    toggleImage.Text = "\uF077";
                    if (Device.RuntimePlatform == "iOS")
                    {
                        // Here the button, not the page, is the message sender.
                        MessagingCenter.Send<object>(interestDetails, "Search Unfocused");
                    }
                }
                
                accountDetailsLayout.ForceLayout();
            };

            // Payoff amount and good-through date come first only when PayOff exists, followed by
            // a 5-unit spacer. A missing amount prints as zero, and a missing date prints
            // DateTime.MinValue.
            if (lineOfCredit.PayOff != null)
            {
                HeaderFactory.AddInformationRow(TransactionsResources.PayoffAmount, string.Format(new CultureInfo("en"), "{0:C2}", lineOfCredit.PayOff.Amount ?? 0.00M), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
                HeaderFactory.AddInformationRow(TransactionsResources.PayoffGoodThru, string.Format("{0:MMM d, yyyy}", lineOfCredit.PayOff.Date ?? DateTime.MinValue), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
                //Add BoxView to layout between Payoff and the rest of the interest/payoff detail rows
                hiddenDetailsLayout.Children.Add(new BoxView { HeightRequest = 5 });
            }
            // Credit limit is always listed here, even when it is zero, because the caller may
            // have added this section for another field.
            HeaderFactory.AddInformationRow(TransactionsResources.CreditLimit, string.Format(new CultureInfo("en"), "{0:C}", lineOfCredit.CreditLimit), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
            // Uses the same whole-percent scaling as the closed layout: 7 becomes 0.07 and prints
            // as 7.00%, while a missing rate prints as 0.00%.
            decimal rate = lineOfCredit.Rate ?? 0;
            if (rate >= 1)
            {
                rate /= 100;
            }
            HeaderFactory.AddInformationRow(TransactionsResources.InterestRate, string.Format(new CultureInfo("en"), "{0:P}", rate), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);
            HeaderFactory.AddInformationRow(TransactionsResources.InterestChargedYTD, string.Format(new CultureInfo("en"), "{0:C}", lineOfCredit.InterestAccruedThisYear.GetValueOrDefault()), hiddenDetailsLayout, StyleHelper.CardDetailsContent, textAlignTop: true);

            // The header row goes in before its panel so the panel opens beneath it. Both follow
            // the summary row because the caller adds them after additionalInfo.
            accountDetailsLayout.Children.Add(clickableLayout);
            accountDetailsLayout.Children.Add(hiddenDetailsLayout);
        }
    }
}
