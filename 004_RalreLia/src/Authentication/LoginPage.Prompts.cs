/*
 * Handles three things on the login page: the crash-report prompt, the result of the app version
 * check, and taps on the help and information links. The crash prompt reports the user's choice to
 * App Center Crashes. Choosing not to send clears bCrashed, and whenever bCrashed ends up false
 * the page re-runs OnAppearing on the main thread. The version check either shows an update popup
 * and sets bVersionCheckActive, or re-runs OnAppearing. The link handlers do nothing until
 * bInitDone is set.
 */
using System;
using Xamarin.Forms;
using RalreLia.Pages;
using Xamarin.Forms.Xaml;
using RalreLia.Services;
using System.Threading.Tasks;
using RalreLia.Pages.Faq;
using RalreLia.Helpers;
using Rg.Plugins.Popup.Pages;
using Microsoft.AppCenter.Crashes;
using Plugin.Fingerprint;
using Enterprise.Security.Authentication;

namespace RalreLia.Authentication {
    public partial class LoginPage : ContentPage,RalreLia.Services.IApiFinalize<Enterprise.Security.Authentication.AuthenticationResponse> {
        void PromptCrashReportConfirmation() {
            // Ask user if they want to send report.
            DisplayActionSheet(AnalyticsResources.CrashTitle,null,null,AnalyticsResources.SendText,AnalyticsResources.DontSendText).ContinueWith(arg => {
                if (arg.Result == AnalyticsResources.SendText)
                    Crashes.NotifyUserConfirmation(UserConfirmation.Send);
                else {
                    Crashes.NotifyUserConfirmation(UserConfirmation.DontSend);
                    bCrashed = false;
                }

                // After choosing Send, bCrashed keeps its prior value, so if it was true the page
                // is not re-appeared here.
                if (!bCrashed)
                    Device.BeginInvokeOnMainThread(() => OnAppearing());
            });
        }

        /// <summary>
        /// Uses the same decision logic as the prompt's continuation and takes the finished
        /// action-sheet task. Reading Result on a task that has not completed blocks until it does.
        /// </summary>
        void HandleCrashReportChoice(Task<string> arg) {
            if (arg.Result == AnalyticsResources.SendText)
                Crashes.NotifyUserConfirmation(UserConfirmation.Send);
            else {
                Crashes.NotifyUserConfirmation(UserConfirmation.DontSend);
                bCrashed = false;
            }

            if (!bCrashed)
                Device.BeginInvokeOnMainThread(() => OnAppearing());
        }

        void ResumeAppearing() {
           OnAppearing();
        }

        /// <summary>
        /// Clearing the flag first means OnAppearing runs with bCrashed already false.
        /// </summary>
        void ClearCrashFlagAndAppear() {
            bCrashed = false;
            OnAppearing();
        }

        void ClearCrashFlagAndReappear() {
            bCrashed = false;
            OnAppearing();
        }

        /// <summary>
        /// Sets App.CheckAppVersion whatever the response is. A null response or an UpdateAction of
        /// None goes straight back to OnAppearing. The returned Task&lt;Task&gt; wraps an already
        /// completed inner task.
        /// </summary>
        async private Task<Task> OnVersionCheckCompleted (Core.VersionInfo.IVersionInformation response)
        {
            App.CheckAppVersion = true;
            if(response != null) {
                if (response.UpdateAction != Core.VersionInfo.ApplicationUpdateAction.None) {
                    var uapp = new AppUpdateAvailablePage();
                    uapp.Accepted += AppUpdatePage_Accepted;
                    uapp.Canceled += AppUpdatePage_Canceled;

                    // Set before the await, so the flag is already true while the update popup is
                    // on screen.
                    bVersionCheckActive = true;
                    await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(uapp);
                } else
                    OnAppearing();
            } else {
                OnAppearing();
            }

            return Task.CompletedTask;
        }

        async void ForgotPassword_Tapped(object sender, System.EventArgs e) {
	        if(bInitDone) {
		        // Passes the current username entry text so the temporary-password page starts
		        // with it.
		        await Helpers.NavigationExtensions.PushAsyncSingle(Navigation, new ForgotPassword.RequestTemporaryPasswordPage(usernameEntry.Text), App.IsAnimationEnabled);
	        }
        }

        async void PrivacyPolicy_Tapped(object sender, System.EventArgs e) {
            if(bInitDone) {
                SytadorWebPage privacyPage = new SytadorWebPage(AuthResource.PrivacyPolicy, Constants.PrivacyPolicy, true);

				// Wrapping the page in a NavigationPage pushed modally gives it its own navigation
				// bar.
				await Helpers.NavigationExtensions.PushModalAsyncSingle(Navigation, new NavigationPage(privacyPage), true);
			}
        } 

        async void Faq_Tapped(object sender, System.EventArgs e) {
	        if(bInitDone) {
		        await Helpers.NavigationExtensions.PushModalAsyncSingle(Navigation, new NavigationPage(new FaqPage()), true);
	        }
        }

        async void AboutUs_Tapped(object sender, System.EventArgs e) {
            if(bInitDone) {
                await Helpers.NavigationExtensions.PushModalAsyncSingle(Navigation, new NavigationPage(new AboutUsPage(true)), true);
            }
        }
    }
}
