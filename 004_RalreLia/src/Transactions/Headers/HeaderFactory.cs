/*
 * Builds the vertical header shown above an account's transaction list. It stacks, in screen
 * order, a dark top row (balance caption, amount and an optional tappable icon), a colored bar, a
 * white spacer, a product-specific details block and a filter row. GetHeader runs the sequence and
 * hands the icon back to the page through its toggleIcon field. The filter row sends the chosen
 * TransactionFilter through MessagingCenter under "Filter", with the header as sender, and listens
 * to the page's FilterUpdated event to keep its label current. The AddInformationRow overloads are
 * shared helpers that append a label/value row to a given layout.
 */
using Bank.Online.Accounts;
using Rg.Plugins.Popup.Pages;
using System;
using System.Runtime.CompilerServices;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Effects;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Transactions.Headers
{
    public static class HeaderFactory
    {
        /// <summary>
        /// Returns a new layout on each call. The page must already exist, because the icon
        /// handler, the filter row and the page's toggleIcon field keep references to it.
        /// Product.Family must have a value, because the filter row and the icon checks read
        /// Family.Value.
        /// </summary>
        public static StackLayout GetHeader(BankAccount account, TransactionCollection transactions, AccountActivityPage page)
        {
            // MinimumWidthRequest keeps the header at least as wide as App.ScreenSize.Width, even
            // when its children would measure narrower.
            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                MinimumWidthRequest = App.ScreenSize.Width,
            };
            // Top row layout: the caption sits on the left, the amount is pushed right by
            // EndAndExpand, and GetHeaderIcon appends the icon after both.
            StackLayout _cardHeaderLayout = new StackLayout
            {
                Padding = new Thickness(15, 10, 15, 10),
                Orientation = StackOrientation.Horizontal,                  
                HeightRequest = 35,                                            
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
            };

            // Balance
            var labelBalanceText = new AppLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,                 
                Style = StyleHelper.CardTitle,
                Text = AccountsHelper.GetBalanceLabel(account)
            };
            _cardHeaderLayout.Children.Add(labelBalanceText);

            // Balance Amount
            var labelAmount = new AppLabel
            {
                Style = StyleHelper.CardTitle,
                VerticalOptions = LayoutOptions.CenterAndExpand,                   
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // Debit cards show the posted balance, and fall back to 0 when Balance or Posted is
            // null. Every other family shows Current, or the literal "$0.00" when Current has no
            // value. That branch reads account.Balance directly, so callers supply a Balance for
            // those accounts.
            if (account.Product.Family == ProductFamily.DebitCard)
                labelAmount.Text = CurrencyFormatter.ToCurrency(account.Balance?.Posted ?? 0.0M);
            else
                labelAmount.Text = account.Balance.Current.HasValue ? CurrencyFormatter.ToCurrency(account.Balance.Current) : "$0.00";
            _cardHeaderLayout.Children.Add(labelAmount);
            
            // The icon is appended as the last child of the top row. toggleIcon comes back null
            // when no icon was built.
            GetHeaderIcon(account, header, _cardHeaderLayout, page, out FontAwesome5Label toggleIcon);
            // The page receives null here for closed accounts and for families other than demand
            // deposit, savings, line of credit and HELOC.
            page.toggleIcon = toggleIcon;

            // The top row is added before the bar, spacer, details and filter row, and that add
            // order is the vertical order on screen.
            header.Children.Add(_cardHeaderLayout);

            // colored bar
            var coloredBar = new CardHeaderBottomColoredBarLayout(App.ScreenSize.Width);
            header.Children.Add(coloredBar);

            // transactions header / empty space view
            var transactionsHeaderLayout = new BoxView
            {
                HeightRequest = 20,
                BackgroundColor = Color.White,
            };
            header.Children.Add(transactionsHeaderLayout);

            // the header details/ELOC info
            var headerDetails = GetHeaderDetails(account, transactions, page);
            header.Children.Add(headerDetails);

            // filters
            var Filter = GetFilterLayout(header, page, account.Product.Family.Value);
            header.Children.Add(Filter);

            return header;
        }

        /// <summary>
        /// Builds an icon only for demand deposit, savings, line of credit and HELOC accounts whose
        /// category is not CategoryClosed. Otherwise it adds nothing and leaves icon null.
        /// Line-of-credit and HELOC accounts get a green glyph that calls page.ToggleLocDetails.
        /// The other two families get a glyph that pushes a popup.
        /// </summary>
        private static void GetHeaderIcon(BankAccount account, StackLayout header, StackLayout topRowLayout, AccountActivityPage page, out FontAwesome5Label icon)
        {
            // An out parameter must be assigned on every path, including the ones that build no
            // icon.
            icon = null;
            if (account.Product.Family.Value == ProductFamily.DemandDeposit || account.Product.Family.Value == ProductFamily.Savings
                || account.Product.Family.Value == ProductFamily.LineOfCredit || account.Product.Family.Value == ProductFamily.Heloc)
            {
                if (account.Category.Resource != AccountResources.CategoryClosed)
                {
                    icon = new FontAwesome5Label
                    {
                        TextColor = Color.White,
                        FontSize = 22,
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    // This branch is taken only for line of credit and HELOC. Demand deposit and
                    // savings fall to the else branch.
                    if (account.Product.Family.Value == ProductFamily.LineOfCredit || account.Product.Family.Value == ProductFamily.Heloc)
                    {
                        icon.Text = "\xf13a"; //arrow-circle-down
                        icon.TextColor = Color.FromHex(ColorResources.GreenOnDark);
                        // The recognizer needs a single tap. What is shown or hidden is decided by
                        // page.ToggleLocDetails, not here.
                        TapGestureRecognizer tgr2 = new TapGestureRecognizer();
                        tgr2.NumberOfTapsRequired = 1;
                        tgr2.Tapped += (sender, e) =>
                        {
                            // header is tapped, hide the loc details
                            page.ToggleLocDetails();
                        };
                        icon.GestureRecognizers.Add(tgr2); // add the icon and the entire line to recognize taps
                        // Tapping anywhere on the top row also toggles, not only the icon.
                        topRowLayout.GestureRecognizers.Add(tgr2);
                    }
                    else
                    {
                        icon.Text = "\xf05a"; // info-circle
                        TapGestureRecognizer tgr = new TapGestureRecognizer();
                        tgr.NumberOfTapsRequired = 1;
                        // Each tap builds a fresh SytadorPage and awaits PushPopupAsyncSYMEREX on
                        // it. No popup instance is kept between taps.
                        tgr.Tapped += async (sender, e) => // open up the interests and balance layout at the top
                        {
                            await new SytadorPage().PushPopupAsyncSYMEREX();
                        };
                        icon.GestureRecognizers.Add(tgr); // add the icon and the entire line to recognize taps
                        topRowLayout.GestureRecognizers.Add(tgr);
                    }

                    // The icon is added after the amount label, so it appears at the right end of
                    // the row.
                    topRowLayout.Children.Add(icon);
                }
            }
        }
        
        /// <summary>
        /// Line of credit and HELOC share LOCHeader. ConsolidatedLoan uses LoanHeader, which needs
        /// only the account. Every other family, including DebitCard, falls through to DDAHeader
        /// with the transactions and page.
        /// </summary>
        private static StackLayout GetHeaderDetails(BankAccount account, TransactionCollection transactions, AccountActivityPage page)
        {
            switch (account.Product.Family.Value)
            {
                case ProductFamily.LineOfCredit:
                case ProductFamily.Heloc:
                    return LOCHeader.GetLayout(account, page);
                case ProductFamily.ConsolidatedLoan:
                    return LoanHeader.GetLayout(account);
                default:
                    return DDAHeader.GetLayout(account, transactions, page);
            }
        }

        /// <summary>
        /// Shorthand for a light-gray, expanding, non-bold row.
        /// </summary>
        internal static void AddInformationRow(string label, string value, StackLayout layout)
        {
            AddInformationRow(label, value, layout, ColorResources.LightGrayText, true);
        }
        /// <summary>
        /// Appends one horizontal row: the label on the left and the value on the right, both 11pt,
        /// colored from the hex string, with no wrapping. With expand true the labels use
        /// StartAndExpand/EndAndExpand and are pushed to opposite edges. With false they only align
        /// start/end without claiming spare width. bold applies to the label only, never the value.
        /// </summary>
        internal static void AddInformationRow(string label, string value, StackLayout layout, string color, bool expand, bool bold=false)
        {
            StackLayout infoLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
            };
            var labelText = new AppLabel
            {
                HorizontalOptions = expand ? LayoutOptions.StartAndExpand : LayoutOptions.Start,
                FontSize = 11,
                TextColor = Color.FromHex(color),
                Text = label,
                FontAttributes = bold ? FontAttributes.Bold : FontAttributes.None,
                LineBreakMode = LineBreakMode.NoWrap,
            };
            var labelValue = new AppLabel
            {
                HorizontalOptions = expand ? LayoutOptions.EndAndExpand : LayoutOptions.End,
                FontSize = 11,
                TextColor = Color.FromHex(color),
                LineBreakMode = LineBreakMode.NoWrap,
                Text = value,
            };
            infoLayout.Children.Add(labelText);
            infoLayout.Children.Add(labelValue);
            layout.Children.Add(infoLayout);
        }

        /// <summary>
        /// Style-based shorthand: both labels use _style, and the row expands.
        /// </summary>
        internal static void AddInformationRow(string label, string value, StackLayout layout, Style _style)
        {
            AddInformationRow(label, value, layout, _style, null, true);
        }

        /// <summary>
        /// textAlignTop keeps label and value at the top of the row instead of filling its height.
        /// </summary>
        internal static void AddInformationRow(string label, string value, StackLayout layout, Style _style, Style _style2 = null, bool expand = true, bool textAlignTop = false)
        {
            // _style2 styles only the value. When it is null, as in both short overloads, the
            // value reuses _style. With textAlignTop false both labels use Fill vertically.
            StackLayout infoLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
            };
            var labelText = new AppLabel
            {
                HorizontalOptions = expand ? LayoutOptions.StartAndExpand : LayoutOptions.Start,
                VerticalOptions = textAlignTop ? LayoutOptions.Start : LayoutOptions.Fill,
                Style = _style,
                Text = label,
                LineBreakMode = LineBreakMode.NoWrap,
            };
            var labelValue = new AppLabel
            {
                HorizontalOptions = expand ? LayoutOptions.EndAndExpand : LayoutOptions.End,
                VerticalOptions = textAlignTop ? LayoutOptions.Start : LayoutOptions.Fill,
                Style = _style2 ?? _style,
                LineBreakMode = LineBreakMode.NoWrap,
                Text = value,
            };
            infoLayout.Children.Add(labelText);
            infoLayout.Children.Add(labelValue);
            layout.Children.Add(infoLayout);
        }
        /// <summary>
        /// Same as the style shorthand, but lets the caller turn expansion off.
        /// </summary>
        internal static void AddInformationRow(string label, string value, StackLayout layout, Style _style, bool expand)
        {
            AddInformationRow(label, value, layout, _style, null, expand);
        }

        /// <summary>
        /// Builds the dark filter row: a transactions caption, then the current filter name and a
        /// filter glyph pushed to the right. It starts showing FilterAll. pfType only decides which
        /// options the dialog offers and how a choice maps to a TransactionFilter.
        /// </summary>
        private static StackLayout GetFilterLayout(StackLayout header, AccountActivityPage page, ProductFamily pfType)
        {
            var filterLayout = new StackLayout
            {
                Padding = new Thickness(10, 10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
            };
            var transactionsText = new AppLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,                   
                TextColor = Color.White,
            };
            transactionsText.Text = string.Format(TransactionsResources.TransactionsHeader);
            filterLayout.Children.Add(transactionsText);
            var filterText = new AppLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,                    
                TextColor = Color.FromHex(ColorResources.GreenOnDarkText),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = TransactionsResources.FilterAll,
            };
            var filterIcon = new FontAwesome5Label
            {
                TextColor = Color.FromHex(ColorResources.GreenOnDarkText),
                
                Text = "\xf0b0",   // filter glyph css 
                VerticalOptions = LayoutOptions.CenterAndExpand,                    
                HorizontalOptions = LayoutOptions.End
            };
            // One single-tap recognizer is shared by the glyph, the text and the whole row, so any
            // of them opens the filter dialog.
            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.NumberOfTapsRequired = 1;
            filterIcon.GestureRecognizers.Add(tgr);
            filterText.GestureRecognizers.Add(tgr);
            filterLayout.GestureRecognizers.Add(tgr);

            tgr.Tapped += async (sender, e) =>
            {
                // The option list is rebuilt on every tap. FilterAll always comes first, followed
                // by two family-specific titles: advances and payments for line of credit and
                // HELOC, charges and payments for debit cards and consolidated loans, and deposits
                // and withdrawals for everything else.
                var filterTitles = new System.Collections.Generic.List<string>();
                filterTitles.Add(TransactionsResources.FilterAll);
                if (pfType == ProductFamily.LineOfCredit || pfType == ProductFamily.Heloc)
                {
                    filterTitles.Add(TransactionsResources.FilterAdvances);
                    filterTitles.Add(TransactionsResources.FilterPayments);
                } 
                else if (pfType == ProductFamily.DebitCard || pfType == ProductFamily.ConsolidatedLoan)
                {
                    filterTitles.Add(TransactionsResources.FilterCharges);
                    filterTitles.Add(TransactionsResources.FilterPayments);
                }
                else {
                    filterTitles.Add(TransactionsResources.FilterDeposits);
                    filterTitles.Add(TransactionsResources.FilterWithdrawals);
                }

                // "Cancel" is passed as the cancel button text. The Accepted handler compares
                // eX.Message with the same literal to tell a cancel from a choice.
                var filterPage = new SytadorDialogPage(TransactionsResources.Filter, string.Empty, filterTitles.ToArray(), "Cancel");
                filterPage.Accepted += (object o, SytadorDialogEventArgs eX) =>
                {
                    var msg = eX.Message;
                    if (msg != "Cancel")  // they didn't cancel the selection, so apply the filtration
                    {
                        // Deposits and Withdrawals titles are matched first for any family. For
                        // line of credit and HELOC, a non-payment title (advances) becomes
                        // Deposits. For debit cards and consolidated loans, a non-payment title
                        // (charges) becomes Withdrawals. A title that matches nothing keeps All.
                        // Example: a HELOC user picks advances, it fails the first three tests,
                        // takes the line-of-credit branch, is not payments, and the result is
                        // Deposits.
                        TransactionFilter filter = TransactionFilter.All;
                        if (msg == TransactionsResources.FilterAll) 
                            filter = TransactionFilter.All;
                        else if (msg == TransactionsResources.FilterDeposits)
                            filter = TransactionFilter.Deposits;
                        else if (msg == TransactionsResources.FilterWithdrawals)
                            filter = TransactionFilter.Withdrawals;
                        else if (pfType == ProductFamily.LineOfCredit || pfType == ProductFamily.Heloc)
                        {
                            if (msg == TransactionsResources.FilterPayments)
                                filter = TransactionFilter.Withdrawals;  // filter payments is the same as filter withdrawals
                            else
                                filter = TransactionFilter.Deposits;
                        }
                        else if (pfType == ProductFamily.DebitCard || pfType == ProductFamily.ConsolidatedLoan)
                        {
                            if (msg == TransactionsResources.FilterPayments)
                                filter = TransactionFilter.Deposits;  // filter payments is the same as filter deposits
                            else
                                filter = TransactionFilter.Withdrawals;
                        }
                        // The label shows the chosen title. Subscribers receive the filter only if
                        // they subscribe with sender type object, argument TransactionFilter and
                        // the key "Filter".
                        filterText.Text = msg;
                        MessagingCenter.Send<object, TransactionFilter>(header, "Filter", filter);
                    }
                };
                // A new dialog and a new Accepted handler are created per tap, and the handler is
                // attached before the popup is pushed.
                await filterPage.PushPopupAsyncSYMEREX();
            };

            // Keeps the label in step when the page reports a filter change made elsewhere. Each
            // GetHeader call adds another subscription to the page's FilterUpdated event.
            page.FilterUpdated += (object sender, Helpers.FilterEventArgs e) =>
            {
                filterText.Text = e.Filter;
            };
            // Final order in the row is caption, filter text, glyph. The last two are
            // right-aligned by EndAndExpand and End.
            filterLayout.Children.Add(filterText);
            filterLayout.Children.Add(filterIcon);

            return filterLayout;
        }
    }
}
