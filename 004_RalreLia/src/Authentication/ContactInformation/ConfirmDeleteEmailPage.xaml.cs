/*
 * Dialog page that asks the user to confirm deleting an email address. It shows the address and a
 * message chosen by whether the address is verified. A tap on either button raises the accepted or
 * canceled event with an empty payload, then closes the dialog.
 */
using System;
using Core.Contacts.vNext;
using RalreLia.Controls;
using RalreLia.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmDeleteEmailPage : SytadorDialogPage
    {
        public ConfirmDeleteEmailPage(IEmailAddress _emailAddress)
        {
            InitializeComponent();
            emailAddress.Text = _emailAddress.Address;
            // Any non-null VerifiedOn counts as verified, whatever its value, and selects the
            // verified-email warning text.
            if (_emailAddress.VerifiedOn != null) 
            {
                messageText.Text = PreferencesResources.DeleteVerifiedEmailDialogText;
            } 
            else 
            {
                messageText.Text = PreferencesResources.DeleteEmailDialogText;
            }
        }

        public void Handle_Tapped(System.Object sender, System.EventArgs e)
        {
            // Accepted is raised before CloseUp, with an empty string as the event's value.
            OnAccepted(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }

        public void CancelHandle_Tapped(System.Object sender, System.EventArgs e)
        {
            OnCanceled(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }
    }
}
