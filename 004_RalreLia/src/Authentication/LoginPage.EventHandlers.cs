/*
 * Login page event handlers that run the version-update dialog, react to authentication results,
 * drive the username/password login and open the contact and locations modals. Page fields are
 * shared across handlers: bInitDone is set by the first API callback and gates every button,
 * IsLoginClicked blocks a second login while one is pending, and bUserNamePasswordLoginInProgress
 * tells a manual login apart from a stored biometric one. Crash-report callbacks clear bCrashed
 * and call OnAppearing again, so the page's appearing logic reruns once reporting is done.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Enterprise.Security.Authentication;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Pages;
using Syncfusion.XForms.Buttons;
using RalreLia.BioMetrics;
using RalreLia.ContactUs;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Locations;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.Controls;
using RalreLia.Services;

#endregion

namespace RalreLia.Authentication
{
	public partial class LoginPage : ContentPage, IApiFinalize<AuthenticationResponse>
	{
		void AppUpdatePage_Canceled(object o, SytadorDialogEventArgs e)
		{
		    // Clearing the flag before OnAppearing lets the appearing logic continue now that the
		    // update prompt is gone.
		    bVersionCheckActive = false;
			OnAppearing();
	    }

		void AppUpdatePage_Accepted(object o, SytadorDialogEventArgs e)
		{
            App.AppUpdateAvailableActive = true;
		    bVersionCheckActive = false;

            // On iOS the store page is opened with an app identifier; on other platforms an empty
            // string is passed.
            DependencyService.Get<PlatformSpecificInterface>()
			                 .OpenStoreReviewPage(Device.RuntimePlatform == "iOS" ? "APP_STORE_ID" : string.Empty);
		}

		public async Task<Task> AfterAppUpdate()
		{
            await InitialAuthenicate();
			return Task.CompletedTask;
		}

		public async void OnApiFinalize(Api<AuthenticationResponse> message, AuthenticationResponse response)
		{
			// Every button handler returns early until this first callback has set bInitDone.
			if (!bInitDone)
			{
				bInitDone = true;
			}

			// While the app version has not been checked, the authentication result is ignored and
			// only the version check runs.
			if (!App.CheckAppVersion)
			{
				await CheckVersion();
				return;
			}

			if (response.Result == AuthenticationResult.UserPasswordInvalid)
			{
				// Check to see if we did a login after the save off Bio username/password was invalid
				if (App.IsBiometricsRegistered && !bUserNamePasswordLoginInProgress)
				{
					FingerPrint.IsVisible = false;
					App.IsBiometricsRegistered = false;

					BiometricsHelper cHelper = new BiometricsHelper();
					cHelper.DeleteProfile(StringHelper.GetBiometricUsername());
				}
				else
				{
					if (bUserNamePasswordLoginInProgress)
					{
						// In the shown code, this branch is the only place the manual-login flag
						// is cleared.
						bUserNamePasswordLoginInProgress = false;
					}
				}
			}
		}

		public void Password_Focused(object sender, FocusEventArgs e)
		{
			// The password field is emptied every time it gains focus, so any earlier input is
			// discarded.
			passwordEntry.Text = String.Empty;
		    switchLayout.InputTransparent = true;
		}

		public void Password_Unfocused(object sender, FocusEventArgs e)
		{
		    switchLayout.InputTransparent = false;
            //only apply on iOS
		    if (Device.RuntimePlatform == "iOS" && !string.IsNullOrWhiteSpace(passwordEntry.Text))
		    {
		        // On iOS, leaving a non-empty password field starts the login directly.
		        LoginButton_BlockingClicked(sender, e);
		    }
		}

		public async void LoginButton_BlockingClicked(object sender, EventArgs e)
		{
			// Guards against logging in before initialization and against re-entry while a login
			// is still awaited.
			if (!bInitDone || IsLoginClicked)
				return;

			IsLoginClicked = true;

			if (string.IsNullOrWhiteSpace(usernameEntry.Text) || string.IsNullOrWhiteSpace(passwordEntry.Text))
			{
				await Application.Current.MainPage.DisplayAlert(AuthResource.InvalidCredentialsTitle,
					AuthResource.UserPassEmpty,
					AppResources.OK);
				// The flag is released after the alert so the user can try again.
				IsLoginClicked = false;
				return;
			}

		    App.UpgradeBioKey = false;

		    // The username is remembered only when the switch is on. Otherwise the stored value is
		    // cleared.
		    Helpers.Settings.UserName = (saveUserNameSwitch.IsOn.GetValueOrDefault() ? usernameEntry.Text : string.Empty);

		    if (App.LastLoginUsername == usernameEntry.Text.ToLower())
		    {
		        // Logging in again with the same lowercased username resets ApiCommon first.
		        ApiCommon.Reset();
		    }

		    App.LastLoginUsername = usernameEntry.Text.ToLower();
			string localPassword = passwordEntry.Text;
			// The password is copied into a local variable and the field is cleared before the
			// network call.
			passwordEntry.Text = String.Empty;
	        
			AuthenticationClient cClient = new AuthenticationClient(this);

			bool bBioAvailable = false;

			// Biometric enrollment is offered only when no biometric username is stored yet. For
			// example, with a stored username and biometrics available, IsBiometricsAvailable
			// becomes false, while the earlier value is kept in IsBiometricsAvailableAtLogin.
			if (string.IsNullOrWhiteSpace(StringHelper.GetBiometricUsername()) && App.IsBiometricsAvailable)
			{
				bBioAvailable = true;
			}

			App.IsBiometricsAvailableAtLogin = App.IsBiometricsAvailable;
		    App.IsBiometricsAvailable = bBioAvailable;
            
			bUserNamePasswordLoginInProgress = true;
			await cClient.Login(usernameEntry.Text,
			                    localPassword,
			                    App.IsBiometricsAvailable,
			                    App.IsBiometricsRegistered);

			IsLoginClicked = false;
		}

		public async void CallButton_BlockingClicked(object sender, EventArgs e)
		{
			if (!bInitDone)
				return;

			await Navigation.PushModalAsyncSingle(new NavigationPage(new ContactUsPage(true)));
		}

		public async void LocateButton_BlockingClicked(object sender, EventArgs e)
		{
			if (!bInitDone)
				return;

			await Navigation.PushModalAsyncSingle(new NavigationPage(new LocationsModalPage()));
		}

		public void Handle_Focused(object sender, FocusEventArgs e)
		{
			switchLayout.InputTransparent = true;
		}

		public void Handle_Unfocused(object sender, FocusEventArgs e)
		{
			switchLayout.InputTransparent = false;
		}

		private bool ShouldProcess(ErrorReport report)
		{
			// Crash reports are handled only when the user setting allows crash reporting.
			return Settings.EnableCrashReporting;
		}

		private bool ConfirmationHandler()
		{
            // The prompt runs on the main thread and is not awaited, so this method returns true
            // immediately while the user's choice is reported to Crashes later.
            Device.BeginInvokeOnMainThread(() =>
            {
                DisplayActionSheet(AnalyticsResources.CrashTitle,
                                                        null,
                                                        null,
                                                        AnalyticsResources.SendText,
                                                        AnalyticsResources.DontSendText)
                                                        .ContinueWith((arg) =>
                                                        {
                                                            UserConfirmation userConfirmation;
                                                            if (arg.Result == AnalyticsResources.SendText)
                                                            {
                                                                userConfirmation = UserConfirmation.Send;
                                                            }
                                                            else
                                                            {
                                                                // Declining clears bCrashed, so the page reruns
                                                                // OnAppearing at once. Choosing Send leaves bCrashed
                                                                // as it was, and the sent or failed handler below
                                                                // resumes the page instead.
                                                                userConfirmation = UserConfirmation.DontSend;
                                                                bCrashed = false;
                                                            }
                                                            Crashes.NotifyUserConfirmation(userConfirmation);
                                                            if (!bCrashed)
                                                            {
                                                                Device.BeginInvokeOnMainThread(() =>
                                                                {
                                                                    OnAppearing();
                                                                    return;
                                                                });

                                                            }
                                                            return;
                                                        });
                return;
            });
            return true;
		}

		private void FailedToSendErrorReportHandler(object sender, FailedToSendErrorReportEventArgs e)
		{
            Device.BeginInvokeOnMainThread(() =>
            {
                // Reporting has finished either way, so the crash state is cleared and the page's
                // appearing logic is run again.
                bCrashed = false;
                OnAppearing();
                return;
            });
		}

		private void SentErrorReportHandler(object sender, SentErrorReportEventArgs e)
		{
            Device.BeginInvokeOnMainThread(() =>
            {
                bCrashed = false;
                OnAppearing();
                return;
            });
		}
	}
}
