/*
 * A nearly transparent placeholder modal that runs the new-user enrollment flow for card
 * management and reports the outcome through Exited. On first appearance it shows a
 * DebitCardNewUserPage popup. If the user chooses to get started, it opens a terms page and waits
 * for a Boolean on the "Debit Card Terms" message. Every outcome ends in ExitNewUser, which raises
 * Exited and then pops this page. bEventFired keeps Exited to a single firing. bOneTime stops the
 * popup from being pushed again on later appearances, except after the FAQ is shown.
 */
using System;
using System.Threading.Tasks;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;


namespace RalreLia.DebitCards.Views
{
    public class DebitCardEnrollNewUserEventArgs : EventArgs
    {
        public bool Accepted { get; set; }

        public DebitCardEnrollNewUserEventArgs(bool accepted)
        {
            this.Accepted = accepted;
        }
    }

    public class DebitCardEnrollNewUserPage : ContentPage
    {
        private bool bEventFired;    
        public event DebitCardEnrollNewUserDelegate Exited;

        private bool bOneTime;

        /// <summary>
        /// The flag is set before the handlers are invoked, so a second exit path cannot raise
        /// Exited again. With no subscribers nothing is raised and the flag stays false.
        /// </summary>
        protected virtual void OnExited(DebitCardEnrollNewUserEventArgs e)
        {
            if (Exited != null && bEventFired == false)
            {
                bEventFired = true;
                Exited(this, e);
            }
        }


        public DebitCardEnrollNewUserPage()
        {
            bEventFired = false;
            bOneTime = false;

            StackLayout contentStackLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = .1,
                BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray)

            };
            Content = contentStackLayout;
        }


        /// <summary>
        /// After the flow has started or finished, the guard makes this do nothing beyond the base
        /// call.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (bEventFired == false && bOneTime == false)
            {
                bOneTime = true;                   
                await NewUser_Terms();
            }
        }


        async Task<bool> NewUser_Terms()
        {
            DebitCardNewUserPage page = new DebitCardNewUserPage();

           
            // Cancelling the popup ends the flow with Accepted false.
            page.Canceled += async (o, e) =>
            {
                await ExitNewUser(false);
            };

            page.Accepted += async (o, e) =>
            {
                String strMessage = e.Message;

                // The popup reports which choice was made through its message text, matched
                // against the get-started button text or the literal "ShowFaq".
                if (strMessage.Equals(DebitCardResources.GetStartedButtonText))
                {
                    DebitCardManagementTermPage termsPage = new DebitCardManagementTermPage(SessionCache.UserProfile.CardManagement.Uri)
                    {
                        Nonce = SessionCache.CardManagementProfile.Nonce
                    };

                    // The handler unsubscribes itself on the first message, so it runs once for
                    // each time get-started is chosen.
                    MessagingCenter.Subscribe<Object, Boolean>(this, "Debit Card Terms", async (sender, args) =>
                    {
                        MessagingCenter.Unsubscribe<Object, Boolean>(this, "Debit Card Terms");


                        if (args == true)
                        {

                            // The terms modal is popped before ExitNewUser pops this placeholder.
                            await termsPage.Navigation.PopModalAsync();

                             Services.SessionCache.ResetAccounts();

                            await ExitNewUser(true);
                        }
                        else
                        {
                            await termsPage.Navigation.PopModalAsync();
                            await ExitNewUser(false);
                        }
                    });

                    await Navigation.PushModalAsyncSingle(new NavigationPage(termsPage));
                }
                else if(strMessage.Equals("ShowFaq"))
                {
                    await Navigation.PushModalAsyncSingle(new NavigationPage(new Pages.Faq.CardManagementPage(true)));
                    // Clearing bOneTime lets OnAppearing push the terms popup again when this page
                    // reappears after the FAQ closes.
                    bOneTime = false;
                }
            };

            // This returns as soon as the popup is pushed; the user's choice arrives later through
            // the handlers above.
            await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(page);

            return true;

        }


        /// <summary>
        /// Exited is raised before the pop, so a subscriber's flags are already set when the page
        /// underneath reappears.
        /// </summary>
        async Task<bool> ExitNewUser(bool bAccept)
        {
            OnExited(new DebitCardEnrollNewUserEventArgs(bAccept));
            await Navigation.PopModalAsync();
            return true;
        }
    }
}
