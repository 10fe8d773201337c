/*
 * Shows a read-only review of a pending check deposit, submits it, and then polls its status until
 * a result or a timeout. Submit_Clicked gets a nonce (cached or fetched via GetDepositProfile) and
 * calls CreateDeposit. DepositSubmitted waits 2.5 s and starts the WaitOnIqa polling loop.
 * UpdateConfirmation then shows either a rejection dialog or the submitted state: it swaps the
 * buttons, retitles the page and drops the parent page from the stack. The submitted,
 * depositResponse and bSendCompleteMessage fields are shared across these async callbacks, and
 * they decide how the toolbar, back button and API errors behave.
 */
using Bank.Online.Deposits;
using System;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Services;
using RalreLia.Cells;
using System.Threading.Tasks;
using RalreLia.Controls;
using System.Globalization;
using System.Linq;
using Bank.Online.Accounts;
using RalreLia.Interfaces;
using RalreLia.Helpers;
using RalreLia.Config;

namespace RalreLia.Deposits
{
    public partial class DepositsVerifyModalPage : ContentPage, IApiGeneralError<DepositResponse>
    {
        private DepositRequest deposit;
        private Xamarin.Forms.Page parentPage;
        /// <summary>
        /// Raises PropertyChanged only when the reference actually changes, so assigning the same
        /// page twice is a no-op.
        /// </summary>
        private Xamarin.Forms.Page parent
        {
            get
            {
                return parentPage;
            }
            set
            {
                if (Equals(parentPage, value))
                {
                    return;
                }
                parentPage = value;
                OnPropertyChanged("parent");
            }
        }

        AccountBalanceCell toAccountBalance;

        Label confirmation;
        StackLayout confirmationLayout;
        AppButton submit;
        AppButton another;
        AppLabel status;
        /// <summary>
        /// Set as soon as CreateDeposit answers, before polling starts, so cancel and back during
        /// polling skip the confirmation dialog.
        /// </summary>
        bool submitted = false;
        AppToolbarItem toolbar;
        /// <summary>
        /// Start time for the 12 s polling limit in WaitOnIqa.
        /// </summary>
        DateTime submittedTime;
        /// <summary>
        /// Holds the CreateDeposit response until a poll returns a settled status, and
        /// UpdateConfirmation reads whichever value is here.
        /// </summary>
        DepositResponse depositResponse;
        AppLabel notice;
        /// <summary>
        /// Turned on only by the non-rejected branch of UpdateConfirmation, so a rejected deposit
        /// never sends the completion message.
        /// </summary>
        bool bSendCompleteMessage;

        public DepositsVerifyModalPage(DepositRequest deposit, DepositsModalPage parent)
        {
            this.deposit = deposit;
            this.Title = DepositsResources.ReviewDeposit;
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            // Stored before Init because CreateGrid casts this value to DepositsModalPage to copy
            // its check image sources.
            this.parent = parent;
            toolbar = new AppToolbarItem
            {
                Text = AppResources.Cancel,
                StyleId = "DepositCancel"
            };
            toolbar.BlockingClicked += Toolbar_Clicked;
            ToolbarItems.Add(toolbar);
            bSendCompleteMessage = false;

            // Builds the whole view tree up front; the later visibility and text changes rely on
            // the fields assigned here.
            Init();
        }

        private void Init()
        {
            ScrollView scroll = new ScrollView()
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
            };
            var stack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 35, 5, 10),
                Orientation = StackOrientation.Vertical
            };
            // Adds children top to bottom: hidden confirmation header, details grid, hidden
            // "another" button, submit button, notice.
            stack.Children.Add(CreateConfirmation());
            stack.Children.Add(CreateGrid());
            stack.Children.Add(CreateAnotherButton());
            stack.Children.Add(CreateSendButton());
            stack.Children.Add(this.AddDepositNotice());

            scroll.Content = stack;
            this.Content = scroll;
        }

        private View AddDepositNotice()
        {
            this.notice = new AppLabel
            {
                Text = DepositsResources.DepositsNotice,
                Style = StyleHelper.InputScreenDisclaimerSmallText,
            };

            var stack = new StackLayout
            {
                Padding = new Thickness(5, 40, 5, 0),
                Orientation = StackOrientation.Horizontal
            };
            stack.Children.Add(this.notice);

            return stack;
        }

        private View CreateSendButton()
        {
            var width = App.ScreenSize.Width;
            submit = StyleHelper.GreenButtonRoundedBorder(AppResources.Submit, "SendDepositButton", StyleHelper.ButtonLabel);
            // Leaves a 16-unit margin on each side, for example a 375-wide screen gives a 343-wide
            // button.
            submit.WidthRequest = width - 32;
            submit.HorizontalOptions = LayoutOptions.CenterAndExpand;
            submit.BlockingClicked += Submit_Clicked;
            return submit;
        }


        /// <summary>
        /// After submission the button only closes the modal; before it, a confirm dialog must be
        /// accepted first.
        /// </summary>
        private async void Toolbar_Clicked(object sender, EventArgs e)
        {
            if (submitted)
            {
                SendCompleteMessage();
                await Navigation.PopModalAsync();
            }
            else
            {
                SytadorDialogPage popup = new SytadorDialogPage(AppResources.Cancel, DepositsResources.CancelDeposit, DepositsResources.CancelDepositButton, TransfersResources.DoNotCancel, false);

                popup.Accepted += async (o, ex) =>
                {
                    SendCompleteMessage();

                    // Removes the parent page as well, so closing the modal does not leave the
                    // earlier deposit page behind.
                    if (this.parent != null)
                    {
                        this.Navigation.RemovePage(this.parent);
                    }

                    await Navigation.PopModalAsync();
                };

                await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);
            }
        }

        /// <summary>
        /// Sends only after a successful confirmation and only on Android, with this page as
        /// sender.
        /// </summary>
        private void SendCompleteMessage()
        {
            if (bSendCompleteMessage)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    MessagingCenter.Send(this as object, "Deposits Complete");
                }
            }
        }

        /// <summary>
        /// If DepositProfile is already cached, its nonce is used directly; otherwise the profile
        /// is fetched first and GetDepositProfile continues the submit. The loading page stays up
        /// until UpdateConfirmation or OnApiGeneralError hides it.
        /// </summary>
        private async void Submit_Clicked(object sender, EventArgs e)
        {
            DepositsClient client = new DepositsClient(this);

            DependencyService.Get<Interfaces.ILoadingPageService>().ShowLoadingPage();

            if (Services.SessionCache.DepositProfile != null)
            {
                this.deposit.Nonce = Services.SessionCache.DepositProfile.Profile.Nonce;

                await client.CreateDeposit(this.DepositSubmitted, this.deposit);
            }
            else
            {
                await client.GetDepositProfile(this.GetDepositProfile);
            }
        }

        /// <summary>
        /// Copies the fetched nonce onto the request and then runs the same CreateDeposit call as
        /// the cached path.
        /// </summary>
        private async void GetDepositProfile(Api<DepositProfileResponse> message, DepositProfileResponse response)
        {
            DepositsClient client = new DepositsClient(this);

            this.deposit.Nonce = response.Profile.Nonce;
            await client.CreateDeposit(this.DepositSubmitted, this.deposit);
        }

        private async void DepositSubmitted(Api<DepositResponse> message, DepositResponse response)
        {
            submitted = true;
            submittedTime = DateTime.Now;
            this.depositResponse = response;

            // Gives the server time before the first status check.
            await Task.Delay(2500);

            DepositsClient client = new DepositsClient(this);
            await client.GetDeposit(this.WaitOnIqa, depositResponse.Deposit.Id);
        }

        /// <summary>
        /// Rechecks the deposit about every 2.5 s plus request time. Once more than 12 s have
        /// passed since submittedTime, it stops and confirms with the stored response, which may be
        /// the creation response. For example, polls near 2.5, 5, 7.5 and 10 s that all show review
        /// lead to a confirmation on the first poll after 12 s. A status that is neither under
        /// system review nor Review ends the loop and replaces depositResponse.
        /// </summary>
        private async void WaitOnIqa(Api<DepositResponse> message, DepositResponse response)
        {
            if (DateTime.Now.CompareTo(submittedTime.AddSeconds(12)) > 0)
            {
                UpdateConfirmation();
            }
            else if ((response.Deposit.Status.UnderSystemReview.HasValue && response.Deposit.Status.UnderSystemReview.Value) || response.Deposit.Status.Code.Value == DepositStatusCode.Review)
            {
                await Task.Delay(2500);

                DepositsClient client = new DepositsClient(this);
                await client.GetDeposit(this.WaitOnIqa, depositResponse.Deposit.Id);
            }
            else
            {
                this.depositResponse = response;
                UpdateConfirmation();
            }
        }

        /// <summary>
        /// Hides the loading page on every path. A Rejected code only shows a dialog with the
        /// server's message and leaves the page unsubmitted-looking. Any other code switches the
        /// page to its submitted layout and enables the Android completion message.
        /// </summary>
        internal async void UpdateConfirmation()
        {
            DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();

            if (this.depositResponse.Deposit.Status.Code.Value == DepositStatusCode.Rejected)
            {
                SytadorDialogPage popup = new SytadorDialogPage(DepositsResources.DepositRejected, this.depositResponse.Deposit.Status.Message, AppResources.OK, "", true);

                popup.Exited += (a, c) => { };

                await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);
                return;
            }
            else
            {

                confirmationLayout.IsVisible = true;
                // SubmittedOn fills both placeholders of the format.
                confirmation.Text = string.Format(AppResources.SubmittedOnFormat, this.depositResponse.Deposit.SubmittedOn, this.depositResponse.Deposit.SubmittedOn);

                // Shows the review text whatever the final non-rejected code is.
                status.Text = DepositsResources.DepositStatusCodeReview;

                toAccountBalance.balance.IsVisible = false;

                submit.IsVisible = false;
                another.IsVisible = true;

                this.Title = DepositsResources.DepositSubmitted;
                submitted = true;
                toolbar.Text = TransfersResources.Done;

                bSendCompleteMessage = true;

                // Removes the parent page so that backing out after success does not return to the
                // edited request.
                if (this.parent != null)
                {
                    this.Navigation.RemovePage(this.parent);
                }

                notice.Text = DepositsResources.DepositsReviewNotice;
                string message = string.Format(DepositsResources.DepositReceived, this.depositResponse.Deposit.Amount,
                    AccountsHelper.GetAccountNicknameWithMask(depositResponse.Deposit.Account.Nickname, depositResponse.Deposit.Account.Mask));
                ToastHelper toast = new ToastHelper();
                await toast.ShowToast(AppResources.ToastSubmitted, message, 3.5);
            }
        }

        private StackLayout CreateConfirmation()
        {
            confirmationLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 45,
                IsVisible = false
            };

            var line = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            confirmation = new AppLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.TransactionDetailSubText
            };

            this.confirmationLayout.Children.Add(confirmation);
            this.confirmationLayout.Children.Add(line);

            return this.confirmationLayout;
        }

        private View CreateAnotherButton()
        {
            var width = App.ScreenSize.Width;
            this.another = StyleHelper.GreenButtonRoundedBorder(DepositsResources.MakeAnotherDeposit, "AnotherDeposit", StyleHelper.ButtonLabel);
            another.WidthRequest = width - 32;
            another.HorizontalOptions = LayoutOptions.CenterAndExpand;
            another.IsVisible = false;
            another.BlockingClicked += Another_Clicked;
            return another;
        }

        private async void Another_Clicked(object sender, EventArgs e)
        {
            // Opens a fresh deposit page first and only then removes this page, so the stack is
            // never left empty between the two calls.
            await this.Navigation.PushAsyncSingle(new DepositsModalPage(0), App.IsAnimationEnabled);
            this.Navigation.RemovePage(this);
        }

        /// <summary>
        /// Lays out five rows in a 120-unit label column and a star-width value column: account,
        /// amount, a divider spanning both columns, status, and the two check images.
        /// </summary>
        private Grid CreateGrid()
        {
            Grid grid = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() { Width = new GridLength(120, GridUnitType.Absolute)},
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            grid.RowDefinitions = new RowDefinitionCollection();

            int num = 0;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            Label fromAccountLabel = new AppLabel { Text = DepositsResources.DepositTo, Style = StyleHelper.TransactionDetailLabel };

            grid.Children.Add(fromAccountLabel, 0, num);
            // Finds the target account in the session cache by reference; with no match the cell
            // receives null.
            Bank.Online.Accounts.BankAccount fromAccountSource = Services.SessionCache.Accounts.Where(a => a.Reference == this.deposit.Account.Value).FirstOrDefault();
            toAccountBalance = new AccountBalanceCell(fromAccountSource);
            grid.Children.Add(toAccountBalance, 1, num);

            num++;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            Label amountLabel = new AppLabel { Text = TransfersResources.AmountNoSign, Style = StyleHelper.TransactionDetailLabel };

            grid.Children.Add(amountLabel, 0, num);
            // A fixed "en" culture keeps the currency text independent of the device locale.
            Label amount = new AppLabel { Text = string.Format(new CultureInfo("en"), "{0:C}", deposit.Amount), Style = StyleHelper.TransactionDetailPrimaryItem };
            grid.Children.Add(amount, 1, num);

            num++;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            var line = new BoxView
            {
                HeightRequest = 1,
                Color = Color.FromHex(ColorResources.VeryLightGrayLine),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Children.Add(line, 0, 2, num, num + 1);

            num++;
            var statusLabel = new AppLabel { Text = AppResources.Status, Style = StyleHelper.TransactionDetailLabel };
            status = new AppLabel { Text = TransfersResources.Unsubmitted, Style = StyleHelper.TransactionDetailPrimaryItem };
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.Children.Add(statusLabel, 0, num);
            grid.Children.Add(status, 1, num);

            num++;
            StackLayout imageLayout = new StackLayout() { Spacing = 20, Orientation = StackOrientation.Horizontal };

            // Splits the width minus 80 units of padding between two images, for example 375 gives
            // 147.5 each.
            var imageWidth = (App.ScreenSize.Width - 80) / 2;
            DepositsModalPage p = this.parent as DepositsModalPage;
            Image placeHolderFront = new Image { WidthRequest = imageWidth, Source = p.placeHolderFront.Source };
            Image placeHolderBack = new Image { WidthRequest = imageWidth, Source = p.placeHolderBack.Source };

            imageLayout.Children.Add(placeHolderFront);
            imageLayout.Children.Add(placeHolderBack);

            grid.Children.Add(imageLayout, 0, 2, num, num + 1);

            grid.Padding = new Thickness(5, 0, 5, 40);

            return grid;
        }

        /// <summary>
        /// Errors before submission only clear the loading page. Errors after submission, during
        /// polling, still finish with a confirmation built from the last stored response.
        /// </summary>
        public void OnApiGeneralError(Api<DepositResponse> message, DepositResponse response)
        {
            DependencyService.Get<Interfaces.ILoadingPageService>().HideLoadingPage();

            if (this.submitted)
                UpdateConfirmation();
        }

        /// <summary>
        /// Sends the completion message only when leaving after a submission, then keeps the
        /// default back behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (submitted)
            {
                SendCompleteMessage();
            }
            return base.OnBackButtonPressed();
        }
    }
}
