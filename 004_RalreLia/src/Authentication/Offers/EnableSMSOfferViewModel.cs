/*
 * Builds a styled, partly tappable header text for an SMS offer screen and exposes it through a
 * bindable property. The constructor assembles a FormattedString from resource strings, mixing
 * plain spans with bold 12-point spans. It then appends a green underlined span whose single tap
 * opens a link taken from the resources, followed by a closing plain span. Assigning the result to
 * SMSTextHeader raises PropertyChanged so that a bound label can pick it up.
 */
using System.Runtime.CompilerServices;
using RalreLia.Helpers;
using System.ComponentModel;
using Xamarin.Essentials;
using RalreLia.Services;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using System;
using RalreLia.CustomRenderers;
using Enterprise;

namespace RalreLia.Authentication.Offers
{
    public class EnableSMSOfferViewModel : INotifyPropertyChanged
    {

        public INavigation _nav;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is passed; the setter
        /// below passes it explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        FormattedString smsTextHeader;
        public FormattedString SMSTextHeader
        {
            get
            {

                return smsTextHeader;
            }
            set
            {
                // Skips the notification when the new value equals the current one; object.Equals
                // also copes with a null current value.
                if (object.Equals(smsTextHeader, value))
                {
                    return;
                }

                smsTextHeader = value;
                OnPropertyChanged("SMSTextHeader");

            }
        }


        public EnableSMSOfferViewModel()
        {

            FormattedString SMSHeader = new FormattedString();

            SMSHeader.Spans.Add(new Span { Text = PreferencesResources.SMSOfferHeader_0 });
            SMSHeader.Spans.Add(new Span { Text = PreferencesResources.SMSOfferHeader_1, FontAttributes = FontAttributes.Bold, FontSize = 12 });
            SMSHeader.Spans.Add(new Span { Text = PreferencesResources.SMSOfferHeader_2});

            // Span order is display order, so the offer text runs straight into the
            // contact-information pieces.
            SMSHeader.Spans.Add(new Span { Text = SecurityResources.ContactInformationSMSHeader});
            SMSHeader.Spans.Add(new Span { Text = SecurityResources.ContactInformationSMSHeader_01, FontAttributes = FontAttributes.Bold, FontSize = 12 });
            SMSHeader.Spans.Add(new Span { Text = SecurityResources.ContactInformationSMSHeader_02 });
            SMSHeader.Spans.Add(new Span { Text = SecurityResources.ContactInformationSMSHeader_03,FontAttributes = FontAttributes.Bold, FontSize  = 12});
            SMSHeader.Spans.Add(new Span { Text = SecurityResources.ContactInformationSMSHeader_04, FontAttributes = FontAttributes.Bold, FontSize = 12 });
            SMSHeader.Spans.Add(new Span { Text = SecurityResources.ContactInformationSMSHeader_05 });


            var hyperlink = new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_06,
                TextColor = StyleHelper.ButtonGreen,
                TextDecorations = TextDecorations.Underline
            };


            // The recognizer is attached to the span itself, so only taps on the link text reach
            // HyperlinkTap_Tapped.
            var tapGestureRecognizer = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            tapGestureRecognizer.Tapped += HyperlinkTap_Tapped;
            hyperlink.GestureRecognizers.Add(tapGestureRecognizer);


            SMSHeader.Spans.Add(hyperlink);

            SMSHeader.Spans.Add(new Span { Text = SecurityResources.ContactInformationSMSHeader_07 });

            // Set through the property rather than the field so PropertyChanged fires for any
            // listener already attached.
            SMSTextHeader = SMSHeader;
        }

        
        void HyperlinkTap_Tapped(object sender, EventArgs e)
        {
            // Opens the link stored in the resources, not the visible span text.
            URLLabelHelper.ProcessUrl(SecurityResources.ContactInformationSMSHeader_06_Link, "", false, false,false);
        }

      
    }
}
