/*
 * View model for a screen that shows an SMS message header and a Done button. The constructor
 * builds the header once as a single FormattedString from resource text. Plain and bold spans
 * alternate, and one underlined green span opens a link when tapped. The result is published
 * through SMSTextHeader for binding. Done pops the current page, so the owning page must pass in
 * its INavigation through SetNavigation before the command can run.
 */
using Core.Contacts.vNext;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Authentication.ContactInformation
{
    public class ContactInfoSMSLandingViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned by SetNavigation, or directly since it is public; DoneCommandExecuted
        /// dereferences it, so it must be set before Done is pressed.
        /// </summary>
        public INavigation _nav;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this with no
        /// argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        ICommand _doneComamnd;
        public ICommand DoneCommand
        {
            get { return _doneComamnd; }
            set
            {
                // Assigning the same command instance again raises no notification.
                if (object.Equals(_doneComamnd, value))
                {
                    return;
                }

                _doneComamnd = value;
                OnPropertyChanged();
            }
        }

        private string _SMSText;
        public string SMSText
        {
            get { return _SMSText; }
            set
            {
                if (string.Equals(_SMSText, value))
                {
                    return;
                }

                _SMSText = value;
                OnPropertyChanged();
            }
        }

        private FormattedString _SMSTextHeader;
        public FormattedString SMSTextHeader
        {
            get { return _SMSTextHeader; }
            set
            {
                if (SMSTextHeader == value)
                {
                    return;
                }

                _SMSTextHeader = value;
                OnPropertyChanged();
            }
        }

        public ContactInfoSMSLandingViewModel()
        {
            // Spans are added in display order: plain, bold, plain, bold, bold, plain, the link,
            // then a closing plain span. Reordering the Add calls reorders the sentence.
            DoneCommand = new Command(DoneCommandExecuted);
            var formattedText = new FormattedString();

            formattedText.Spans.Add(new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader
            });
            formattedText.Spans.Add(new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_01,
                FontAttributes = FontAttributes.Bold
            });
            formattedText.Spans.Add(new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_02
            });
            formattedText.Spans.Add(new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_03,
                FontAttributes = FontAttributes.Bold
            });
            formattedText.Spans.Add(new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_04,
                FontAttributes = FontAttributes.Bold
            });
            formattedText.Spans.Add(new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_05
            });


            var hyperLink = new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_06,
                TextColor = StyleHelper.ButtonGreen,
                TextDecorations = TextDecorations.Underline,
            };


            // Only the link span carries a gesture, so a single tap there fires
            // HyperlinkTap_Tapped and the rest of the text is not tappable.
            var hyperLinkGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };

            hyperLinkGesture.Tapped += HyperlinkTap_Tapped;

            hyperLink.GestureRecognizers.Add(hyperLinkGesture);
            formattedText.Spans.Add(hyperLink);
            formattedText.Spans.Add(new Span()
            {
                Text = SecurityResources.ContactInformationSMSHeader_07
            });
            // Goes through the property setter so the change notification runs; nothing in this
            // class rebuilds the header afterwards.
            SMSTextHeader = formattedText;
        }

        private void HyperlinkTap_Tapped(object sender, EventArgs e)
        {
            // Opens the URL stored in the _06_Link resource, which is the target of the underlined
            // ContactInformationSMSHeader_06 text.
            Helpers.URLLabelHelper.ProcessUrl(SecurityResources.ContactInformationSMSHeader_06_Link, "");
        }

        void DoneCommandExecuted(object obj)
        {
            // Pops without animation and does not await the returned task.
            this._nav.PopAsync(false);
        }


        public void SetNavigation(INavigation nav)
        {
            _nav = nav;
        }
    }
}
