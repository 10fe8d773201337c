/*
 * Builds a tappable account-picker row and reports the chosen account and any validation error.
 * Init lays out a tappable first row (caption, selection text, trailing glyph) above a hidden
 * error line. A tap opens AccountSelectionPage right away when SessionCache.Accounts is already
 * loaded. Otherwise it shows the loading page, requests the account summary, and opens the page
 * from the callback. The caller then hands the picked account back through SetBankAccount, which
 * fills in the selection text and clears any error shown by SetError.
 */
using Bank.Online.Accounts;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Pages.Shared;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.SelectionRows
{
	/// <summary>
	/// Vertical stack whose only direct child is firstRow; SetError and ClearError toggle
	/// validationRow inside it to meet IValidate.
	/// </summary>
	public class AccountSelectionCell : StackLayout, IValidate
    {
       
        /// <summary>
        /// Passed on to AccountSelectionPage; From also picks the FromAccount title, and every
        /// other value picks ToAccount.
        /// </summary>
        private Bank.Online.Security.TransferDirection filter;
        private BankAccount _account;
        /// <summary>
        /// Passed to AccountSelectionPage, and cast to Page to build AccountClient when accounts
        /// are not cached, so on that path it must be a Page or the cast throws.
        /// </summary>
        private IAccountSelector selector;
        private CustomRenderers.AppLabel validation;
        private CustomRenderers.FontAwesome5Label validationIcon;
        /// <summary>
        /// billPay and deposits are only stored here and forwarded unchanged to
        /// AccountSelectionPage.
        /// </summary>
        private bool billPay;
        private bool deposits;
        private Xamarin.Forms.StackLayout validationRow;
        /// <summary>
        /// Starts as the SelectAccount hint in hint style; SetBankAccount replaces its text and
        /// style.
        /// </summary>
        private Xamarin.Forms.Label selection;

        public BankAccount account
        {
            get { return _account; }
            set
            {
                // Skips the change notification when the same account is assigned again.
                if (Equals(_account, value))
                {
                    return;
                }
                _account = value;
                OnPropertyChanged();
            }
        } 
        /// <summary>
        /// Expects a non-null account, since its Nickname, Mask and Balance are read right away;
        /// the property is set first so bindings see the new account before the label changes.
        /// </summary>
        public void SetBankAccount(BankAccount account)
        {
            this.account = account;
            // The label combines nickname, mask and current balance, so a later balance change is
            // not shown until this is called again.
            selection.Text = AccountsHelper.GetAccountLabelWithBalance(account.Nickname, account.Mask, account.Balance.GetCurrent());
            selection.Style = StyleHelper.SelectionScreenPrimaryItem;
            // A chosen account clears any earlier error, so the caller must call SetError again if
            // the new choice is also invalid.
            ClearError();
        }
        /// <summary>
        /// Only stores settings and sets outer layout; every child view is built in Init, so the
        /// private view fields are null until Init finishes.
        /// </summary>
        public AccountSelectionCell(string labelText, IAccountSelector selector, Bank.Online.Security.TransferDirection transferDirection = Bank.Online.Security.TransferDirection.From, bool billPay = false, bool deposits = false, string automationId = null, string accountAutoFillautomationId = null)
        {
            filter = transferDirection;
            this.selector = selector;
            this.billPay = billPay;
            this.deposits = deposits;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Orientation = StackOrientation.Vertical;
            MinimumHeightRequest = Constants.MinHeight;
            Padding = new Thickness(5, 10, 5, 10);
            Spacing = 0;
            // A null automationId leaves the default AutomationId untouched.
            if (automationId != null)
            {
                AutomationId = automationId;
            }
            Init(labelText, accountAutoFillautomationId);
            
        }
        void Init(string labelText, string accountAutoFillautomationId = null)
        {
            StackLayout firstRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            StackLayout container = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            StackLayout body = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 15, 0)
            };

            CustomRenderers.AppLabel label = new CustomRenderers.AppLabel
            {
                Text = labelText,
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.InputScreenLabel
            };

            selection = new CustomRenderers.AppLabel
            {
                Text = TransfersResources.SelectAccount,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.InputScreenHintText
            };

            // Unlike automationId, a blank or whitespace id is ignored here as well as null.
            if (!string.IsNullOrWhiteSpace(accountAutoFillautomationId))
            {
                selection.AutomationId = accountAutoFillautomationId;
            }

            body.Children.Add(label);
            body.Children.Add(selection);

            // Hidden until SetError runs, so the row takes no space while there is no error.
            validationRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 15, 0),
                IsVisible = false
            };

            container.Children.Add(body);
            container.Children.Add(validationRow);

            validationIcon = new CustomRenderers.FontAwesome5Label
            {
                TextColor = Color.FromHex(ColorResources.RejectedRed),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 10
            };

            validation = new CustomRenderers.AppLabel
            {
                Style = StyleHelper.InlineError,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            // container keeps the label row and the error row stacked vertically inside the
            // horizontal firstRow.
            firstRow.Children.Add(container);

            validationRow.Children.Add(validationIcon);
            validationRow.Children.Add(validation);
            Children.Add(firstRow);

            StackLayout icon = new StackLayout
            {
                Padding = new Thickness(0,0,10,0),
                HorizontalOptions = LayoutOptions.End,
                Spacing = 0
            };

            // Added to a separate padded stack at the end of firstRow, so it sits after the text
            // column.
            CustomRenderers.FontAwesome5Label right_arrow = new CustomRenderers.FontAwesome5Label
            {
                Text = "\uf054",
                FontSize = 14,
                TextColor = Color.FromHex(ColorResources.VeryLightGray)
            };

            icon.Children.Add(right_arrow);

            firstRow.Children.Add(icon);
            var tapGestureRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            tapGestureRecognizer.Tapped += NavigateTap_Tapped;

            // Attached to firstRow, so a tap anywhere in it, including the caption, selection
            // text, error line or trailing glyph, starts navigation.
            firstRow.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// async void because it is an event handler; when accounts are not cached, the page push
        /// happens later in UpdateAccountSummary.
        /// </summary>
        private async void NavigateTap_Tapped(object sender, System.EventArgs e)

        {

            if (SessionCache.Accounts != null)
            {
                // Passes the current account's Reference so the page knows the present choice, or
                // 0 when nothing has been chosen yet.
                AccountSelectionPage page = new AccountSelectionPage((filter == Bank.Online.Security.TransferDirection.From) ? TransfersResources.FromAccount : TransfersResources.ToAccount, filter, selector, account != null ? account.Reference : 0, billPay, deposits);

                await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);

            }

            else

            {
                // The loading page stays up until UpdateAccountSummary hides it.
                Xamarin.Forms.DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                AccountClient apiClient = new AccountClient((Page)selector);

                // The last argument is passed as false; UpdateAccountSummary is called back with
                // the result.
                await apiClient.GetSummary(UpdateAccountSummary, null, false);

            }

        }

        /// <summary>
        /// Hides the loading page, then builds and pushes the same page as the cached path without
        /// reading message or response.
        /// </summary>
        private async void UpdateAccountSummary(Services.Api<AccountSummaryResponse> message, AccountSummaryResponse response)
        {
            Xamarin.Forms.DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            AccountSelectionPage page = new AccountSelectionPage((filter == Bank.Online.Security.TransferDirection.From) ? TransfersResources.FromAccount : TransfersResources.ToAccount, filter, selector, account != null ? account.Reference : 0, billPay, deposits);
            await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
        }

        /// <summary>
        /// Clears text as well as hiding, so a later SetError starts from empty labels.
        /// </summary>
        public void ClearError()
        {
            validation.IsVisible = false;
            validation.Text = string.Empty;
            validationIcon.IsVisible = false;
            validationIcon.Text = string.Empty;
            validationRow.IsVisible = false;
        }

        /// <summary>
        /// icon goes into the glyph label and error into the text label; both, and their row,
        /// become visible together.
        /// </summary>
        public void SetError(string icon, string error)
        {
            validation.IsVisible = true;
            validation.Text = error;
            validationIcon.IsVisible = true;
            validationIcon.Text = icon;
            validationRow.IsVisible = true;
        }
    }
}
