/*
 * The view model behind the security menu. Init decides whether the biometric section is shown,
 * creates the three navigation commands and stores the page. DoneCommand comes from the base
 * class. The constructor creates none of the three commands, so Init must run before they are
 * bound or used. Each command returns quietly when no page is set. Otherwise it hides all toasts
 * and pushes its target page, using the app's animation setting.
 */
using System;
using System.Threading.Tasks;

using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Pages;
using RalreLia.Views.Shared;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.SecurityPage
{
    public class SecurityMainPageViewModel : SecurityPageBaseViewModel
    {
        AsyncCommand _GoToBiometricsCommand;
        public AsyncCommand GoToBiometricsCommand
        {
            get => _GoToBiometricsCommand;
            set
            {
                if (Equals(_GoToBiometricsCommand, value))
                {
                    return;
                }
                _GoToBiometricsCommand = value;
                OnPropertyChanged("GoToBiometricsCommand");
            }
        }

        AsyncCommand _GoToChangePasswordCommand;
        public AsyncCommand GoToChangePasswordCommand
        {
            get => _GoToChangePasswordCommand;
            set
            {
                if (Equals(_GoToChangePasswordCommand, value))
                {
                    return;
                }
                _GoToChangePasswordCommand = value;
                OnPropertyChanged("GoToChangePasswordCommand");
            }
        }

        AsyncCommand _GoToSMSCommand;
        public AsyncCommand GoToSMSCommand
        {
            get => _GoToSMSCommand;
            set
            {
                if (Equals(_GoToSMSCommand, value))
                {
                    return;
                }
                _GoToSMSCommand = value;
                OnPropertyChanged("GoToSMSCommand");
            }
        }

        /// <summary>
        /// Defaults to true, so the biometric section shows until Init works out the real value.
        /// </summary>
        bool _BiometricStackVisible = true;
        public bool BiometricStackVisible
        {
            get { return _BiometricStackVisible; }
            set
            {
                if (_BiometricStackVisible == value)
                    return;

                _BiometricStackVisible = value;
                OnPropertyChanged(nameof(BiometricStackVisible));
            }
        }

        public SecurityMainPageViewModel()
        {
        }

        /// <summary>
        /// Never assigned in this class. The caller has to set it before any command runs, because
        /// each command calls HideAll on it.
        /// </summary>
        public ToastHelper toastHelper;

        public void Init(Page _page)
        {
            bool isBiometricStackVisible = false;
            // The section is visible only when no biometric username is saved, or the saved one
            // matches the last login ignoring case, and biometrics are also available or
            // registered. For example, saved "Ann" with last login "ann" and registered gives
            // visible. Saved "Ann" with last login "Bob" gives hidden, whatever the device
            // supports.
            string lastBioMetricsSavedUsername = StringHelper.GetBiometricUsername();

            if (string.IsNullOrWhiteSpace(lastBioMetricsSavedUsername) || App.LastLoginUsername.Equals(lastBioMetricsSavedUsername, StringComparison.CurrentCultureIgnoreCase))
            {
                if (App.IsBiometricsAvailable || App.IsBiometricsRegistered)
                {
                    isBiometricStackVisible = true;
                }
            }

            BiometricStackVisible = isBiometricStackVisible;

            GoToChangePasswordCommand = new AsyncCommand(GoToChangePasswordCommandExecuted);
            GoToBiometricsCommand = new AsyncCommand(GoToBiometricsCommandExecuted);
            GoToSMSCommand = new AsyncCommand(GoToSMSCommandExecuted);

            // Storing the page last is fine, because the commands read page only when they
            // execute.
            SetPage(_page);
        }

        private async Task GoToChangePasswordCommandExecuted()
        {
            // Without a page there is no Navigation to push onto, so the command does nothing.
            if (page.IsNull())
                return;

            // Toasts are cleared before the push so none stays shown over the new page.
            toastHelper.HideAll();
            await page.Navigation.PushAsyncSingle(new RalreLia.Authentication.ForgotPassword.ChangePasswordChallengeAndFeaturePage(false), App.IsAnimationEnabled);
        }

        private async Task GoToBiometricsCommandExecuted()
        {
            if (page.IsNull())
                return;

            toastHelper.HideAll();
            await page.Navigation.PushAsyncSingle(new RalreLia.BioMetrics.BiometricSecurityPage(), App.IsAnimationEnabled);
        }

        private async Task GoToSMSCommandExecuted()
        {
            if (page.IsNull())
                return;

            toastHelper.HideAll();
            // Same steps as the other two commands, only with the SMS contact page as the target.
            await page.Navigation.PushAsyncSingle(new RalreLia.Authentication.ContactInformation.ContactInfoSMSLandingPage(), App.IsAnimationEnabled);

        }
    }
}
