/*
 * Shows a password form that runs in one of two modes: setting a new password after a
 * forgot-password challenge or a login response, or changing a known password, chosen by
 * IsForgotPasswordFunction. The constructor used sets the mode, Init builds the XAML and takes the
 * view model from BindingContext, and OnAppearing settles the username and wires the toolbar
 * button. The submit handler validates the fields in a fixed order and then calls
 * BiometricClient.Enroll in change mode, or ForgotPasswordReset on AuthenticationClient or
 * WesternUnionClient in forgot mode. Results come back through ChangePasswordResponse,
 * ChangePasswordResponseError, OnApiFinalize and OnResponse, which update the view model, toast
 * flags and navigation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.Page;
using NavigationPage = Xamarin.Forms.NavigationPage;
using RalreLia.Helpers;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Enterprise.Security.Authentication.Challenges;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Credentials;
using RalreLia.Services;
using RalreLia.Controls;
using RalreLia.BioMetrics;
using System.Collections.Generic;
using Xamarin.Essentials;
using RalreLia.WesternUnion;

namespace RalreLia.Authentication.ForgotPassword {
	public partial class ChangePasswordChallengeAndFeaturePage : ContentPage, IChallengeHandler, IApiFinalize<Enterprise.Security.Authentication.AuthenticationResponse> {
		
		/// <summary>
		/// Selects which client the forgot-password reset goes through; it is set from outside this
		/// code.
		/// </summary>
		private bool isWesternUnion;

		public bool IsWesternUnion {
			get {
				return this.isWesternUnion;
			}
			set {
				if ((this.isWesternUnion == value)) {
					return;
				}
				this.isWesternUnion = value;
				this.OnPropertyChanged("IsWesternUnion");
			}
		}
		
		/// <summary>
		/// Defaults to true, so the parameterless and username constructors run in forgot-password
		/// mode.
		/// </summary>
		private bool isForgotPasswordFunction = true;

		public bool IsForgotPasswordFunction {
			get {
				return this.isForgotPasswordFunction;
			}
			set {
				if ((this.isForgotPasswordFunction == value)) {
					return;
				}
				this.isForgotPasswordFunction = value;
				this.OnPropertyChanged("IsForgotPasswordFunction");
			}
		}
		
		// Challenge Response
		public bool TryChallenge(Page sender, Challenge challenge)
		{
			// The cast result is stored even when this returns false. The page takes only an
			// unsent credentials challenge of type "password" that did not come from
			// ListChallengeContactsPage.
			this._issued = challenge as CredentialsChallenge;
			return (
						(this._issued != null)
				&& !this._issued.Sent
				&& !(sender is ListChallengeContactsPage)
				&& this._issued.Type.Equals("password"));
		}

		public IChallengeHandler NextHandler()
		{
			// The next handler is a fresh page in default forgot-password mode.
			return new ChangePasswordChallengeAndFeaturePage();
		}

		private CredentialsChallenge _issued;
		private ChangePasswordChallengeAndFeatureViewModel _vm;
		private string username;

		public ChangePasswordChallengeAndFeaturePage()
		{
			this.Init();
		}
		
		public ChangePasswordChallengeAndFeaturePage(bool _IsChangePasswordFunction)
		{
			// Must be set before Init, because Init reads the flag to choose which header stack is
			// visible.
			this.IsForgotPasswordFunction = _IsChangePasswordFunction;
			this.Init();
			_vm.SetNavigation(this.Navigation);
			_vm.SendLogoutDialog = false;
			_vm.caller = this;
		}

		public ChangePasswordChallengeAndFeaturePage(string _username, AuthenticationResponse response)
		{
			// Lowercased so the check in the submit handler that rejects a password containing the
			// username ignores case; _username must not be null.
			username = _username.ToLower();
			App.LastLoginUsername = username;
			this.Init();
			_vm.SetNavigation(this.Navigation);
			_vm.SendLogoutDialog = true;
			_vm.caller = this;
			// Needs Challenges to be a non-empty List; if the first entry is not a
			// CredentialsChallenge, the view model keeps its existing challenge.
			var cha = ((List<Challenge>)response.Challenges)[0] as CredentialsChallenge;
			if (cha != null)
			{
				_vm._issued = cha;
			}
		}

		private void Init()
		{
			NavigationPage.SetHasBackButton(this, false);
			this.On<iOS>().SetUseSafeArea(true);
			InitializeComponent();
			// Only valid after InitializeComponent, which sets the BindingContext from XAML; any
			// other context type leaves _vm null.
			this._vm = BindingContext as ChangePasswordChallengeAndFeatureViewModel;
			App.DisplayChangePasswordToastMessageForAndroid = false;
			YouMustChangePasswordStack.IsVisible = IsForgotPasswordFunction;
			ChangePasswordStack.IsVisible = !IsForgotPasswordFunction;
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Falls back to the last login name when no username came through the constructor.
			if (String.IsNullOrWhiteSpace(username))
			{
				username = App.LastLoginUsername.ToLower();
			}

			username = username.Trim();

			if (IsForgotPasswordFunction)
			{
				toolBarItem.Command = new AsyncCommand(SkipCommandExecuted);
			}
			else
			{
				toolBarItem.Text = AppResources.Cancel;
				toolBarItem.Command = new AsyncCommand(CancelCommandExecuted);
			}
		}

		#region async Command

		public async void SubmitButton_BlockingClicked(object sender, EventArgs e)
		{
			// The result is computed first so every empty field gets its own message before the
			// single early return below.
			bool condition = (string.IsNullOrWhiteSpace(_vm.NewPasswordText) || string.IsNullOrWhiteSpace(_vm.ConfirmPasswordText) ||
					 (!IsForgotPasswordFunction && string.IsNullOrWhiteSpace(_vm.CurrentPasswordText)));
			if (string.IsNullOrWhiteSpace(_vm.NewPasswordText))
			{
				_vm.NotValidMessageError = AppResources.EnterNewPasswordLabelText;
			}
			if (string.IsNullOrWhiteSpace(_vm.ConfirmPasswordText))
			{
				_vm.ConfirmPasswordNotValidMessageError = AppResources.ReEnterNewPasswordLabelText;
			}
			if ((!IsForgotPasswordFunction && string.IsNullOrWhiteSpace(_vm.CurrentPasswordText)))
			{
				_vm.CurrentPasswordNotValidMessageError = AppResources.EnterCurrentPasswordMessageText;
			}
			
			if (condition)
			{
				return;
			}

			// The checks run in order (length, username, complexity, match) and only the first
			// failure is shown. For example, with username "ann", "Ann12345!" passes the length
			// check but fails the username check because "ann12345!" contains "ann".
			if (_vm.NewPasswordText.Length < 8)
			{
				_vm.ConfirmPasswordNotValidMessageError = PasswordComplexityErrorMessage();
				return;
			}

			if (_vm.NewPasswordText.ToLower().Contains(username) || _vm.ConfirmPasswordText.ToLower().Contains(username))
			{
				_vm.ConfirmPasswordNotValidMessageError = PasswordComplexityErrorMessage();
				return;
			}

			if (!StringHelper.ValidatePassword(_vm.NewPasswordText))
			{
				_vm.ConfirmPasswordNotValidMessageError = PasswordComplexityErrorMessage();
				return;
			}

			if (!_vm.NewPasswordText.Equals(_vm.ConfirmPasswordText))
			{
				_vm.ConfirmPasswordNotValidMessageError = AppResources.PasswordDontMatchMessageText;
				return;
			}

			// Without a stored challenge, the biometrics-at-login flag is copied from the current
			// availability.
			if (_issued == null)
			{
				App.IsBiometricsAvailableAtLogin = App.IsBiometricsAvailable;
			}
            if (!IsForgotPasswordFunction)
            {
                // The current password goes in Verify and the new one in Key; the result comes
                // back through ChangePasswordResponse, or ChangePasswordResponseError on failure.
                UserCredentialCreation user = new UserCredentialCreation()
                {
                    Type = "password",
                    Verify = _vm.CurrentPasswordText,
                    Key = _vm.NewPasswordText
                };
                BiometricClient client = new BiometricClient(this);
                await client.Enroll(ChangePasswordResponse, user, ChangePasswordResponseError, null, true);
            }
            else
            {
                // ConfirmPasswordText equals NewPasswordText here because of the match check
                // above.
                App.DisplayChangePasswordToastMessageForAndroid = Device.RuntimePlatform == Device.Android;
                if (!IsWesternUnion)
				{
					AuthenticationClient client = new AuthenticationClient(this);
					await client.ForgotPasswordReset(_vm.ConfirmPasswordText);
				}
				else
				{
					var client = new WesternUnionClient(this);
					await client.ForgotPasswordReset(_vm.ConfirmPasswordText);
				}
            }
			
		}
		
		/// <summary>
		/// Handle Change Password API Error.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="response"></param>
		private void ChangePasswordResponseError(Api<UserCredentialResponse> message, UserCredentialResponse response)
		{
			// Clears the current password so the user must type it again after a failed change.
			_vm.CurrentPasswordText = string.Empty;
			PushPopupSYMEREX.PushPopupAsyncSYMEREX(new InvalidChangePasswordPage());
		}
		
		/// <summary>
		/// Picks the change-mode or forgot-mode wording for the same complexity failure.
		/// </summary>
		private string PasswordComplexityErrorMessage()
		{
			if (!IsForgotPasswordFunction)
			{
				return AppResources.ChangePasswordDontMeetComplexityMessageText;
			}
			return AppResources.PasswordDontMeetComplexityMessageText;
		}

		private async Task SkipCommandExecuted()

		{
			if (IsForgotPasswordFunction)
			{
				// In forgot mode, skipping asks for confirmation, and accepting logs the user out
				// through Dialog_Accepted.
				var dialog = new ForgotPasswordLogoutPage();
				dialog.Accepted += Dialog_Accepted;
				await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);
			}
			else
			{
				await Navigation.PopAsync(false);
			}
		}

		private async Task CancelCommandExecuted()
		{
			// Cancel only leaves the page after the user accepts the confirmation dialog.
			var dialog = new ChangePasswordCancelPage();
			dialog.Accepted += CancelPasswordDialog_Accepted;
			await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);
		}

		private async void CancelPasswordDialog_Accepted(object o, SytadorDialogEventArgs e)
		{
			await Navigation.PopAsync(false);
		}
		#endregion

		private async void Dialog_Accepted(object o, SytadorDialogEventArgs e)
		{
			var client = new AuthenticationClient(this);
			await client.Logout();
		}

		/// <summary>
		/// Change Password Response.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="response"></param>
		internal void ChangePasswordResponse(Api<UserCredentialResponse> message, UserCredentialResponse response)
		{
            // On success, the toast flags are set before popping so the previous page can show the
            // confirmation.
            if (response.Success)
			{
				App.DisplayChangePasswordToastMessageForAndroid = Device.RuntimePlatform == Device.Android;
				App.DisplayChangePasswordToastMessage = true;
				Navigation.PopAsync(false);
			}
			else
            {
				_vm.CurrentPasswordText = string.Empty;
				PushPopupSYMEREX.PushPopupAsyncSYMEREX(new InvalidChangePasswordPage());
			}
		}

		public void OnApiFinalize(Api<AuthenticationResponse> message, AuthenticationResponse response)
		{
			// Only iOS sets the toast flag here; Android's flag was already set before the reset
			// call.
			if((response.Result == AuthenticationResult.Success) || (response.Result == AuthenticationResult.PartialSuccess))
            {
				if (Device.RuntimePlatform == Device.iOS)
				{
					App.DisplayChangePasswordToastMessage = true;
				}
			}
		}
		internal void OnResponse(AuthenticationResponse response)
		{
			// Shows the first server message; Messages must be a non-empty List.
			_vm.ConfirmPasswordNotValidMessageError = ((List<AuthenticationMessage>)response.Messages)[0].Message;

		}

		#region TextChanged Event

		public void TextChangedEvent(object sender, TextChangedEventArgs e)
		{
			// Any edit clears all three error messages, so stale errors disappear as soon as the
			// user types.
			_vm.NotValidMessageError = string.Empty;
			_vm.ConfirmPasswordNotValidMessageError = string.Empty;
			_vm.CurrentPasswordNotValidMessageError = string.Empty;
		}
		#endregion
	}
}
