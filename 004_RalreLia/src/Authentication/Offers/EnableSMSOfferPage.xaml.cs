/*
 * Offers the user SMS and reports the answer through the Accepted event: the enable button raises
 * it with true and the skip button with false, so subscribers decide what happens next. The
 * constructor stores whether a phone number was just added or updated. The first OnAppearing then
 * shows a matching toast once.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.Config;
using RalreLia.CustomRenderers;

namespace RalreLia.Authentication.Offers
{
    public class EnableSMSOfferEventArgs : EventArgs
    {
        public bool Accepted { get; set; }

        public EnableSMSOfferEventArgs(bool _Accepted)
        {
            Accepted = _Accepted;
        }
    }

    public partial class EnableSMSOfferPage : ContentPage
    {

        private EnableSMSOfferViewModel _vm;
        private Boolean bShowToast = false;
        private Boolean bShowAddToast = false;

        public event EnableSMSOfferDelegate Accepted;

        protected virtual void OnAccepted(EnableSMSOfferEventArgs e)
        {
            // With no subscribers, either button click has no effect.
            Accepted?.Invoke(this, e);
        }


        public EnableSMSOfferPage(bool _bAdd, bool _bShowToast)
        {
            NavigationPage.SetHasBackButton(this, false);
            bShowToast = _bShowToast;
            bShowAddToast = _bAdd;
            InitializeComponent();

            // The `as` cast leaves _vm null if the XAML binding context is another type.
            _vm = BindingContext as EnableSMSOfferViewModel;

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (bShowToast)
            {
                // Cleared before awaiting, so reappearing after navigating back never repeats the
                // toast.
                bShowToast = false;
                await new ToastHelper().ShowToast(bShowAddToast ? PreferencesResources.PhoneAddedToastTitleText : PreferencesResources.PhoneUpdatedToastTitleText, bShowAddToast ? PreferencesResources.PhoneAddedToastMessageText : PreferencesResources.PhoneUpdatedToastMessageText, 3.5);
            }
        }

        public void EnableSMSButtonClick(System.Object sender, EventArgs e)
        {
            OnAccepted(new EnableSMSOfferEventArgs(true));
        }

        public void SkipSMSButtonClick(System.Object sender, EventArgs e)
        {
            OnAccepted(new EnableSMSOfferEventArgs(false));
        }
    }
}
