/*
 * Error dialog that shows a title and a message, then reports acceptance and closes itself when
 * tapped.
 */
using System;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    public partial class ContactInforErrorPage : SytadorDialogPage
	{

        public ContactInforErrorPage()
        {
            InitializeComponent();

            titleLabel.Text = SecurityResources.GeneralErrorTitleText;
            errorMessage.Text = SecurityResources.GeneralErrorTitleText;
           
        }

        public ContactInforErrorPage(string sTitle, string sText)
        {
            InitializeComponent();

            // A null, empty or whitespace-only argument leaves that label with the text the markup
            // gave it.
            if (!string.IsNullOrWhiteSpace(sTitle))
                titleLabel.Text = sTitle;
            if (!string.IsNullOrWhiteSpace(sText))
                errorMessage.Text = sText;
        }

        public void Handle_Tapped(object sender, EventArgs e)
        {
            // Acceptance is raised with an empty string as its result before the dialog closes.
            OnAccepted(new SytadorDialogEventArgs(string.Empty));
            CloseUp();
        }

    }
}
