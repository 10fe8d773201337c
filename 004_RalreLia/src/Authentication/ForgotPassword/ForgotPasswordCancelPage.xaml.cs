/*
 * A confirmation dialog page with two tap handlers: one signals acceptance and the other
 * cancellation, each passing an empty string in its event arguments, then both close the dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.Controls;

namespace RalreLia.Authentication.ForgotPassword
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordCancelPage : SytadorDialogPage
    {
        public ForgotPasswordCancelPage ()
        {
            InitializeComponent ();
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            // Listeners are notified before CloseUp is called.
            OnAccepted(new SytadorDialogEventArgs(String.Empty));
            CloseUp();
        }

        public void CancelHandle_Tapped(object sender, EventArgs e)
        {
            OnCanceled(new SytadorDialogEventArgs(String.Empty));
            CloseUp();
        }
    }
}
