/*
 * Shared base for the forgot-password view models: it raises property-change events for bindings
 * and wires a Done command that asks the user to confirm leaving the flow. Pressing Done shows one
 * of two popup pages, chosen by SendLogoutDialog. Accepting either popup pops the navigation stack
 * back to its root page. SetNavigation has to be called with the page's INavigation before a popup
 * can be accepted, because the accept handler navigates through _nav.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Input;
using Enterprise.Security.Authentication.Challenges;
using RalreLia.Helpers;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace RalreLia.Authentication.ForgotPassword
{
    public class ForgotPasswordBaseViewModel : INotifyPropertyChanged
    {
        #region Actions

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot leave a null to invoke.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Data Variables
        private string _SavedUserName;
        private ICommand _DoneCommand;
        #endregion


        #region Properties
        public string SavedUserName
        {
            get { return _SavedUserName; }
            set
            {
                if (string.Equals(_SavedUserName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _SavedUserName = value;
                OnPropertyChanged(nameof(SavedUserName));
            }
        }
        public ICommand DoneCommand
        {
            get { return _DoneCommand; }
            set
            {
                if (Equals(_DoneCommand, value))
                {
                    return;
                }
                _DoneCommand = value;
                OnPropertyChanged(nameof(DoneCommand));
            }
        }
        public INavigation _nav;
        public bool SendLogoutDialog;
        public CredentialsChallenge _issued;
        public Page caller;

        #endregion


        #region Constructor
        public ForgotPasswordBaseViewModel()
        {
            // The command is created here, so every derived view model gets a working Done command
            // without further setup. The command parameter is passed through to
            // DoneCommandExecuted, which ignores it.
            DoneCommand = new Command(DoneCommandExecuted);
        }
        #endregion

        #region Commands

        public async void DoneCommandExecuted(object obj)
        {
            // True selects the logout page and false the cancel page. Both popups get the same
            // accept handler, so only the page shown differs.
            if (SendLogoutDialog)
            {
                ForgotPasswordLogoutPage dialog = new ForgotPasswordLogoutPage();
                dialog.Accepted += Dialog_AcceptedAsync;
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);
            }
            else
            {
                ForgotPasswordCancelPage dialog = new ForgotPasswordCancelPage();
                dialog.Accepted += Dialog_AcceptedAsync;
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog);
            }
        }

        private async void Dialog_AcceptedAsync(object o, Controls.SytadorDialogEventArgs e)
        {
            // Returns to the navigation root, animated only when App.IsAnimationEnabled is true.
            // _nav must already have been set by SetNavigation.
            await _nav.PopToRootAsync(App.IsAnimationEnabled);
        }
        #endregion

        public void SetNavigation(INavigation nav)
        {
            _nav = nav;
        }
    }
}
