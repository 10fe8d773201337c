/*
 * The card management main page. Each time it appears, it requests the debit card and security
 * summary through DebitCardClient. The callback, BuildCardList, either loads the view model and
 * builds the page or pushes the enrollment modal. The built page stacks a header and several
 * status sections, each shown or hidden by a view-model flag, above the card list. Three flags
 * carry state across navigation: bBlocking skips the next refetch when the page reappears,
 * bExitNewuser makes the page pop itself after enrollment is declined, and bDetailPageActive stops
 * a second detail page from opening.
 */
using Bank.Online;
using Bank.Online.Enrollment;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalreLia.Config;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.DebitCards.ViewCells;
using RalreLia.DebitCards.ViewModels;
using RalreLia.Helpers;
using RalreLia.Pages.Faq;
using RalreLia.Services;
using Xamarin.Forms;


namespace RalreLia.DebitCards.Views
{
    public class DebitCardMainManagePage : BaseMainPage
    {
        DebitCardClient client;
        /// <summary>
        /// Skipping is one-shot: OnAppearing clears this right after checking it.
        /// </summary>
        Boolean bBlocking;
        Boolean bExitNewuser;
        Boolean bDetailPageActive;

        ToastHelper toastHelper;

        /// <summary>
        /// This is null if BindingContext is replaced with another type.
        /// </summary>
        DebitCardMainManageViewModel _vm => BindingContext as DebitCardMainManageViewModel;



        public DebitCardMainManagePage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);          

            BindingContext = new DebitCardMainManageViewModel(Navigation);
            Title = AppResources.DebitCardManagementTitle;
            AutomationId = AutomationLabelResources.ManageDebitCardPage;

            bBlocking = false;
            bExitNewuser = false;
            bDetailPageActive = false;

            // The client is given this page; its summary calls deliver results to the callback
            // passed in, here BuildCardList.
            client = new DebitCardClient(this);

            toastHelper = new ToastHelper();
        }



        protected override async void OnAppearing()
        {           
            base.OnAppearing();

            // When enrollment is declined, Exited sets both flags before the enrollment page pops.
            // On reappearing, the fetch is skipped, bBlocking is cleared and this page pops
            // itself.
            if (bBlocking == false)
            {               
                await client.GetDebitCardAndSecuritySummary(BuildCardList);
            }
            bBlocking = false;

            if (bExitNewuser)
            {
                await Navigation.PopAsync(App.IsAnimationEnabled);
            }
        }



        /// <summary>
        /// This gets the result of every summary fetch, from appearing, pull-to-refresh and the
        /// retry button. If the second factor is off, it goes straight to BuildPage. If it is on
        /// and the user opted in, it loads the view model data first. Otherwise it pushes
        /// enrollment and builds nothing.
        /// </summary>
        internal async void BuildCardList(Api<OnlineSummaryResponse> message, OnlineSummaryResponse response)
        {
            _vm.SetDebitCardProfileAndSecondFactorState();

            if (_vm.SecondFactorEnabled == true)
            {
                if (response.UserProfile.CardManagement.Decision == OptInDecision.OptIn)
                {
                    _vm.LoadData();
                }
                else
                {
                    DebitCardEnrollNewUserPage page = new DebitCardEnrollNewUserPage();
                    // Only a decline sets the flags. An acceptance leaves them clear, so
                    // OnAppearing refetches when the enrollment page pops and this method runs
                    // again.
                    page.Exited += (o, e) =>
                    {
                        if (e.Accepted == false)
                        {
                            bBlocking = true;
                            bExitNewuser = true;
                        }
                    };

                    // Returning here leaves the page content unbuilt until a later fetch reaches
                    // BuildPage.
                    await Navigation.PushModalAsyncSingle(new NavigationPage(page));
                    return;
                }
            }
            BuildPage();
        }


        /// <summary>
        /// The whole content is rebuilt on every call and replaces the previous content through
        /// SetContent.
        /// </summary>
        void BuildPage()
        {           
            AppLabel header = new AppLabel {
                Text = DebitCardResources.HeaderDisclaimerText,
                Style = StyleHelper.HeadlineTableLabel ,
            };

            URLLabel urlLabel = new URLLabel
            {                 
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,               
                Style = StyleHelper.HeadlineTableLabel,
                UrlContent = new UrlClickableContent()
                {
                    Content = DebitCardResources.CardLostOrStolen,
                    Links = new List<UrlRange>() {
                        new UrlRange() {
                            // Start is the position of the phone number inside the disclaimer
                            // text. For example, with content "Report at X today" and link "X",
                            // Start is 10 and Length is 1. If the number does not appear in the
                            // text, IndexOf gives -1.
                            Link = DebitCardResources.CardLostOrStolenPhoneNumber,
                            Start = DebitCardResources.CardLostOrStolen.IndexOf(DebitCardResources.CardLostOrStolenPhoneNumber, StringComparison.CurrentCulture),
                            Length = DebitCardResources.CardLostOrStolenPhoneNumber.Length,
                        }
                    }
                }
            };

            urlLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            StackLayout headerStack = new StackLayout()
            {
                Padding = new Thickness(20),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray),
                Children = {
                    header,
                    urlLabel,
                }
            };


            // These bindings name view-model properties as strings, so a renamed property silently
            // leaves the section at its default visibility.
            headerStack.SetBinding(StackLayout.IsVisibleProperty, "IsStandardHeaderVisible", BindingMode.OneWay);              



            // Sections appear in this order, and only those whose bound flag is true are shown.
            StackLayout outStack = new StackLayout() 
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = {
                    headerStack,
                    NoSectionFactorHeader(),
                    SectionFactorWaitingHeader(),
                    NoDebitCardsLayout(),
                    BuildHistoryListView(),                    
                }
            };


            SetContent(outStack);
        }

        ListView BuildHistoryListView()
        {
            URLLabel urlLabel = new URLLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.ManageDebitCards_TermsAndConditions,
                UrlContent = new UrlClickableContent()
                {
                    Content = DebitCardResources.TermsAndConditions,
                    Links = new List<UrlRange>() {
                        new UrlRange() {
                            // The link covers the TermsAndConditionsText phrase inside the longer
                            // footer text, located the same way as the phone number above.
                            Link = Constants.CardManagementTerms,
                            Start = DebitCardResources.TermsAndConditions.IndexOf(DebitCardResources.TermsAndConditionsText, StringComparison.CurrentCulture),
                            Length = DebitCardResources.TermsAndConditionsText.Length,
                        }
                    }
                }
            };

            urlLabel.ClickedUrl += FooterTermsAndConditions_ClickedUrl;

            // Pull-to-refresh runs the same summary fetch as OnAppearing.
            ListView listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsPullToRefreshEnabled = true,                
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HasUnevenRows = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                ItemTemplate = new DataTemplate(typeof(DebitCardSelectionViewCell)),               
                Footer = new StackLayout {
                    Padding = new Thickness(20, 0),
                    BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray),
                    Children =
                    {
                        urlLabel                        
                    }
                }
            };

            listView.SetBinding(ListView.ItemsSourceProperty, "Cardlist", BindingMode.OneWay);
            // Open toasts are hidden before handling a selection.
            listView.ItemSelected += async (sender, e) => {

                this.toastHelper.HideAll();
                await TransferList_ItemSelected(sender, e);               
            };

            listView.Refreshing += ListView_Refreshing;
            listView.SetBinding(StackLayout.IsVisibleProperty, "IsListViewVisible", BindingMode.OneWay);

            return listView;
        }

        /// <summary>
        /// Setting bBlocking stops the summary from being refetched when the user comes back from
        /// the terms web page. The push is not awaited.
        /// </summary>
        private void FooterTermsAndConditions_ClickedUrl(object sender, UrlClickEventArgs e)
        {
            bBlocking = true;
            Navigation.PushAsync(new SytadorWebPage(AppResources.DebitCardManagement,Constants.CardManagementTerms,false));
        }

        async Task<Boolean> TransferList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {          
            // Clearing SelectedItem lets the same card be tapped again. The ItemSelected raised by
            // that clear carries null and matches neither branch. While a detail page is active,
            // further selections are only cleared.
            if (e.SelectedItem != null && bDetailPageActive == false)
            {
                bDetailPageActive = true;
                BaseDebitCardViewModel.UserDebitCards data = (BaseDebitCardViewModel.UserDebitCards)e.SelectedItem;

                ((ListView)sender).SelectedItem = null;


                DebitCardDetailPage page = new DebitCardDetailPage(data);

                // bDetailPageActive is cleared only when the detail page raises CardUpdated. A
                // non-empty status message triggers a local reload and rebuild, and bBlocking
                // prevents a second, server-side fetch when this page reappears.
                page.CardUpdated += (senderx, ex) =>
                {
                    bDetailPageActive = false;
                    bBlocking = true;                  

                    if (!string.IsNullOrEmpty(ex.StatusMessage))
                    {

                        _vm.LoadData();
                        BuildPage();
                    }
                };

                // On Android, the refetch on return is skipped even if CardUpdated is never
                // raised.
                if (Device.RuntimePlatform == Device.Android)
                {
                    bBlocking = true;
                }
                await Navigation.PushModalAsyncSingle(new NavigationPage(page), App.IsAnimationEnabled);
            }
            else if (e.SelectedItem != null)
            {
                ((ListView)sender).SelectedItem = null;
            }

            return true;
        }

        /// <summary>
        /// This has the same effect as the OnAppearing fetch, but without checking bBlocking.
        /// </summary>
        private async void ListView_Refreshing(object sender, EventArgs e)
        {          
            await client.GetDebitCardAndSecuritySummary(BuildCardList);
        }

        StackLayout NoSectionFactorHeader()
        {
            // Subtracting 40 matches the stack's padding of 20 on each side. For example, on a
            // screen 375 wide the button requests a width of 335.
            double width = App.ScreenSize.Width;
 
            AppLabel messageLabel = new AppLabel
            {
                Text = PaymentResources.NoMultiFactorAuthentication,
                Style = StyleHelper.TransactionDetailSubText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            AppButton button = StyleHelper.GreenButton(WesternUnionResources.GoToOnlineBankingButton, "GoToOnlineBankingTitleButton", StyleHelper.ButtonLabel);

            button.BlockingClicked += (sender, e) =>
            {
                OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
            };

            button.WidthRequest = width - 40;

            StackLayout innerStack = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,

                Children =
                    {
                            messageLabel,
                            button
                        }
            };

            // Shown only while the view model reports the second factor as disabled.
            innerStack.SetBinding(StackLayout.IsVisibleProperty, "SecondFactorDisabled", BindingMode.OneWay);

            return innerStack;
        }

        StackLayout SectionFactorWaitingHeader()
        {

            AppLabel messageLabel = new AppLabel
            {
                Text = WesternUnionResources.WaitingPeriod,
                Style = StyleHelper.TransactionDetailSubText,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = AutomationLabelResources.SectionFactorWaitingHeader_Message,
            };

            StackLayout innerStack = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,

                Children =
                    {
                        messageLabel,
                     }
            };
            // Shown only while the view model's waiting-period flag is true.
            innerStack.SetBinding(StackLayout.IsVisibleProperty, "WaitingPeriodEnabled", BindingMode.OneWay);

            return innerStack;
        }

        /// <summary>
        /// Two independently bound sections: a message with a retry button, and a no-eligible-cards
        /// message.
        /// </summary>
        StackLayout NoDebitCardsLayout()
        {
            double width = App.ScreenSize.Width;

            AppLabel messgaeLabel = new AppLabel
            {
                Text = DebitCardResources.RefreshMessgaeText,
                Style = StyleHelper.TransactionDetailSubText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            AppButton refreshButton = StyleHelper.GreenButton(AccountResources.SummaryTryAgain, "RefreshButton", StyleHelper.ButtonLabel);

            // The retry button repeats the summary fetch, so a success runs BuildCardList and
            // rebuilds the page.
            refreshButton.BlockingClicked += async (sender, e) =>
            {                
                await client.GetDebitCardAndSecuritySummary(BuildCardList);
            };

            refreshButton.WidthRequest = width - 40;

            StackLayout buttonStack = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,

                Children =
                    {
                        messgaeLabel,
                        refreshButton
                    }
            };

            // The retry section and the no-eligible-cards section have separate flags; the view
            // model decides which, if either, is visible.
            buttonStack.SetBinding(StackLayout.IsVisibleProperty, "IsNoCardStackVisible", BindingMode.OneWay);

            AppLabel messgaeLabel1 = new AppLabel
            {
                Text = DebitCardResources.NoEligibleCards,
                Style = StyleHelper.TransactionDetailSubText,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = AutomationLabelResources.ManageDebitCards_NoAllowedCardsMessage,
            };

            StackLayout innerStack = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 25,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,

                Children =
                    {
                        messgaeLabel1,
                    }
            };

            innerStack.SetBinding(StackLayout.IsVisibleProperty, "IsNoCardsEnabledStackVisible", BindingMode.OneWay);

            StackLayout outterStack = new StackLayout() { Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = {
                    buttonStack,
                    innerStack
                }
            };
            return outterStack;
        }
    }
}
