/*
 * Dialog code-behind whose two tap handlers report the user's choice, accepted or canceled, with
 * an empty string payload and then close the dialog.
 */
using System;
using RalreLia.Helpers;
using RalreLia.Controls;
using Xamarin.Forms;

namespace RalreLia.Authentication.ForgotPassword
{
    public partial class ChangePasswordCancelPage : SytadorDialogPage
    {
        public ChangePasswordCancelPage()
        {
            InitializeComponent();
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            // The result event is raised before CloseUp is called, in both handlers.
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
