/*
 * Two-button dialog page with optional body text: each tap handler reports its result to the base
 * dialog with an empty payload, then closes the page.
 */
using System;
using RalreLia.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelAddEmailPage : SytadorDialogPage
    {
        public CancelAddEmailPage()
        {
            InitializeComponent();
        }

        public CancelAddEmailPage(string _bodyText)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the bodyText element from the XAML.
            bodyText.Text = _bodyText;
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            OnAccepted(new SytadorDialogEventArgs(string.Empty));
            // The result event is raised before the page closes.
            CloseUp();
        }

        public void CancelHandle_Tapped(object sender, EventArgs e)
        {
            OnCanceled(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }
    }
}
