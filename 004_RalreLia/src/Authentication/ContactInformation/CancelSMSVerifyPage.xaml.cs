/*
 * Code-behind for a two-choice dialog whose tap handlers report accept or cancel with an empty
 * payload, then call CloseUp.
 */
using RalreLia.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelSMSVerifyPage : SytadorDialogPage
	{
        public CancelSMSVerifyPage ()
		{
			InitializeComponent();
		}
        public void Handle_Tapped(object sender, System.EventArgs e)
        {
            // The payload is empty because the dialog reports only which choice was tapped.
            OnAccepted(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }
        public void CancelHandle_Tapped(object sender, System.EventArgs e)
        {
            OnCanceled(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }
    }
}
