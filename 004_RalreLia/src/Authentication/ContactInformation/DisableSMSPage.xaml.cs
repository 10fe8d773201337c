/*
 * Shows a phone number in a popup dialog and lets the user disable SMS for it. Tapping confirm
 * sends a disable request for the stored phone's Id, with a completion callback that raises the
 * accepted event carrying the displayed number and then closes the dialog. Tapping cancel raises
 * the canceled event with an empty string and closes.
 */
using System;
using System.Threading.Tasks;
using Core.Contacts.vNext;
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Controls;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisableSMSPage : SytadorDialogPage
    {
        private IPhoneNumber phone;
        public DisableSMSPage()
        {
            InitializeComponent();

            // Placeholder text; this constructor leaves phone null.
            PhoneNumber.Text = "(000) 000-0000";
        }

        public DisableSMSPage(IPhoneNumber _phone)
        {
            InitializeComponent();
            PhoneNumber.Text = _phone.FormattedNumber;
            // Kept so Handle_Tapped can send its Id in the disable request.
            phone = _phone;
        }

        public async void Handle_Tapped(object sender, EventArgs e)
        {
            var c = new ContactInfoClient(this);
            // The page passes itself to the client; the dialog closes only when the completion
            // callback runs.
            await c.DisableSMSNumber(DisablePhoneNumberOperationComplete, this.phone.Id, null);
        }

        private Task DisablePhoneFailure(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, PhoneNumberAnomaly response)
        {
            OnCanceled(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
            return AnomalyHelper.CatchAnomaly(response, "DisablePhone API Failure");
        }

        private Task DisablePhoneNumberOperationComplete(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            // Listeners receive the number's displayed text, not the phone object.
            OnAccepted(new SytadorDialogEventArgs(PhoneNumber.Text));
            CloseUp();
            return Task.CompletedTask;
        }

        public void CancelHandle_Tapped(object sender, EventArgs e)
        {
            OnCanceled(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }
    }
}
