/*
 * Dialog page offering accept and cancel taps; each handler raises the matching dialog event with
 * an empty string payload, then closes the page.
 */
using System;

using RalreLia.Controls;

namespace RalreLia.Authentication.ForgotPassword
{
    public partial class ForgotPasswordLogoutPage : RalreLia.Controls.SytadorDialogPage {
        public ForgotPasswordLogoutPage() 
        {
            InitializeComponent();   
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            // The event is raised before CloseUp, so subscribers are notified ahead of the close.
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
