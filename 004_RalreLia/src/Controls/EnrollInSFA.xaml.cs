/*
 * Shows an enrollment control whose click handler opens the full site address from
 * PaymentResources in the device's browser.
 */
using System;

using Xamarin.Forms;
using RalreLia.Helpers;

namespace RalreLia.Controls
{
    public partial class EnrollInSFA : StackLayout
    {
        public EnrollInSFA()
        {
            InitializeComponent();

        }

        public void Handle_Clicked(object sender, EventArgs e)
        {
            OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
        }

    }
}
