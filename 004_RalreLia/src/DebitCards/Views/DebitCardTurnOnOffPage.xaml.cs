/*
 * Shows a confirmation dialog that turns one debit card on or off, with title and body chosen by
 * the card's InitialState, where true means the card is currently off. Accepting builds a
 * DebitCardManagementRequest, shows a loading page and sends the request through DebitCardClient.
 * The ProcessUpdatedCard callback then hides the loading page, raises OnAccepted with toast text
 * naming the card and closes the dialog. Cancelling raises OnCanceled with empty text and closes.
 */
using Bank.Online.DebitCards;
using System;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.ViewModels;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.DebitCards.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebitCardTurnOnOffPage : SytadorDialogPage
    {
        private readonly BaseDebitCardViewModel.UserDebitCards selectedCard;
        /// <summary>
        /// A card that is on (InitialState false) gets the turn-off title, and a card that is off
        /// gets the turn-on title.
        /// </summary>
        private string CardStateText =>
            !selectedCard.InitialState ? DebitCardResources.TurnCardOffText : DebitCardResources.TurnCardOnText;

        private readonly string CardOnOffMessage;
        /// <summary>
        /// Formats the chosen resource with the card number; a card that is off, which this dialog
        /// turns on, gets the on message.
        /// </summary>
        private string CardOnOffToastTitle =>
            String.Format(selectedCard.InitialState ?
                DebitCardResources.DebitCardOnToastMessage :
                DebitCardResources.DebitCardOffToastMessage, selectedCard.CardNumber);

        public DebitCardTurnOnOffPage(BaseDebitCardViewModel.UserDebitCards _SelectedCard, string _CardOnOffMessage, string _CardStateText)
        {
            selectedCard = _SelectedCard;
            CardOnOffMessage = _CardOnOffMessage;
            // The inserts must follow InitializeComponent, which creates mainStack; indexes 0 and
            // 1 put the title and body above the markup's own children.
            InitializeComponent();

            this.mainStack.Children.Insert(0, TurnCardOnOffTitleStack());
            this.mainStack.Children.Insert(1, TurnCardOnOffBodyStack());
            AcceptButton.Text = _CardStateText;
        }

        private StackLayout TurnCardOnOffTitleStack()
        {
            return DialogTitleStack(CardStateText);
        }

        public StackLayout TurnCardOnOffBodyStack()
        {
            AppLabel labelMessage1 = GetTurnOffMessageText();

            AppLabel labelMessageDisclaimer = new AppLabel
            {
                Style = StyleHelper.LookupSelectionLabelText,
                Text = DebitCardResources.TermsAndConditionDisclaimerText
            };

            AppLabel labelMessage2 = new AppLabel
            {
                Style = StyleHelper.LookupSelectionLabelText,
                Text = DebitCardResources.TurnCardOnMessageText
            };

            AppLabel labelOnOffMessage = new AppLabel
            {
                Style = StyleHelper.LookupSelectionLabelText,
                Text = CardOnOffMessage
            };

            StackLayout stack = new StackLayout
            {
                Spacing = 20,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(30, 5, 30, 30)
            };

            // Turning on shows the fixed turn-on text and the caller's message; turning off shows
            // the two-span warning and the terms disclaimer. All four labels are built either way.
            if (selectedCard.InitialState)
            {
                stack.Children.Add(labelMessage2);
                stack.Children.Add(labelOnOffMessage);
            }
            else
            {
                stack.Children.Add(labelMessage1);
                stack.Children.Add(labelMessageDisclaimer);
            }

            return stack;
        }
        
        private AppLabel GetTurnOffMessageText()
        {
            // The second span is bold at size 14, so TextB stands out from TextA within the same
            // label.
            AppLabel label = new AppLabel { Style = StyleHelper.LookupSelectionLabelText };

            FormattedString display = new FormattedString();
            display.Spans.Add(new Span
            {
                Text = DebitCardResources.TurnCardOffMessageTextA
            });
            display.Spans.Add(new Span
            {
                Text = DebitCardResources.TurnCardOffMessageTextB,
                FontSize = 14,
                FontFamily = AppFont.Bold
            });
            label.FormattedText = display;

            return label;
        }

        private StackLayout DialogTitleStack(string sText)
        {
            var sLabelStyle = StyleHelper.DialogTitleDarkGrayLabel;
            var spacing = 20;
            // Screens narrower than 400 units get the smaller title style and 15 instead of 20 for
            // the side padding.
            if (App.ScreenSize.Width < 400)
            {
                sLabelStyle = StyleHelper.DialogTitleDarkGray20ptLabel;
                spacing = 15;
            }

            StackLayout stack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(spacing, 30, spacing, 10)
            };
            stack.Spacing = 0;

            stack.Children.Add(new AppLabel
            {
                Text = sText,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = sLabelStyle
            });

            stack.AutomationId = AutomationLabelResources.ManageDebitCard_Popup;
            return stack;
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            // All is true when the card is currently on and false when it is off; Nonce and
            // Reference come from the card passed to the constructor.
            DebitCardManagementRequest newRequest = new DebitCardManagementRequest
            {
                Nonce = selectedCard.Card.Nonce,
                Card = selectedCard.Card.Reference,
                All = !selectedCard.InitialState
            };
            LoadingPageTitle.Title = DebitCardResources.UpdatingCardText + " - " + selectedCard.CardNumber;
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            // The client receives this page and calls ProcessUpdatedCard when the request
            // completes; the loading page stays up until then.
            DebitCardClient client = new DebitCardClient(this);
            client.ManageDebitCard(ProcessUpdatedCard, newRequest, false);
        }

        private void ProcessUpdatedCard(Api<DebitCardResponse> message, DebitCardResponse response)
        {
            // Runs as the client's callback; neither argument is read, so hiding the loading page,
            // the accept event and closing happen whatever the response holds.
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
            LoadingPageTitle.Title = string.Empty;
            OnAccepted(new SytadorDialogEventArgs(this.CardOnOffToastTitle));
            CloseUp();
        }

        public void CancelHandle_Tapped(object sender, EventArgs e)
        {
            // Cancelling passes empty text, so no toast title reaches the caller.
            OnCanceled(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }
    }
}
