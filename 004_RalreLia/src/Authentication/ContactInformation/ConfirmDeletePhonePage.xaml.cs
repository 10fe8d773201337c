/*
 * Confirmation dialog for deleting a customer phone number. The constructor shows the number and a
 * message chosen by verification state. Each tap handler raises accepted or canceled with
 * empty-string args, then calls CloseUp.
 */
using System;

using Xamarin.Forms;
using Plugin.Fingerprint;
using RalreLia.CustomRenderers;
using Core;
using Core.Contacts.vNext;
using RalreLia.Controls;

namespace RalreLia.Authentication.ContactInformation
{
    public partial class ConfirmDeletePhonePage : SytadorDialogPage
    {
        public ConfirmDeletePhonePage(IPhoneNumber _customerPhoneNumber)
        {
            InitializeComponent();
            phoneNumber.Text = _customerPhoneNumber.FormattedNumber;
            // A non-null VerifiedOn selects the SMS delete wording; otherwise the non-SMS wording
            // is shown.
            phoneDeleteText.Text = (_customerPhoneNumber.VerifiedOn != null) ? PreferencesResources.PhoneSMSDeleteMessageText : PreferencesResources.PhoneNonSMSDeleteMessageText;
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            // The accepted event fires before CloseUp, so listeners handle the confirmation first.
            OnAccepted(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }

        public void CancelHandle_Tapped(object sender, EventArgs e)
        {
            OnCanceled(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }
    }
}
