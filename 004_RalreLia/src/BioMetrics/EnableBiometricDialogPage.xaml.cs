/*
 * Shows a popup that waits for one boolean message under the enable-biometric message key: true
 * raises Activated before the popup closes, and false only closes it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

using RalreLia.Authentication.Offers;
using RalreLia.Controls;

namespace RalreLia.BioMetrics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnableBiometricDialogPage : SytadorDialogPage
    {
        public event ActivateBioMetricsDelegate Activated;

        public virtual void OnActivated(ActivateBioMetricsEventArgs e)
        {
            // With no subscribers, Activated is null and the null-conditional call does nothing.
            Activated?.Invoke(this, e);
        }

        public EnableBiometricDialogPage()
        {
            InitializeComponent();
           
            MessagingCenter.Unsubscribe<object, bool>(this, Constants.EnableBiometricDialogMessage);
            MessagingCenter.Subscribe<object, bool>(this, Constants.EnableBiometricDialogMessage, (senderx, argx) =>
                {
                    // The handler removes its own subscription first, so only the first message
                    // reaches this page and any later ones are ignored.
                    MessagingCenter.Unsubscribe<object, bool>(this, Constants.EnableBiometricDialogMessage);
                    if (argx)
                    {
                        OnActivated(new ActivateBioMetricsEventArgs(true));
                    }
                    // The pop is not awaited, so the handler returns before the popup has finished
                    // closing.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
                });
            (this.BindingContext as EnableBiometricDialogViewModel).SetNavigation(this);
        }
    }
}
