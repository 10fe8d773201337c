/*
 * Shows a modal detail screen for one debit card where the user can turn the card on or off,
 * toggle per-channel restrictions, set or remove a per-transaction limit, and save through
 * DebitCardClient. The constructor sets a DebitCardDetailViewModel as the binding context, and
 * nearly every control binds to its properties by name, so visibility, enablement, colors and
 * texts are driven by the view model. Both the on/off path and the save path build a
 * DebitCardManagementRequest, show a loading page, store the message to report, and pass
 * ProcessUpdatedCard to the client as the success callback. API failures come back through
 * OnApiGeneralError instead. The exit paths go through OnCardUpdated, which raises CardUpdated at
 * most once, and then pop the modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online.DebitCards;
using Rg.Plugins.Popup.Pages;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.DebitCards.ViewModels;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using static RalreLia.DebitCards.ViewModels.BaseDebitCardViewModel;
using Xamarin.Forms;

namespace RalreLia.DebitCards.Views
{
    /// <summary>
    /// Implements IApiGeneralError so the DebitCardClient built in the constructor can report
    /// failures to this page, and ILoadingSpinner through StopLoading.
    /// </summary>
    public class DebitCardDetailPage:ContentPage, IApiGeneralError<DebitCardResponse>, ILoadingSpinner
    {
        /// <summary>
        /// Carries the text a listener should show after the page closes; it is an empty string
        /// when the user leaves with nothing saved or after a failed request.
        /// </summary>
        public event DebitCardManagementUpdatedEventHandler CardUpdated;
        protected virtual void OnCardUpdated(DebitCardManagementUpdatedArg e)
        {
            // The first call that finds a subscriber sets bEventFired, so later exit paths do not
            // report twice. A call made while nobody is subscribed leaves the flag unset, so a
            // later call can still fire.
            if (CardUpdated != null && !bEventFired)
            {
               bEventFired = true;
               CardUpdated(this, e);
            }
        }

        /// <summary>
        /// Guard for OnCardUpdated that limits CardUpdated to one raise per page instance.
        /// </summary>
        private bool bEventFired;
        /// <summary>
        /// Created with this page as its error sink, so failures land in OnApiGeneralError.
        /// </summary>
        private DebitCardClient client;
        private AppButton saveAndUpdateButton;
        /// <summary>
        /// Shared third argument for the prefix labels of the upper card-info rows; the limit row's
        /// prefix label passes 0 instead.
        /// </summary>
        private const int iDetailSpacing = 125;
        private ScrollView scrollView;
        /// <summary>
        /// Set after the first OnAppearing so the layout is built only once.
        /// </summary>
        private bool bLoaded;
        private UserDebitCards selectedCard;

        /// <summary>
        /// Reads BindingContext on every access, so it always reflects the view model currently
        /// bound.
        /// </summary>
        private DebitCardDetailViewModel _vm
        {
            get
            {
                return BindingContext as DebitCardDetailViewModel;
            }
        }
        /// <summary>
        /// Message passed to CardUpdated on exit. It is set just before each update request and
        /// cleared by OnApiGeneralError, so leaving after a failed request reports an empty string.
        /// </summary>
        private string sToastMessage = string.Empty;

        public DebitCardDetailPage(UserDebitCards _selectedCard)
        {
            // The system back arrow is hidden, which leaves the Cancel toolbar item as the visible
            // way out; a hardware back press is still handled by OnBackButtonPressed.
            NavigationPage.SetHasBackButton(this, false);
            scrollView = null;
            bLoaded = false;
            bEventFired = false;
            selectedCard = _selectedCard;   
            // The view model must exist before BuildPage runs in OnAppearing, because BuildPage
            // wires several handlers directly to _vm.
            BindingContext = new DebitCardDetailViewModel(Navigation, _selectedCard);
            // The card number is first put through the account mask format, and that result is
            // then placed into the card-ending format to form the title.
            string sMask = string.Format(AccountResources.AccountMaskOverview, selectedCard.CardNumber); 
            Title = string.Format(DebitCardResources.CardEndingFormat, sMask);
            var closeButton = new AppToolbarItem
            {
                Text = AppResources.Cancel,
                Order = ToolbarItemOrder.Primary,
                StyleId = "CardManagementCancel"
            };
            // Cancel uses the same handler as the back button, so unsaved changes raise the
            // save-or-discard dialog.
            closeButton.BlockingClicked += Toolbar_BlockingClicked;
            ToolbarItems.Add(closeButton);
            client = new DebitCardClient(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Later appearances, such as returning from the terms web page or a popup, keep the
            // existing controls and their bindings instead of rebuilding them.
            if (!bLoaded)
            {
                BuildPage();
            }
            bLoaded = true;
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // When there is nothing to save, an empty message is reported and false is returned so
            // the platform performs its default back navigation.
            if (_vm.IsSaveButtonEnabled == false)
            {
                OnCardUpdated(new DebitCardManagementUpdatedArg(string.Empty));
                return false;
            }
            
            // Otherwise the press is consumed by returning true, and the cancel logic runs queued
            // on the main thread, so its dialog is pushed after this handler has returned.
            Device.BeginInvokeOnMainThread(() => { Toolbar_BlockingClicked(null,null); });
            return true;
        }
      
        
        /// <summary>
        /// Builds the whole view tree once and assigns it to Content. The order of mainStack's
        /// children fixes the on-screen sequence: card info, the on/off button with the lost-card
        /// notice, the restriction grid, the limit editor with the save button, and the terms link.
        /// Binding paths are plain strings resolved against the view model, so renaming a view
        /// model property breaks the matching binding here without a compile error.
        /// </summary>
        private void BuildPage()
        {
            var CardHolderStack = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,                
                Children =
                {
                    ScheduleTransferHelpers.CreatePrefixLabel(DebitCardResources.CardHolderLabelText, StyleHelper.TransactionDetailPrimaryItem,iDetailSpacing),
                    ScheduleTransferHelpers.CreateAccountLabel("SelectedCard.CardHolderName",StyleHelper.TransactionDetailLabel)
                } 
            };

            // Both labels are aligned to the start so the prefix stays at the top when the account
            // text, which includes the balance, wraps onto several lines.
            var primaryAccountPrefixLabel = ScheduleTransferHelpers.CreatePrefixLabel(DebitCardResources.CardPrimaryAccountLabelText, StyleHelper.TransactionDetailPrimaryItem,iDetailSpacing);
            primaryAccountPrefixLabel.VerticalOptions = LayoutOptions.Start;
            var primaryAccountLabel = ScheduleTransferHelpers.CreateAccountLabel("SelectedCard.AccountLabelWithBalance",StyleHelper.TransactionDetailLabel);
            primaryAccountLabel.VerticalOptions = LayoutOptions.Start;

            var PrimaryAccountStack = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    primaryAccountPrefixLabel,
                    primaryAccountLabel
                }
            };

            // Text, color and visibility of the status all come from the view model.
            // cardStatusStack also appends CardErrorStack, which shows only while the card is
            // disabled.
            var cardStatusLabel = ScheduleTransferHelpers.CreateAccountLabel("CardStatusText",StyleHelper.TransactionDetailLabel);
            cardStatusLabel.SetBinding(Label.TextColorProperty,"CardStatusColor");
            cardStatusLabel.SetBinding(VisualElement.IsVisibleProperty,"IsBottonCardStackVisible");
            cardStatusLabel.AutomationId = AutomationLabelResources.ManageDebitCard_CardStatus;

            var cardStatusStack = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    ScheduleTransferHelpers.CreatePrefixLabel(DebitCardResources.StatusText, StyleHelper.TransactionDetailPrimaryItem,iDetailSpacing),
                    cardStatusLabel,
                    CardErrorStack()

                }
            }; 

            var upperInfoStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Spacing = 10,
                Padding = new Thickness(20, 20, 20, 0),
                Children = { 
                    CardHolderStack,
                    PrimaryAccountStack, 
                    cardStatusStack
                }
            };

            // One button toggles the card; its text and background are bound to CardStateText and
            // CardStateColor, so it reads differently for the on and off states.
            AppButton cardStateStyleButton = new AppButton
            {
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = 0,
                Style = StyleHelper.ButtonLabel,
                AutomationId = AutomationLabelResources.ManageDebitCard_TurnCardOnOffButton
            };
            cardStateStyleButton.SetBinding(VisualElement.BackgroundColorProperty,"CardStateColor");
            cardStateStyleButton.SetBinding(Button.TextProperty, "CardStateText");
            cardStateStyleButton.SetBinding(VisualElement.IsVisibleProperty,"IsBottonCardStackVisible");
            cardStateStyleButton.BlockingClicked += UpdateCardStatus_BlockingClicked;

            var statusText = new URLLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.HeadlineTableLabel
            };

            // Only the phone number inside the lost-or-stolen message is clickable. Start is the
            // first index of CardLostOrStolenPhoneNumber within CardLostOrStolen under the current
            // culture, and Length is the number's length. For example, a 12-character number found
            // at index 40 makes characters 40 through 51 the link.
            statusText.UrlContent = new UrlClickableContent
            {
                Content = DebitCardResources.CardLostOrStolen,
                Links = new List<UrlRange>(){
                    new UrlRange(){
                        Link = DebitCardResources.CardLostOrStolenPhoneNumber, 
                        Start = DebitCardResources.CardLostOrStolen.IndexOf(DebitCardResources.CardLostOrStolenPhoneNumber,StringComparison.CurrentCulture),
                        Length = DebitCardResources.CardLostOrStolenPhoneNumber.Length
                    }
                }
            };

            // Taps on that range go to the shared URL handler rather than to a page-specific one.
            statusText.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            statusText.SetBinding(VisualElement.IsVisibleProperty,"IsBottonCardStackVisible");

            var updateCardHorizontalStack = new StackLayout
            { 
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 20, 20, 5),
                BackgroundColor = Color.FromHex(ColorResources.White),
                Children = {
                    cardStateStyleButton,
                    statusText
                }
            };

            // Kept in a field. Its enabled state and its style both follow the view model
            // (IsSaveButtonEnabled and SaveButtonEnableDisabledStyle), and the same flag decides
            // whether leaving prompts to save.
            saveAndUpdateButton = StyleHelper.CardManagementStyledButton(DebitCardResources.SaveText,"SaveAndUpdateButton",null);
            saveAndUpdateButton.SetBinding(VisualElement.IsEnabledProperty,"IsSaveButtonEnabled");
            saveAndUpdateButton.SetBinding(VisualElement.StyleProperty,"SaveButtonEnableDisabledStyle",BindingMode.OneWay);
            saveAndUpdateButton.BlockingClicked += SaveAndUpdateButton_BlockingClicked;

            AppLabel setLimitText = new AppLabel
            {
                Text = DebitCardResources.SetLimitDialogText,
                Style = StyleHelper.LookupSelectionLabelText
            };

            // A second card-disabled notice, placed last in swipeStack; like CardErrorStack, it is
            // visible only while SelectedCard.Disabled is true.
            StackLayout cardErrorStack = new StackLayout
            {
                Padding = new Thickness(0,20),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                Children = {
                    new FontAwesome5Label{
                        Text = "\uF06A",
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        TextColor = Color.FromHex(ColorResources.DarkGrayText),
                        WidthRequest = 25,
                        FontSize = 16
                    },
                    new AppLabel
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Text = DebitCardResources.CardErrorMessageText,
                        Style = StyleHelper.HeadlineTableLabel,
                        AutomationId = AutomationLabelResources.ManageDebitCard_ErrorMessage
                    }
                } 
            };
            cardErrorStack.SetBinding(VisualElement.IsVisibleProperty,"SelectedCard.Disabled"); 

            // Holds the channel restriction grid and the international footnote; it is hidden
            // together with the other lower sections through IsBottonCardStackVisible.
            var menuTransactionStack = new StackLayout{
                Padding = new Thickness(20,15),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Spacing = 15,
                Children =
                {
                    RestrictionTypeGrid(),
                    new AppLabel
                    {
                        Text = DebitCardResources.InternationalMoreText,
                        Style = StyleHelper.HeadlineTableLabel,
                    }
                },
                AutomationId = AutomationLabelResources.DebitCardDetailPage_AllowedBlockedTransactions_Stack
            };

            var infoIconLabel = new FontAwesome5Label{ 
                    Text = "\uF05A", 
                    TextColor = StyleHelper.ButtonGreen, 
                    VerticalOptions = LayoutOptions.Center,                
                };

            var infoIconTapped = new TapGestureRecognizer{NumberOfTapsRequired = 1};
            // The color set in the initializer is replaced by the NoLimitPlusColor binding; a tap
            // goes straight to the view model handler.
            infoIconLabel.SetBinding(Label.TextColorProperty,"NoLimitPlusColor"); 
            infoIconTapped.Tapped += _vm.InfoIconTap_Tapped;
            infoIconLabel.GestureRecognizers.Add(infoIconTapped);

            var noLimitPlusLabel = new FontAwesome5Label{ 
                    Text = "\uF067",
                    TextColor = StyleHelper.ButtonGreen,
                    VerticalOptions = LayoutOptions.Center,
                    AutomationId = AutomationLabelResources.ManageDebitCard_TransactionLimit_AddButton
                };
            noLimitPlusLabel.SetBinding(Label.TextColorProperty,"NoLimitPlusColor");
            noLimitPlusLabel.SetBinding(VisualElement.IsVisibleProperty,"IsEditLimitVisible");
            var noLimitPlusTapped = new TapGestureRecognizer{NumberOfTapsRequired = 1};
            // The plus icon reuses the edit button's handler and passes a null sender and null
            // args, so the view model cannot tell which control opened the limit dialog.
            noLimitPlusTapped.Tapped += (a, c) => {SetLimitButton_BlockingClicked(null, null);}; 
            noLimitPlusLabel.GestureRecognizers.Add(noLimitPlusTapped);

            var noLimitText = ScheduleTransferHelpers.CreateAccountLabel("PerTransactionLimitText", StyleHelper.TransactionDetailPrimaryItem);
            noLimitText.SetBinding(VisualElement.IsVisibleProperty, "IsEditLimitVisible");

            // limitHStack and noLimitMenuStack share one row and are shown by separate flags,
            // IsNoLimitStackVisible and IsEditLimitStackVisible. Most of their children are also
            // gated by IsEditLimitVisible, except the limit label inside noLimitMenuStack.
            var limitHStack = new StackLayout{ 
                HorizontalOptions = LayoutOptions.EndAndExpand, 
                Orientation = StackOrientation.Horizontal, 
                Padding = new Thickness(0,0,10,0), 
                Spacing = 20,
                Children = {
                    noLimitText, 
                    noLimitPlusLabel
                }
            };
            limitHStack.SetBinding(VisualElement.IsVisibleProperty,"IsNoLimitStackVisible");

            // The edit and remove buttons are enabled only while IsCardEnabled is true and take
            // their images from the view model. Edit goes through this page's forwarding method,
            // while remove is wired directly to the view model.
            var editImageButton = new AppButton{ 
                BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray), 
                WidthRequest = 35,
                AutomationId = AutomationLabelResources.ManageDebitCard_TransactionLimit_EditButton
            };
            editImageButton.SetBinding(VisualElement.IsEnabledProperty,"IsCardEnabled");
            editImageButton.SetBinding(Button.ImageSourceProperty,"EditImageSource");
            editImageButton.SetBinding(VisualElement.IsVisibleProperty,"IsEditLimitVisible");
            editImageButton.BlockingClicked += SetLimitButton_BlockingClicked;

            var removeImageButton = new AppButton{ 
                BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray), 
                WidthRequest = 35,
                AutomationId = AutomationLabelResources.ManageDebitCard_TransactionLimit_RemoveButton
            };
            removeImageButton.SetBinding(VisualElement.IsEnabledProperty,"IsCardEnabled");
            removeImageButton.SetBinding(Button.ImageSourceProperty,"RemoveImageSource");
            removeImageButton.SetBinding(VisualElement.IsVisibleProperty,"IsEditLimitVisible");
            removeImageButton.BlockingClicked += _vm.RemoveLimitButton_BlockingClicked;

            var noLimitMenuStack = new StackLayout {
                Padding = new Thickness(0), 
                Orientation = StackOrientation.Horizontal, 
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 5,
                Children = {
                    ScheduleTransferHelpers.CreateAccountLabel("PerTransactionLimitText", StyleHelper.TransactionDetailPrimaryItem), 
                    editImageButton,
                    removeImageButton
                }
            };
            noLimitMenuStack.SetBinding(VisualElement.IsVisibleProperty, "IsEditLimitStackVisible");

            // Contains the limit row, the explanatory text and the save button; the whole block is
            // disabled when IsCardEnabled is false and hidden together with the other lower
            // sections.
            var verticalStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 20,
                Padding = new Thickness(20),
                Children = {
                    new StackLayout{
                        Orientation = StackOrientation.Horizontal,
                        Children = {  
                            ScheduleTransferHelpers.CreatePrefixLabel(DebitCardResources.PerTransactionLimitText, StyleHelper.TransactionDetailPrimaryItem, 0),
                            infoIconLabel,
                            limitHStack, 
                            noLimitMenuStack
                        }
                    },
                    setLimitText,
                    saveAndUpdateButton
                }
            };
            verticalStack.SetBinding(VisualElement.IsEnabledProperty,"IsCardEnabled");
            verticalStack.SetBinding(VisualElement.IsVisibleProperty,"IsBottonCardStackVisible");
            menuTransactionStack.SetBinding(VisualElement.IsVisibleProperty,"IsBottonCardStackVisible");

            var allowedBlockedTrasactionStack = new StackLayout{
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0,20,0,0),
                Children = {
                    new AppLabel
                    {
                        Text = DebitCardResources.BlockedByTransactonText,
                        Style = StyleHelper.LookupSelectionLabelText
                    }                    
                }
            };
            allowedBlockedTrasactionStack.SetBinding(VisualElement.IsVisibleProperty,"IsBottonCardStackVisible"); 

            var swipeStack = new StackLayout{
                Padding = new Thickness(20,10,20,10),
                Children = {
                    allowedBlockedTrasactionStack,
                    menuTransactionStack,
                    cardErrorStack
                }
            };
            // Disabling this stack with the card also covers the restriction grid inside
            // menuTransactionStack.
            swipeStack.SetBinding(VisualElement.IsEnabledProperty,"IsCardEnabled");

            URLLabel bottomLabelText = new URLLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.ManageDebitCard_TermsAndConditions
            };
            bottomLabelText.UrlContent = new UrlClickableContent
            {
                Content = DebitCardResources.TermsAndConditions, 
                Links = new List<UrlRange>(){
                    new UrlRange(){
                        // The link target is the fixed CardManagementTerms constant, and the
                        // highlighted range is where TermsAndConditionsText occurs inside
                        // TermsAndConditions, matched under the current culture.
                        Link = Constants.CardManagementTerms,
                        Start = DebitCardResources.TermsAndConditions.IndexOf(DebitCardResources.TermsAndConditionsText,StringComparison.CurrentCulture),
                        Length = DebitCardResources.TermsAndConditionsText.Length
                    }
                }
            };
            // Unlike the phone link, this link opens an in-app web page pushed onto this page's
            // navigation stack, and bLoaded keeps the layout from being rebuilt when the user
            // comes back.
            bottomLabelText.ClickedUrl += (object sender, UrlClickEventArgs e) => {
                Navigation.PushAsync(new SytadorWebPage(AppResources.DebitCardManagement, e.ClickedUrl.Link));
            };

            var bottomLabel = new StackLayout{Padding = new Thickness(20,0,20,10),
                Children = {bottomLabelText}
            };
             
           // The order of the children here is the vertical order on screen; the CardBorders
           // background shows through the gaps between the white sections.
           var mainStack = new StackLayout
            {  
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                Orientation = StackOrientation.Vertical,
                Children = {
                    upperInfoStack,
                    updateCardHorizontalStack,
                    swipeStack,
                    verticalStack,
                    bottomLabel
                } 
            };

            // Everything scrolls as one unit, and IsClippedToBounds keeps content from drawing
            // outside the visible area.
            scrollView = new ScrollView
            {
                IsClippedToBounds = true, 
                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                Content = mainStack
            };
            Content = scrollView;
        }

        /// <summary>
        /// Builds the inline error that sits next to the status text. A new stack is created on
        /// every call and is visible only while SelectedCard.Disabled is true.
        /// </summary>
        private StackLayout CardErrorStack()
        {
            var errorStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 3,
                Children =
                {
                    new FontAwesome5Label
                    {
                        Text = "\uF06A",
                        TextColor = Color.FromHex(ColorResources.RejectedRed),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                        FontSize = 16
                    },
                    new AppLabel
                    {
                        Style = StyleHelper.TransactionDetailPrimaryItem,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Text = DebitCardResources.CardError,
                        AutomationId = AutomationLabelResources.ManageDebitCard_CardStatus_ErrorText
                    }
                }
            };
            errorStack.SetBinding(VisualElement.IsVisibleProperty, "SelectedCard.Disabled");
            return errorStack;
        }

        /// <summary>
        /// Lays the channels out in four columns: icon, name, a tappable state image bound to that
        /// channel's command, and the state text. The channels take rows 1 to 4 in this order: in
        /// store, online/phone, ATM, international. The width request is the screen width minus 60;
        /// for example, a 375-wide screen gives 315.
        /// </summary>
        private StackLayout RestrictionTypeGrid()
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 5.0,
                RowSpacing = 10.0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                },
                WidthRequest = App.ScreenSize.Width - 60
            };
             
            grid.Children.Add(getImage(Constants.DebitCardInStore), 0, 1);
            grid.Children.Add(getLabel(DebitCardResources.InStoreText), 1, 1); 
            grid.Children.Add(getImage("","InStoreStateImage","InStoreStateCommand"),2 ,1);
            // Add appends the view, so Last() is the state image just added; moving an
            // AutomationId line away from its Add would tag the wrong control.
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_InStore_Status_Button;
            grid.Children.Add(getLabel("","InStoreStateText"),3 ,1);
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_InStore_Status;
            //On Line
            grid.Children.Add(getImage(Constants.DebitCardOnLine), 0, 2);
            grid.Children.Add(getLabel(DebitCardResources.OnLinePhoneText), 1, 2);
            grid.Children.Add(getImage("","OnLineStateImage","OnLineStateCommand"),2 ,2);
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_OnlinePhone_Status_Button;
            grid.Children.Add(getLabel("","OnLineStateText"),3 ,2);
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_OnlinePhone_Status;
            //ATM
            grid.Children.Add(getImage(Constants.DebitCardATM), 0, 3);
            grid.Children.Add(getLabel(DebitCardResources.ATMText), 1, 3);
            grid.Children.Add(getImage("","ATMStateImage","ATMStateCommand"),2 ,3);
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_ATM_Status_Button;
            grid.Children.Add(getLabel("","ATMStateText"),3 ,3);
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_ATM_Status;
            //International
            grid.Children.Add(getImage(Constants.DebitCardInternational), 0, 4);
            grid.Children.Add(getLabel(DebitCardResources.InternationalAsterText), 1, 4);
            grid.Children.Add(getImage("","InternationalStateImage","InternationalStateCommand"),2 ,4);
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_International_Status_Button;
            grid.Children.Add(getLabel("","InternationalStateText"),3 ,4);
            grid.Children.Last().AutomationId = AutomationLabelResources.ManageDebitCard_International_Status;

           StackLayout gridStack = new StackLayout(){Orientation = StackOrientation.Horizontal,Padding = new Thickness(0),
               Children = {grid}
            };
            // Turning IsCardEnabled off disables the whole grid, including the state taps.
            gridStack.SetBinding(VisualElement.IsEnabledProperty,"IsCardEnabled");

            return gridStack;
        }

        /// <summary>
        /// With no binding name, this returns a static, start-aligned icon from sImageSource. With
        /// a binding name, it ignores sImageSource and returns an end-aligned image whose source
        /// and single-tap command are bound to the view model. A binding name made only of
        /// whitespace counts as none.
        /// </summary>
        private Image getImage(string sImageSource, string sImageSourceBinding = "", string sImageCommandBinding = "")
        {
            if (string.IsNullOrWhiteSpace(sImageSourceBinding))
            {
                return new Image{
                    Source = sImageSource,
                    HorizontalOptions = LayoutOptions.Start
                };
            }else
            {
                Image image = new Image
                { 
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                image.SetBinding(Image.SourceProperty, sImageSourceBinding);
                var TapRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                TapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,sImageCommandBinding);
                image.GestureRecognizers.Add(TapRecognizer);
                return image;
            }
            
        }

        /// <summary>
        /// Works like getImage: with no binding name it returns a fixed, start-aligned caption;
        /// otherwise it returns an end-aligned, right-justified label whose text is bound.
        /// </summary>
        private AppLabel getLabel(string sTypeName, string sBinding = "")
        { 
            if(string.IsNullOrWhiteSpace(sBinding))
            {
                return new AppLabel
                {
                    Text = sTypeName,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Style = StyleHelper.HeadlineTableLabel
                };
            } else
            {
                var label = new AppLabel
                {                    
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.Center,
                    Style = StyleHelper.HeadlineTableLabel
                };
                label.SetBinding(Label.TextProperty, sBinding);
                return label;
            }
        }
        #region Web Service REQUEST / RESPONSE

        /// <summary>
        /// When the view model asks for confirmation, a turn-on/off popup opens with the view
        /// model's message and button text, and this page sends no request on that branch; it only
        /// reacts to the popup's Accepted event. Without that confirmation, the request is sent
        /// directly.
        /// </summary>
        private async void UpdateCardStatus_BlockingClicked(object sender, EventArgs e)
        {
            if (_vm.IsTurnOnOffDialogRequired())
            {
                DebitCardTurnOnOffPage woodPopUpPage = new DebitCardTurnOnOffPage(selectedCard,_vm.CardOnOffMessage, _vm.CardStateText);
                woodPopUpPage.Accepted += WoodDialog_AcceptedAsync;
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(woodPopUpPage);

            }
            else
            {
                TurnCardOnOff();
            }

        }

        private async void WoodDialog_AcceptedAsync(object o, SytadorDialogEventArgs e)
        {
            // Clearing the save flag first means any later back press takes the nothing-to-save
            // path. The popup's message is then reported and this modal page is closed.
            _vm.IsSaveButtonEnabled = false;
            OnCardUpdated(new DebitCardManagementUpdatedArg(e.Message));
            await Navigation.PopModalAsync(App.IsAnimationEnabled);
        }

        private async void TurnCardOnOff()
        {
            // All is the opposite of the card's initial state; for example, a card opened with
            // InitialState true is sent All = false.
            DebitCardManagementRequest request = new DebitCardManagementRequest
            {
                Nonce = selectedCard.Card.Nonce,
                Card = selectedCard.Card.Reference,
                All = !selectedCard.InitialState
            };

            // The loading page shows the updating text followed by a hyphen and the card number.
            LoadingPageTitle.Title = DebitCardResources.UpdatingCardText + " - " + selectedCard.CardNumber;
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // Set before the call, since ProcessUpdatedCard exits the page with this message.
            sToastMessage = _vm.CardOnOffToastTitle;
            await client.ManageDebitCard(ProcessUpdatedCard, request);
        }

        /// <summary>
        /// Success callback for both update paths. Clearing IsSaveButtonEnabled before calling
        /// Toolbar_BlockingClicked makes that handler go straight to ExitPopup instead of the
        /// save-or-discard dialog, so the stored message is reported and the page closes.
        /// </summary>
        internal void ProcessUpdatedCard(Api<DebitCardResponse> message,DebitCardResponse response)
        {
            _vm.IsSaveButtonEnabled = false;
            StopLoading();
            Toolbar_BlockingClicked(null, null);
        }

        private void SetLimitButton_BlockingClicked(object sender,EventArgs e)
        {
            // Forwards to the view model, which handles the limit dialog.
            _vm.SetLimitButton_BlockingClicked(sender,e); 
        }

        private async void SaveAndUpdateButton_BlockingClicked(object sender, EventArgs e)
        {
            // Asks for confirmation using the title and body built by the view model. Only
            // Accepted is handled, so cancelling leaves the page and its edits unchanged.
            SytadorDialogPage woodPopUpPage = new SytadorDialogPage(_vm.SaveTitleStack(),_vm.SaveBodyStack(),DebitCardResources.SaveText,DebitCardResources.CancelText);
            woodPopUpPage.Accepted += (object a, SytadorDialogEventArgs c) => { SaveAction(); }; 
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(woodPopUpPage);
        } 

        private async void SaveAction()
        {
            // The international-unblock preference is written to Settings only when the view model
            // holds a value, and this happens before the request is built.
            if (_vm.IsShowInternationalUnBlocked.HasValue){
                Settings.ShowInternationalUnBlock = _vm.IsShowInternationalUnBlocked.Value;
            }
                // The view model turns the current restrictions and limit into a ready request.
                DebitCardManagementRequest request = _vm.SetRestrictions(); 
                LoadingPageTitle.Title = DebitCardResources.UpdatingCardText + " - " + selectedCard.CardNumber;
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                // Set before the call, since ProcessUpdatedCard exits the page with this message
                // and a failure clears it.
                sToastMessage = _vm.CardUpdatedMessage;
                await client.ManageDebitCard(ProcessUpdatedCard, request); 
        }

        private async void Toolbar_BlockingClicked(object sender, EventArgs e)
        {
            // With unsaved changes, Save runs SaveAction, and the page closes only after the
            // success callback. Discard runs ExitPopup with the current message, which is empty
            // unless an update request has already been started.
            if (_vm.IsSaveButtonEnabled)
            {
                SytadorDialogPage woodPopUpPage = new SytadorDialogPage(_vm.CancelChangeTitleStack(),_vm.CancelChangeBodyStack(),DebitCardResources.SaveText,DebitCardResources.DiscardChangesText);
                woodPopUpPage.Accepted += (object a, SytadorDialogEventArgs c) => { SaveAction(); };
                woodPopUpPage.Exited += (object a, SytadorDialogEventArgs c) => { ExitPopup(); };
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(woodPopUpPage);
            }
            else
            {
                ExitPopup();
            }
        }

        private async void ExitPopup()
        {
            // Because OnCardUpdated fires only once, reaching here again after an earlier report
            // just pops the page.
            OnCardUpdated(new DebitCardManagementUpdatedArg(sToastMessage));
            await Navigation.PopModalAsync(App.IsAnimationEnabled);
        }
        #endregion
        /// <summary>
        /// Hides the shared loading page that is shown before each update request; it is called on
        /// both the success path and the error path.
        /// </summary>
        public void StopLoading()
        { 
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

        /// <summary>
        /// Error callback from DebitCardClient: it clears the pending message, so a later exit
        /// reports nothing, and hides the loading page while leaving this page open with its edits.
        /// </summary>
        public void OnApiGeneralError(Api<DebitCardResponse> message, DebitCardResponse response)
        {
            sToastMessage = string.Empty;
            StopLoading();
        }

    }
}
