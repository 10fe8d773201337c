/*
 * Shows an error dialog whose title and message come from its markup unless non-blank strings are
 * passed in, and accepts and closes it on a tap.
 */
using System;

using RalreLia.Controls;
using RalreLia.CustomRenderers;

using Xamarin.Forms;

namespace RalreLia.Authentication.ContactInformation
{
    public partial class EmailAlreadyExistPage : SytadorDialogPage
    {
        public EmailAlreadyExistPage()
        {
            InitializeComponent();
        }

        public EmailAlreadyExistPage(string sText)
        {
            InitializeComponent();
            // Null or whitespace text leaves the markup's message in place; the labels exist only
            // after InitializeComponent runs.
            if (!string.IsNullOrWhiteSpace(sText))
            {
                this.errorMessage.Text = sText;
            }
        }

        public EmailAlreadyExistPage(string sTitle, string sText)
        {
            InitializeComponent();
            if (!string.IsNullOrWhiteSpace(sTitle))
            {
                this.errorTitle.Text = sTitle;
            }

            if (!string.IsNullOrWhiteSpace(sText))
            {
                this.errorMessage.Text = sText;
            }
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            // Acceptance is raised with an empty string before the dialog closes.
            this.OnAccepted(new RalreLia.Controls.SytadorDialogEventArgs(string.Empty));
            this.CloseUp();
        }
    }
}
