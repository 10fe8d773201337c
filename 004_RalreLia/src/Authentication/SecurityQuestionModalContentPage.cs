/*
 * Base page for security challenge screens. It sets the title and a light gray background and adds
 * one toolbar item, which asks for confirmation and logs out the session. IsWesternUnion raises a
 * change only when it really changes, and the challenge view model reads it.
 */
using System;

using Xamarin.Forms;

using RalreLia.Helpers;

using Markdig;
using Markdig.Syntax;

using Microsoft.AppCenter.Analytics;

using RalreLia.Services;
using RalreLia.CustomRenderers;
using Rg.Plugins.Popup.Pages;
using RalreLia.Controls;

namespace RalreLia.Authentication {
    public class SecurityQuestionModalContentPage : ContentPage {
        bool _IsWesternUnion;

        public bool IsWesternUnion {
            get { return _IsWesternUnion; }
            set {
                if (_IsWesternUnion == value)
                    return;
                _IsWesternUnion = value;
                OnPropertyChanged(nameof(IsWesternUnion));
            }
        }

        public SecurityQuestionModalContentPage() {
            Title = AuthResource.SecurityChallenge;
            this.BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground);

            string iconColor = "X";

            if (Device.RuntimePlatform == Device.Android)
                iconColor = "X";

            ToolbarItems.Add(new ToolbarItem {
                Text = iconColor,
                StyleId = "CancelChallenge",
            });


            // The item was added just above on a new page, so index 0 is that item. DisplayAlert
            // returns true only for the accept button, whose text is the title resource. Logout is
            // given a null page.
            ToolbarItems[0].Clicked += async (object sender,EventArgs e) => {
                if (await DisplayAlert(AuthResource.MessageBox_LogOutSession_Title,
                   AuthResource.MessageBox_LogOutSession_Message, AuthResource.MessageBox_LogOutSession_Title,
                   AuthResource.MessageBox_LogOutSession_Cancel)) {
                    AuthenticationClient account = new AuthenticationClient(null);
                    await account.Logout();
                }
            };
        }
    }
}
