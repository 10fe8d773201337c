/*
 * Shows the credit-score error state: a tappable gauge image, a message with the customer-care
 * number as a link, and two commands for retrying and showing details. The two commands are stored
 * as bindable properties and copied onto the XAML controls updateCommand and showDetails once in
 * the constructor and again whenever either property changes. Because the constructor copies them
 * before any binding applies, the later copies in OnPropertyChanged are what hand bound commands
 * to the controls.
 */
using System.Windows.Input;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditScoreTrackerError : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(CreditScoreTrackerInitial));
        public static readonly BindableProperty DetailsCommandProperty = BindableProperty.Create("DetailsCommand", typeof(ICommand), typeof(CreditScoreTrackerInitial));

        public AsyncCommand Command
        {
            get => (AsyncCommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                { return; }
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public AsyncCommand DetailsCommand
        {
            get => (AsyncCommand)GetValue(DetailsCommandProperty);
            set
            {
                if (Equals(DetailsCommand, value))
                { return; }
                SetValue(DetailsCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public CreditScoreTrackerError()
        {
            InitializeComponent();

            updateCommand.Command = Command;
            showDetails.Command = DetailsCommand;

            URLLabel ds = new URLLabel() { HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions=LayoutOptions.CenterAndExpand, Style = StyleHelper.CardDetailsContent, AutomationId = AutomationLabelResources.Accounts_CreditScore_ServerErrorMessage };
            // The link covers the phone-number text where it appears inside the message, found
            // with a culture-aware search; for example, a number starting at character 20 with 12
            // characters gives Start 20 and Length 12. If the number is not in the message,
            // IndexOf gives -1.
            ds.UrlContent = new UrlClickableContent { Content = CreditScoreResources.CreditScoreExceptionCustomerServiceInlineErrorMessageText, Links = new System.Collections.Generic.List<UrlRange> { new UrlRange { Link = CreditScoreResources.CreditScoreCustomerCarePhoneNumberText, Start = CreditScoreResources.CreditScoreExceptionCustomerServiceInlineErrorMessageText.IndexOf(CreditScoreResources.CreditScoreCustomerCarePhoneNumberText, System.StringComparison.CurrentCulture), Length = CreditScoreResources.CreditScoreCustomerCarePhoneNumberText.Length } } };
            ds.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            ErrorStack.Children.Add(ds);
            try
            {
                // Spanish cultures get the Spanish gauge image and all others get the default one.
                // Any exception, such as a null AppResources.Culture, falls through to the default
                // image.
                CreditScore.Source = AppResources.Culture.TwoLetterISOLanguageName == "es" ? ImageSource.FromFile(Constants.ScoreGaugeBGErrorTapToRetry_esImage) : ImageSource.FromFile(Constants.ScoreGaugeBGErrorTapToRetryImage);
            }
            catch
            {
                CreditScore.Source = ImageSource.FromFile(Constants.ScoreGaugeBGErrorTapToRetryImage);
            }
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // SetValue raises this override with the bindable property's name, so values set
            // through XAML bindings reach the inner controls as well as values set through the
            // setters.
            if (propertyName == CommandProperty.PropertyName)
            {
                updateCommand.Command = Command;
            }
            else if (propertyName == DetailsCommandProperty.PropertyName)
            {
                showDetails.Command = DetailsCommand;
            }
        }
    }
}
