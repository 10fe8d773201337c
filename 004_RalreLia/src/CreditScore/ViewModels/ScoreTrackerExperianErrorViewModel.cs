/*
 * Drives the error screen for a credit bureau failure. It has the same four tap commands as the
 * exception screen, plus a bindable ParentPage. Both constructors build the commands; one of them
 * also passes a navigation object to the base. The learn-more and terms taps open addresses from
 * Constants through URLLabelHelper, and the FAQ tap shows the FAQ page modally. The unenroll tap
 * shows a popup; accepting it calls DoneCommandMethod and broadcasts an unenroll message.
 */
using System;
using System.Threading.Tasks;
using RalreLia.CreditScore.Views;
using RalreLia.Helpers;
using RalreLia.Pages.Faq;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class ScoreTrackerExperianErrorViewModel : BaseCreditScoreViewModel
    {
        #region bindings

        private AsyncCommand _LearnAboutTapCommand;
        private AsyncCommand _UnEnrollTapCommand;
        private AsyncCommand _FAQTapCommand;
        private AsyncCommand _TermsTapCommand;
        private Page _ParentPage;

        public AsyncCommand LearnAboutTapCommand
        {
            get { return _LearnAboutTapCommand; }
            set
            {
                // Equals(object, object) is true when both sides are null or equal, so assigning
                // the same command again raises no PropertyChanged.
                if (Equals(_LearnAboutTapCommand, value))
                {
                    return;
                }
                _LearnAboutTapCommand = value;
                OnPropertyChanged(nameof(LearnAboutTapCommand));
            }
        }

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

        public Page ParentPage
        {
            get { return _ParentPage; }
            set
            {
                if (Equals(_ParentPage, value))
                {
                    return;
                }
                _ParentPage = value;
                OnPropertyChanged(nameof(ParentPage));
            }
        }

        #endregion

        /// <summary>
        /// There is no main-page check here, so the commands exist right after construction.
        /// </summary>
        public ScoreTrackerExperianErrorViewModel()
        {
            InitializeCommands();
        }

        public ScoreTrackerExperianErrorViewModel(INavigation nav)
            : base(nav)
        {
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            LearnAboutTapCommand = new AsyncCommand(() => LearnAboutTapExecutedAsync());
            UnEnrollTapCommand = new AsyncCommand(() => UnEnrollTapExecutedAsync());
            FAQTapCommand = new AsyncCommand(() => FAQTapExecutedAsync());
            TermsTapCommand = new AsyncCommand(() => TermsTapExecutedAsync());
        }

        #region Tap Methods

        private async Task LearnAboutTapExecutedAsync()
        {
            await URLLabelHelper.ProcessUrl(Constants.LearnAboutCreditScoreURL);
        }

        private async Task UnEnrollTapExecutedAsync()
        {
            UnEnrollPage unEnrollPage = new UnEnrollPage();
            // Subscribed before the popup is shown. The lambda captures this view model, so the
            // view model stays reachable as long as the popup holds the handler.
            unEnrollPage.Accepted += (o, ex) =>
            {
                DoneCommandMethod();
                // Set before the broadcast below, so the toast text is already in place when
                // subscribers handle the message.
                SessionCache.CreditScoreUnenrolMessage = CreditScoreResources.UnEnrollToastText;
                // Sent with this view model as sender and Object as the type argument; a
                // subscriber must register with that same type and message key to receive it.
                MessagingCenter.Send<Object>(this, Constants.CreditScoreUnEnrollMesage);
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(unEnrollPage);
        }

        private async Task FAQTapExecutedAsync()
        {
            await _nav.PushModalAsyncSingle(new NavigationPage(new CreditScorePage(true)));
        }

        private async Task TermsTapExecutedAsync()
        {
            // Opens the same terms link as the exception screen, through URLLabelHelper.
            await URLLabelHelper.ProcessUrl(Constants.CreditScoreTerms);
        }

        #endregion
    }
}
