/*
 * A content view for a credit score error state, with a details button and a message whose
 * embedded phone number is a tappable link. The button's command follows the bindable
 * DetailsCommand property: it is copied at construction and copied again whenever that property
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Controls
{
    public partial class CreditScoreTrackerErrorCodeFour : ContentView
    {
        public static readonly BindableProperty DetailsCommandProperty = BindableProperty.Create("DetailsCommand", typeof(ICommand), typeof(CreditScoreTrackerInitial), null, BindingMode.OneWay);

        public AsyncCommand DetailsCommand
        {
            get
            {
                return (AsyncCommand)GetValue(DetailsCommandProperty);
            }
            set
            {
                // Returning on an equal value skips SetValue and the extra change notification.
                if (Equals(DetailsCommand, value))
                {
                    return;
                }

                SetValue(DetailsCommandProperty, value);
                OnPropertyChanged(nameof(DetailsCommand));
            }
        }

        public CreditScoreTrackerErrorCodeFour()
        {
            InitializeComponent();
            // At construction DetailsCommand still holds its null default, so the button has no
            // command until the property is set.
            showDetails.Command = DetailsCommand;

            URLLabel insufficientHistory = new URLLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.CreditScore_InsufficientHistoryContactInfo,
                UrlContent = new UrlClickableContent()
                {
                    Content = CreditScoreResources.CreditScoreInsufficentHistoryMessageLinkText,
                    Links = new List<UrlRange>()
                    {
                        new UrlRange()
                        {
                            // The link covers only the phone number inside the message. For
                            // example, if the number starts at character 40 and is 12 characters
                            // long, the tappable span is characters 40 through 51.
                            Link = CreditScoreResources.CreditScoreDisclaimerPhoneNumberText,
                            Start = CreditScoreResources.CreditScoreInsufficentHistoryMessageLinkText.IndexOf(CreditScoreResources.CreditScoreDisclaimerPhoneNumberText, StringComparison.CurrentCulture),
                            Length = CreditScoreResources.CreditScoreDisclaimerPhoneNumberText.Length
                        }
                    }
                }
            };
            // Taps on the link go to the shared URL label handler.
            insufficientHistory.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            ErrorStack.Children.Add(insufficientHistory);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // A binding sets the value through SetValue rather than the CLR setter, and SetValue
            // also raises this override, so the button still picks up the bound command.
            if (propertyName == DetailsCommandProperty.PropertyName)
            {
                showDetails.Command = DetailsCommand;
            }
        }
    }
}
