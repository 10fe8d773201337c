/*
 * Holds the state for choosing between two home-improvement loan options. Each option has two
 * checkmark flags, one for the unselected image and one for the selected image. It also holds the
 * URL of the chosen application and whether the start button is enabled. Each property raises
 * PropertyChanged only when its value actually changes. The tap handler first resets both options,
 * then marks the tapped one by StyleId, stores its URL and enables the button.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RalreLia.Controls;
using RalreLia.Loans.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.Loans.ViewModels
{
    public class HomeImprovementLoanSelectorViewModel : INotifyPropertyChanged
    {
        private bool isLessCheckmarkVisible;

        public bool IsLessCheckmarkVisible
        {
            get => isLessCheckmarkVisible;
            set
            {
                if (isLessCheckmarkVisible == value)
                    return;

                isLessCheckmarkVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isLessSelectedCheckmarkVisible;

        public bool IsLessSelectedCheckmarkVisible
        {
            get => isLessSelectedCheckmarkVisible;
            set
            {
                if (isLessSelectedCheckmarkVisible == value)
                    return;

                isLessSelectedCheckmarkVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isMoreCheckmarkVisible;

        public bool IsMoreCheckmarkVisible
        {
            get => isMoreCheckmarkVisible;
            set
            {
                if (isMoreCheckmarkVisible == value)
                    return;

                isMoreCheckmarkVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isMoreSelectedCheckmarkVisible;

        public bool IsMoreSelectedCheckmarkVisible
        {
            get => isMoreSelectedCheckmarkVisible;
            set
            {
                if (isMoreSelectedCheckmarkVisible == value)
                    return;
                isMoreSelectedCheckmarkVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _IsStartApplicationButtonEnabled;

        public bool IsStartApplicationButtonEnabled
        {
            get => _IsStartApplicationButtonEnabled;
            set
            {
                if (_IsStartApplicationButtonEnabled == value)
                    return;
                _IsStartApplicationButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        private INavigation navigation;

        protected INavigation _nav
        {
            get => navigation;
            set
            {
                if (Equals(navigation, value))
                    return;
                navigation = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This is a public field, not a property, so bindings are never notified when it changes
        /// and callers must read it directly.
        /// </summary>
        public string LoanUrl = string.Empty;

        public HomeImprovementLoanSelectorViewModel(INavigation nav)
        {
            this._nav = nav;
            // The start button stays disabled until one of the options has been tapped.
            this.IsStartApplicationButtonEnabled = false;
            this.LoanUrl = string.Empty;
            this.InitCheckMarks();
        }

        /// <summary>
        /// Puts both options into the unselected state, with plain checkmarks shown and selected
        /// checkmarks hidden.
        /// </summary>
        private void InitCheckMarks()
        {
            this.IsLessCheckmarkVisible = true;
            this.IsLessSelectedCheckmarkVisible = false;
            this.IsMoreCheckmarkVisible = true;
            this.IsMoreSelectedCheckmarkVisible = false;
        }

        public void LessMoreContainerStackTap_Tapped(object sender, System.EventArgs e)
        {
            InitCheckMarks();

            // sender must be a StackLayout with a non-null StyleId, otherwise this throws.
            // "LessThan2500" selects the first option, and any other StyleId selects the second.
            if ((sender as StackLayout).StyleId.Equals("LessThan2500"))
            {
                this.IsLessCheckmarkVisible = false;
                this.IsLessSelectedCheckmarkVisible = true;
                this.LoanUrl = LoansResources.HomeImprovementLessThan2500URL;
            }
            else
            {
                this.IsMoreCheckmarkVisible = false;
                this.IsMoreSelectedCheckmarkVisible = true;
                this.LoanUrl = LoansResources.HomeImprovementMoreThan2500URL;
            }

            this.IsStartApplicationButtonEnabled = true;

            // The setters skip notification when a value does not change, but these calls notify
            // all four flags regardless.
            OnPropertyChanged("IsLessCheckmarkVisible");
            OnPropertyChanged("IsLessSelectedCheckmarkVisible");
            OnPropertyChanged("IsMoreCheckmarkVisible");
            OnPropertyChanged("IsMoreSelectedCheckmarkVisible");
        }
    }
}
