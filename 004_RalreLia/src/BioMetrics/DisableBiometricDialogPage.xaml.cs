/*
 * Popup dialog that waits for one bool message from MessagingCenter, raises Activated when the
 * value is true, and then closes itself through PopupNavigation; its view model receives the page
 * through SetNavigation.
 */
using Rg.Plugins.Popup.Services;
using System;
using RalreLia.Authentication.Offers;
using RalreLia.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.BioMetrics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisableBiometricDialogPage : SytadorDialogPage
    {
        public event ActivateBioMetricsDelegate Activated;
        public virtual void OnActivated(ActivateBioMetricsEventArgs e)
        {
            Activated?.Invoke(this, e);
        }


        public DisableBiometricDialogPage()
        {
            InitializeComponent();

            // Clearing any earlier registration first leaves this page with a single handler for
            // the message key.
            MessagingCenter.Unsubscribe<object, bool>(this, Constants.DisableBiometricDialogMessage);
            MessagingCenter.Subscribe<object, bool>(this, Constants.DisableBiometricDialogMessage, (sender, arg) =>
            {
                // Unsubscribing at once means the handler only acts on the first message received.
                MessagingCenter.Unsubscribe<object, bool>(this, Constants.DisableBiometricDialogMessage);

                if (arg)
                {
                    this.OnActivated(new ActivateBioMetricsEventArgs(true));
                }

                // The popup is popped whether the value was true or false.
                PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
            });

            (this.BindingContext as DisableBiometricDialogViewModel).SetNavigation(this);
        }
    }
}
