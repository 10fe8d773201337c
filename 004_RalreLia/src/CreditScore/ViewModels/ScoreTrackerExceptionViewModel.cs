/*
 * Backs the screen shown when a credit score can't be displayed, exposing a message and four tap
 * commands for binding. InitializeCommands creates each command once, and each runs one async
 * handler. Two handlers open web links, one pushes the FAQ page modally, and one shows an unenroll
 * popup. When that popup is accepted, the handler stores a toast text in SessionCache and
 * broadcasts an unenroll message.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using RalreLia.CreditScore.Views;
using RalreLia.Helpers;
using RalreLia.Pages.Faq;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class ScoreTrackerExceptionViewModel : BaseCreditScoreViewModel
    {
        public ScoreTrackerExceptionViewModel()
        {
            // Without a main page the commands are never created, so the four command properties
            // stay null unless a caller sets them.
            if (Application.Current?.MainPage != null)
            {
                InitializeCommands();
            }
        }

        public ScoreTrackerExceptionViewModel(INavigation nav)
            : base(nav)
        {
            InitializeCommands();
        }

        #region Binding to UI

        /// <summary>
        /// Starts with the insufficient-history text; the public setter lets callers replace it
        /// with another reason.
        /// </summary>
        private string exceptionMessage = CreditScoreResources.CreditScoreInsufficentHistoryMessageText;
        public string ExceptionMessage
        {
            get { return exceptionMessage; }
            set
            {
                // Ordinal comparison; an equal value returns early, so no PropertyChanged is
                // raised.
                if (string.Equals(exceptionMessage, value))
                {
                    return;
                }
                exceptionMessage = value;
                OnPropertyChanged(nameof(ExceptionMessage));
            }
        }

        private AsyncCommand _LearnAboutTapCommand;
        public AsyncCommand LearnAboutTapCommand
        {
            get { return _LearnAboutTapCommand; }
            set
            {
                if (Equals(_LearnAboutTapCommand, value))
                {
                    return;
                }
                _LearnAboutTapCommand = value;
                OnPropertyChanged(nameof(LearnAboutTapCommand));
            }
        }

        private AsyncCommand _UnEnrollTapCommand;
        public AsyncCommand UnEnrollTapCommand
        {
            get { return _UnEnrollTapCommand; }
            set
            {
                if (Equals(_UnEnrollTapCommand, value))
                {
                    return;
                }
                _UnEnrollTapCommand = value;
                OnPropertyChanged(nameof(UnEnrollTapCommand));
            }
        }

        private AsyncCommand _FAQTapCommand;
        public AsyncCommand FAQTapCommand
        {
            get { return _FAQTapCommand; }
            set
            {
                if (Equals(_FAQTapCommand, value))
                {
                    return;
                }
                _FAQTapCommand = value;
                OnPropertyChanged(nameof(FAQTapCommand));
            }
        }

        private AsyncCommand _TermsTapCommand;
        public AsyncCommand TermsTapCommand
        {
            get { return _TermsTapCommand; }
            set
            {
                if (Equals(_TermsTapCommand, value))
                {
                    return;
                }
                _TermsTapCommand = value;
                OnPropertyChanged(nameof(TermsTapCommand));
            }
        }

        #endregion

        #region View Logic

        /// <summary>
        /// Called from both constructors. Each setter raises PropertyChanged, so a view that is
        /// already bound picks up the new commands.
        /// </summary>
        private void InitializeCommands()
        {
            LearnAboutTapCommand = new AsyncCommand(() => LearnAboutTapExecutedAsync());
            UnEnrollTapCommand = new AsyncCommand(() => UnEnrollTapExecutedAsync());
            FAQTapCommand = new AsyncCommand(() => FAQTapExecutedAsync());
            TermsTapCommand = new AsyncCommand(() => TermsTapExecutedAsync());
        }

        private async Task LearnAboutTapExecutedAsync()
        {
            await URLLabelHelper.ProcessUrl(Constants.LearnAboutCreditScoreURL);
        }

        private async Task UnEnrollTapExecutedAsync()
        {
            UnEnrollPage unEnrollPage = new UnEnrollPage();
            // Attached before the popup is pushed. It runs DoneCommandMethod, then fills the cache
            // before sending the message, so a receiver that reads SessionCache when the message
            // arrives finds the toast text.
            unEnrollPage.Accepted += (o, ex) => 
            {
                DoneCommandMethod();
                SessionCache.CreditScoreUnenrolMessage = CreditScoreResources.UnEnrollToastText;
                MessagingCenter.Send<Object>(this, Constants.CreditScoreUnEnrollMesage);
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(unEnrollPage);
        }

        private async Task FAQTapExecutedAsync()
        {
            // Wrapping the FAQ page in a NavigationPage gives it its own navigation stack inside
            // the modal; the push goes through _nav from the base view model.
            await _nav.PushModalAsyncSingle(new NavigationPage(new CreditScorePage(true)));
        }

        private async Task TermsTapExecutedAsync()
        {
            await URLLabelHelper.ProcessUrl(Constants.CreditScoreTerms);
        }

        #endregion
    }
}
