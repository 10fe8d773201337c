/*
 * Checks the access code entered on the security-challenge response screen and, if one is present,
 * moves on to review-and-send. Setting the error text also sets its visibility flag, so validation
 * only has to assign or clear the text.
 */
using System;
using RalreLia.Helpers;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewModels
{
    public class SendMoneySecurityChallengeResponseViewModel : BaseWesternUnionViewModel
    {
        private String _AccessCode;
        private String _AccessCodeErrorText;
        private bool _IsAccessCodeErrorTextVisible;

        public String AccessCode
        {
            get { return _AccessCode; }
            set
            {
                if (string.Equals(_AccessCode, value, StringComparison.Ordinal)) return;

                _AccessCode = value;
                OnPropertyChanged();
            }
        }

        public String AccessCodeErrorText
        {
            get { return _AccessCodeErrorText; }
            set
            {
                if (string.Equals(_AccessCodeErrorText, value, StringComparison.Ordinal)) return;

                _AccessCodeErrorText = value;
                // Visibility is set before the text notification, so any non-empty message shows
                // and an empty or null one hides the label.
                IsAccessCodeErrorTextVisible = !String.IsNullOrEmpty(_AccessCodeErrorText);
                OnPropertyChanged();
            }
        }

        public bool IsAccessCodeErrorTextVisible
        {
            get { return _IsAccessCodeErrorTextVisible; }
            set
            {
                if (_IsAccessCodeErrorTextVisible == value) return;

                _IsAccessCodeErrorTextVisible = value;
                OnPropertyChanged();
            }
        }

        public SendMoneySecurityChallengeResponseViewModel(INavigation nav) : base(nav)
        {
            
        }

        /// <summary>
        /// Clearing the text also hides the error label through the setter.
        /// </summary>
        public override void ResetErrorText()
        {
            AccessCodeErrorText = String.Empty;
        }

        /// <summary>
        /// Earlier errors are cleared first. A code that WUHelper treats as empty or default shows
        /// the required-field message and stops here; any other value goes to review and send.
        /// </summary>
        public async void ContinueButton_BlockingClicked(object sender, EventArgs e)
        {
            ResetErrorText();

            if (WUHelper.IsEmptyOrDefault(AccessCode))
            {
                AccessCodeErrorText = WesternUnionResources.AccessCodeRequired;
                return;
            }

            await _nav.PushAsyncSingle(new SendReviewAndSendPage());
        }
    }
}
