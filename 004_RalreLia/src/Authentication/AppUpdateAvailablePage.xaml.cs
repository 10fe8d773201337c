/*
 * Code-behind for a two-choice popup: one tap handler reports acceptance and the other reports
 * cancellation to the SytadorDialogPage base, each with an empty-string payload, and both then
 * close the popup.
 */
using System;
using Markdig;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using RalreLia.CustomRenderers;
using RalreLia.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppUpdateAvailablePage : SytadorDialogPage
    {
        public AppUpdateAvailablePage()
        {
            this.InitializeComponent();
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            // The result is raised before CloseUp, the same order the cancel handler uses.
            this.OnAccepted(new SytadorDialogEventArgs(string.Empty));
            this.CloseUp();
        }

        void CancelHandle_Tapped(object sender, EventArgs e)
        {
            this.OnCanceled(new SytadorDialogEventArgs(string.Empty));
            this.CloseUp();
        }

    }
}
