/*
 * Lists a customer's e-statements grouped by year and opens a tapped statement as a PDF popup.
 * Each time the page appears it asks EStatementsClient for the account's statements. The callback
 * puts a fresh ViewStatementsViewModel in BindingContext, loads the response into it, and rebuilds
 * Content. The layout shows either a no-statements message, or an explanatory header with the
 * grouped list plus a floating back-to-top image when there is more than one group. Tapping a row
 * fetches that statement, and a MessagingCenter subscription lets the PDF viewer's "Done" pop this
 * page.
 */
using System;
using Xamarin.Forms;
using RalreLia.Statements.ViewModel;
using RalreLia.Statements.ViewCells;
using System.Net.Http;
using RalreLia.Services;
using RalreLia.CustomRenderers;
using Rg.Plugins.Popup.Extensions;
using RalreLia.Helpers;
using System.IO;
using Rg.Plugins.Popup.Services;
using Bank.Online.Accounts.Statements;

namespace RalreLia.Statements.Views
{
    // Define a delegate that defines the signature of our event handler method.
    public delegate void ViewStatementsEventHandler(object sender, ViewStatementsEventArg e);

    /// <summary>
    /// Carries free-form text; this page raises it with "Close" when the Close toolbar item is
    /// used.
    /// </summary>
    public class ViewStatementsEventArg : EventArgs
    {
        public ViewStatementsEventArg(string _ViewStatementsMessage = null)
        {
            Message = _ViewStatementsMessage;
        }
        public string Message { get; set; }
    }

    public class ViewStatementsPage : ContentPage
    {
        /// <summary>
        /// Raised just before the Close item pops the page.
        /// </summary>
        public event ViewStatementsEventHandler ViewStatementsInfo;

        protected virtual void OnViewStatementsInfo(ViewStatementsEventArg e)
        {
            ViewStatementsInfo?.Invoke(this, e);
        }

        /// <summary>
        /// Reads whatever view model is currently in BindingContext; each load replaces it.
        /// </summary>
        private ViewStatementsViewModel _vm
        {
            get
            {
                return this.BindingContext as ViewStatementsViewModel;
            }
        }

        private EStatementsClient client;
        int _referenceId;
        /// <summary>
        /// Number of models held after the last load, placeholder included; it decides whether list
        /// separators are visible.
        /// </summary>
        int _StatementCount = 0;

        /// <summary>
        /// Created only when there is more than one group, which is why the visibility handlers
        /// check it for null.
        /// </summary>
        Image androidScrollToTop;

        public ViewStatementsPage(int referenceId)
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            BindingContext = new ViewStatementsViewModel(Navigation);

            AppToolbarItem item = new AppToolbarItem
            {
                Text = AppResources.Close,
                Order = ToolbarItemOrder.Primary,
                StyleId = "StatementsClose"
            };
            item.BlockingClicked +=   async  (object sender, EventArgs e) =>
            {
                OnViewStatementsInfo(new ViewStatementsEventArg("Close"));
                await Navigation.PopAsync(false);
            };
            ToolbarItems.Add(item);
            Title = StatementsResources.ViewStatementTitleText;

            client = new EStatementsClient(this);
            _referenceId = referenceId;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning to the page fetches the statements and
            // rebuilds the list again.
            _StatementCount = 0;
            await client.GetAccountEStatements(BuildStatementList, _referenceId, true);
        }

        internal void BuildStatementList(Services.Api<Bank.Online.Accounts.Statements.EStatementSearchResponse> message, Bank.Online.Accounts.Statements.EStatementSearchResponse response)
        {
            // LoadStatements adds to the view model's collection rather than replacing it, so a
            // fresh view model is made for each load and the count covers only this response.
            BindingContext = new ViewStatementsViewModel(Navigation);
            // The account reference from the response, not _referenceId, is stored on each row and
            // later used to fetch that row's PDF.
            _StatementCount = _vm.LoadStatements(response.Results, response.Account.Reference);
            BuildPage();
        }

        private void BuildPage()
        {
            Content = BuildListView();
        }

        protected RelativeLayout BuildListView()
        {
            var listview = BuildStatementListView();

            // Both this IsVisible and the branch below rely on FirstItem, which LoadStatements
            // always sets.
            var headerLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(20),
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                IsVisible = !_vm.FirstItem.IsEmpty,
                Children = {
                    new AppLabel { Text = StatementsResources.ViewStatementHeader1Text, Style = StyleHelper.CardDetailsContent },
                    new AppLabel { Text = StatementsResources.ViewStatementHeader2Text, Style = StyleHelper.CardDetailsContent },
                    new AppLabel { Text = StatementsResources.ViewStatementHeader3Text, Style = StyleHelper.CardDetailsContent }
                }
            };

            AppLabel noRecordLabel = new AppLabel()
            {
                Text = StatementsResources.NoStatementToViewText,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.HeadlineTableAccount
            };

            var centerNoRecordStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(15, 20),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = {
                    new StackLayout {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 5,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Padding = 0,
                        Children =
                        {
                            noRecordLabel
                        }}
                }
            };

            var combined = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0
            };
            // The placeholder row sets IsEmpty, so an empty response shows only the centred
            // message instead of the header and list.
            if (_vm.FirstItem.IsEmpty)
            {
                combined.Children.Add(centerNoRecordStackLayout);
            }
            else
            {

                combined.Children.Add(headerLayout);
                combined.Children.Add(listview);
            }

            var listLayout = new RelativeLayout();
            listLayout.Children.Add(
                combined,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(rl => rl.Width),
                Constraint.RelativeToParent(rl => rl.Height));

            listLayout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);
            listLayout.BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayLine);

            // Requires more than one year group: a single year's statements, however many, get no
            // back-to-top image.
            if (_vm.NumberOfTransactions > 1)
            {

                androidScrollToTop = new Image { Source = Constants.BackToTopImage };

                // X and Y are 82.5% and 86% of the layout size, placing the image near the bottom
                // right. No size constraints are given, so it keeps its own size.
                listLayout.Children.Add(
                    androidScrollToTop,
                    Constraint.RelativeToParent(rl => rl.Width * 0.825),
                    Constraint.RelativeToParent(rl => rl.Height * 0.86));

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.NumberOfTapsRequired = 1;
                tapGestureRecognizer.Tapped += (sender, e) =>
                {
                    if(_vm.NumberOfTransactions > 1)
                    {
                        // Scrolls to the first row of the first group and hides the image at once,
                        // without waiting for ItemAppearing.
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(tapGestureRecognizer);

                // Starts hidden because the first row is on screen right after the build; the item
                // handlers toggle it from then on.
                androidScrollToTop.IsVisible = false;

                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;

            }

            return listLayout;
        }


        ListView BuildStatementListView()
        {
            // When there is at most one statement, the separator colour equals the background, so
            // no line shows under a lone row or the placeholder.
            var transferList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                SeparatorColor = _StatementCount > 1 ? Color.FromHex(ColorResources.VeryLightGrayLine) : Color.FromHex(ColorResources.VeryVeryLightGray),
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                GroupHeaderTemplate = new DataTemplate(typeof(StatementsListGroupHeaderCell)),
                ItemsSource = _vm.GroupedEStatements
            };

            // A separate cell type renders the placeholder row; the tap handler below ignores taps
            // on it.
            if (_vm.FirstItem.IsEmpty)
            {
                transferList.ItemTemplate = new DataTemplate(typeof(StatementsNoDataViewCell));
            }
            else
            {
                transferList.ItemTemplate = new DataTemplate(typeof(StatementsListViewCell));
            }

            transferList.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                // Disable click if have No Data to show.
                if (!_vm.FirstItem.IsEmpty)
                {
                    // Kept in a field because the PDF callback receives only the response and
                    // passes this text to the viewer.
                    selectedDate = ((EStatementModel)e.Item).DateString;
                    await client.GetStatement(DisplayReturnedPDF, ((EStatementModel)e.Item).Account, ((EStatementModel)e.Item).Id, false, true);
                }
                // Clearing the selection removes the highlight and lets the same row be tapped
                // again.
                transferList.SelectedItem = null;
            };

            return transferList;

        }

        private string selectedDate;

        private async void DisplayReturnedPDF(Services.Api<EStatementResponse> message, EStatementResponse response)
        {
            // Have to unsubcribefirst because of the close button
            MessagingCenter.Unsubscribe<object, string>(this, "PdfViewerDialogPage");

            // The response content is wrapped in an in-memory stream for the viewer.
            var _popup = new PdfViewerDialogPage(new MemoryStream(response.ToContentByteArray()), selectedDate) { SendCloseMessage = true };
            await this.Navigation.PushPopupAsync(_popup, false);

            // Subscribed after the popup is pushed and removed on the first delivery, so each PDF
            // has at most one live handler. Any argument other than "Done" only ends the
            // subscription.
            MessagingCenter.Subscribe<object, string>(this, "PdfViewerDialogPage", async (dg, arg) =>
            {
              // This unsubscribe is so this method doesnt fire again
              MessagingCenter.Unsubscribe<object, string>(this, "PdfViewerDialogPage");

              // Pops this page only when the navigation stack is not empty.
              if (arg.Equals("Done") && Navigation.NavigationStack.Count > 0)
              {
                  await Navigation.PopAsync(false);
              }
            },null);
        }

        /// <summary>
        /// Compares by reference with the first row of the first group: when that row scrolls back
        /// into view, the back-to-top image is hidden.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null
                && _vm.NumberOfTransactions > 1
                && _vm.GroupedEStatements[0][0] == e.Item
                && androidScrollToTop != null)
            {
                androidScrollToTop.IsVisible = false;
            }
        }

        /// <summary>
        /// When that first row scrolls off screen, the image is shown so the user can jump back to
        /// it.
        /// </summary>
        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null
                && _vm.NumberOfTransactions > 1
                && _vm.GroupedEStatements[0][0] == e.Item
                && androidScrollToTop != null)
            {
                androidScrollToTop.IsVisible = true;
            }
        }
    }
}
