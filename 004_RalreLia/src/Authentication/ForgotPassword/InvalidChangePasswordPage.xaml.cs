/*
 * Shows a dialog page whose tap handler reports acceptance and then closes the dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using System.Runtime.CompilerServices;

namespace RalreLia.Authentication.ForgotPassword
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvalidChangePasswordPage : Controls.SytadorDialogPage
    {

		public InvalidChangePasswordPage()
		{
			InitializeComponent();
		}

		public void Handle_Tapped(object sender, EventArgs e)
        {
			// Acceptance is reported before CloseUp is called, with an empty string as the result.
			OnAccepted(new Controls.SytadorDialogEventArgs(string.Empty));

			CloseUp();
        }

    }
}
