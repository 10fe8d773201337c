/*
 * Shows the user's biometric enrollments and lets them enroll this device or remove an enrollment.
 * On first appearance the page asks BiometricClient for enrollments, and FindEnrollment checks
 * whether any credential is tagged with this device's id while the local biometric profile is
 * registered. If the local flag claims registration the server no longer confirms, the local
 * profile is deleted; either way the response goes to the view model. Enroll and unenroll go
 * through popup dialogs whose Activated handlers call the client. UnenrollCallback then updates
 * the list or the local state and reloads.
 */
using Enterprise.Security.Authentication.Credentials;
using Enterprise.ServiceModel;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using RalreLia.Authentication.Offers;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.BioMetrics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiometricSecurityPage : ContentPage
    {
        /// <summary>
        /// Set only when another device's entry is deleted, so a null here tells UnenrollCallback
        /// that this device was unenrolled instead.
        /// </summary>
        BiometricItem listitemToRemove;
        BiometricSecurityViewModel _vm;
        /// <summary>
        /// Limits the enrollment fetch to the first OnAppearing; later appearances reuse the loaded
        /// list.
        /// </summary>
        bool bFirstTime = true;
        public BiometricSecurityPage()
        {
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();
            // Relies on the XAML setting BindingContext to the view model; otherwise the cast
            // yields null and the next call throws.
            _vm = BindingContext as BiometricSecurityViewModel;
            _vm.SetNavigation(Navigation);

            var disclaimer = new URLLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.TransactionTableSecondaryLine,
                Margin = 20,
            };

            disclaimer.UrlContent = new UrlClickableContent
            {
                Content = SFAStackedResources.UnrecognizedDeviceMessageText,
                Links = new List<UrlRange>()
                {
                    new UrlRange()
                    {
                        // Start is the offset of the phone text inside the message, so only that
                        // substring is clickable; IndexOf gives -1 if the message lacks it.
                        Link = SFAStackedResources.UnrecognizedDeviceMessagePhone,
                        Start = SFAStackedResources.UnrecognizedDeviceMessageText.IndexOf(SFAStackedResources.UnrecognizedDeviceMessagePhone),
                        Length = SFAStackedResources.UnrecognizedDeviceMessagePhone.Length
                    }
                }
            };
            disclaimer.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;

            // Replaces the first child that the XAML places in DisclaimerStack with the clickable
            // label.
            DisclaimerStack.Children.RemoveAt(0);
            DisclaimerStack.Children.Insert(0, disclaimer);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (bFirstTime)
            {
                await GetBiometricData();
            }
            // Cleared only after the await, so a second appearance during the first fetch would
            // start another fetch.
            bFirstTime = false;
        }

        private async System.Threading.Tasks.Task GetBiometricData()
        {
            BiometricClient client = new BiometricClient(this);
            await client.GetBiometricEnrollments(FindEnrollment);
        }

        internal async void FindEnrollment(Api<UserCredentialSearchResponse> message, UserCredentialSearchResponse response)
        {
            var IsBiometricsRegistered = false;
            var _did = Settings.SytadorUniqueID;

            if (response.Credentials != null)
            {
                BiometricsHelper helper = new BiometricsHelper();

                // Availability does not depend on the credential, so it is read once before the
                // loop.
                var available = await helper.IsAvailable(App.LastLoginUsername);

                foreach (UserCredential item in response.Credentials)
                {
                    // A credential belongs to this device when its Tag equals the stored device
                    // id.
                    if (item.Tag.Equals(_did))
                    {
                        if (available == BiometricsAvailability.Registered)
                        {
                            IsBiometricsRegistered = true;
                            break;
                        }
                    }
                }
            }
            // The local flag says registered but no server credential for this device was
            // confirmed, so the local profile is removed to keep both sides in step.
            if (App.IsBiometricsRegistered && IsBiometricsRegistered == false)
            {
                BiometricsHelper helper = new BiometricsHelper();
                helper.DeleteProfile(StringHelper.GetBiometricUsername());
                App.IsBiometricsRegistered = false;
            }
            await _vm.LoadBiometricEntriesAsync(response);
        }

        public async void UnenrollButtonClicked(object sender, EventArgs e)
        {
            Button item = (Button)sender;
            // Matches the list entry whose BiometricId equals the button's CommandParameter; a
            // miss leaves listitem null and the dialog handler would throw on it.
            var listitem = _vm.Items.Where(itm => itm.BiometricId == item.CommandParameter.ToString()).FirstOrDefault();
            var page = new DisableBiometricDialogPage();
            page.Activated += async (o, args) =>
            {
                BiometricClient client = new BiometricClient(this);
                // Entries for other devices are deleted by id; this device's entry goes through
                // Unenroll, which also clears local data in the callback.
                if (!listitem.ThisDevice)
                {
                    listitemToRemove = listitem;

                    await client.Delete(UnenrollCallback, listitemToRemove.BiometricId, null, true);
                }
                else
                {
                    await client.Unenroll(UnenrollCallback, null, true);
                }
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(page);
        }

        public async void EnrollButtonClicked(object sender, EventArgs e)
        {
            var page = new EnableBiometricDialogPage();
            page.Activated += async (o, args) =>
            {
                // Flags are set before the reload so the refreshed list reflects the new
                // registration.
                App.DisplayBiometricsToastMessage = false;

                App.IsBiometricsRegistered = true;
                // load new state
                await GetBiometricData();

                ToastHelper helper = new ToastHelper();
                await helper.ShowToast(StringHelper.GetBioToastTitle(true), BiometricsResources.BiometricsToastText, 3.5);
            };
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(page);
        }
        /// <summary>
        /// When Success is false nothing changes and no toast is shown.
        /// </summary>
        internal async void UnenrollCallback(Api<UserCredentialResponse> message, UserCredentialResponse response)
        {
            if (response.Success)
            {
                if (listitemToRemove != null)
                {
                    // Removes the entry from the bound list at once, before the reload.
                    _vm.Items.Remove(listitemToRemove);
                    listitemToRemove = null;
                }
                else
                {
                    // remove local/keychain/keystore
                    App.IsBiometricsRegistered = false;
                    BiometricsHelper helper = new BiometricsHelper();
                    helper.DeleteProfile(StringHelper.GetBiometricUsername());
                }

                await GetBiometricData();

                ToastHelper helper2 = new ToastHelper();

                // Passes false to GetBioToastTitle, where the enroll path passes true.
                await helper2.ShowToast(StringHelper.GetBioToastTitle(false), BiometricsResources.BiometricsToastText, 3.5);
            }
        }
    }
}
