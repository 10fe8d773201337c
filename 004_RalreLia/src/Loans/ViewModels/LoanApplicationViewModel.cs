/*
 * Runs a two-section accordion, home improvement and Reli, in which at most one section is open at
 * a time. Each section has a visibility flag and an icon text that holds one of two glyph strings.
 * Changing a visibility flag does not update the icon text, so the Toggle methods must be called
 * after every visibility change. The remaining handlers open the home-improvement selection popup
 * and start the Reli phone call dialog.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using RalreLia.Helpers;
using RalreLia.Loans.Views;

namespace RalreLia.Loans.ViewModels
{
    public class LoanApplicationViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _IsHomeLoanStackVisible;
        public bool IsHomeLoanStackVisible
        {
            get { return _IsHomeLoanStackVisible; }
            set
            {
                if (_IsHomeLoanStackVisible == value)
                    return;

                _IsHomeLoanStackVisible = value;
                OnPropertyChanged();
            }
        }

        private string _HomeLoanExpandText;
        public string HomeLoanExpandText
        {
            get { return _HomeLoanExpandText; }
            set
            {
                if (string.Equals(_HomeLoanExpandText, value, StringComparison.Ordinal))
                    return;
                _HomeLoanExpandText = value;
                OnPropertyChanged();
            }
        }

        private bool _IsReliLoanStackVisible;
        public bool IsReliLoanStackVisible
        {
            get { return _IsReliLoanStackVisible; }
            set
            {
                if (_IsReliLoanStackVisible == value)
                    return;

                _IsReliLoanStackVisible = value;
                OnPropertyChanged();
            }
        }

        private string _ReliLoanExpandText;
        public string ReliLoanExpandText
        {
            get { return _ReliLoanExpandText; }
            set
            {
                if (string.Equals(_ReliLoanExpandText, value, StringComparison.Ordinal))
                    return;
                _ReliLoanExpandText = value;
                OnPropertyChanged();
            }
        }

        private INavigation navigation;
        protected INavigation _nav
        {
            get { return navigation; }
            set
            {
                if (Equals(navigation, value))
                    return;
                navigation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both sections start closed, and the two Toggle calls set the icon texts to match.
        /// </summary>
        public LoanApplicationViewModel(INavigation nav)
        {
            this._nav = nav;

            this.IsHomeLoanStackVisible = false;
            this.IsReliLoanStackVisible = false;

            this.ToggleHomeLoanIcon();
            this.ToggleReliLoanIcon();
        }

        /// <summary>
        /// Derives the icon from the current visibility: one glyph when the section is open and the
        /// other when it is closed.
        /// </summary>
        public void ToggleHomeLoanIcon()
        {
            this.HomeLoanExpandText = this.IsHomeLoanStackVisible ? "\uF139" : "\uF13A";
        }

        public void ToggleReliLoanIcon()
        {
            this.ReliLoanExpandText = this.IsReliLoanStackVisible ? "\uF139" : "\uF13A";
        }

        public void ToggleEpandingLoanStacksTap_Tapped(object sender, System.EventArgs e)
        {
            // Works out the target states before the reset below, while the tapped section's
            // previous state is still known.
            var isHomeLoanStackVisible = !this.IsHomeLoanStackVisible;
            var isReliLoanStackVisible = !this.IsReliLoanStackVisible;

            // Closes both sections and resets both icons before reopening at most one. Example:
            // tapping Reli while home improvement is open closes home improvement and opens Reli.
            // Tapping an open section leaves both closed.
            this.IsHomeLoanStackVisible = false;
            this.IsReliLoanStackVisible = false;

            this.ToggleHomeLoanIcon();
            this.ToggleReliLoanIcon();

            // sender must be a StackLayout with a non-null StyleId. "HomeImprovement" toggles that
            // section, and any other StyleId toggles Reli.
            if ((sender as StackLayout).StyleId.Equals("HomeImprovement"))
            {
                this.IsHomeLoanStackVisible = isHomeLoanStackVisible;
                if (isHomeLoanStackVisible) this.ToggleHomeLoanIcon();
            }
            else
            {
                this.IsReliLoanStackVisible = isReliLoanStackVisible;
                if (isReliLoanStackVisible) this.ToggleReliLoanIcon();
            }
        }

        /// <summary>
        /// An async void event handler that shows HomeImprovementLoanSelectionPage through
        /// PushPopupSYMEREX.
        /// </summary>
        public async void HomeImprovementActionButton_BlockingClicked(object sender, System.EventArgs e)
        {
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(new HomeImprovementLoanSelectionPage());
        }

        /// <summary>
        /// Passes the Reli phone number resource to PhoneCallHelper, which handles the call dialog.
        /// </summary>
        public void ReLiCallButton_BlockingClicked(object sender, System.EventArgs e)
        {
            PhoneCallHelper.ProcessCallDialog(LoansResources.ReliLoanBottomPhone);
        }
    }
}
