/*
 * Base view model for the credit-score screens: it exposes bindable commands and layout widths,
 * and raises PropertyChanged only when a value actually changes. Both constructors store an
 * INavigation and then run InitVM. InitVM computes the button width, wires Cancel to pop the
 * current popup, and wires Done to pop the navigation stack to its root. The parameterless
 * constructor takes the main page's navigation, and returns before InitVM when there is no current
 * application or main page, leaving the commands null. AcceptTapCommand is not assigned here;
 * subclasses set it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class BaseCreditScoreViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The field initializer runs before any constructor body, so InitVM already sees a border
        /// width of 30.
        /// </summary>
        private double _borderWidth = (double)30;
        #region Constructor

        public BaseCreditScoreViewModel()
        {
            // Returning here leaves _nav null and every command unset; SetNavigation can supply
            // navigation later, but it does not wire the commands.
            if (Application.Current == null)
                return;

            if (Application.Current.MainPage != null)
            {
                _nav = Application.Current.MainPage.Navigation;
                InitVM();
            }
        }

        public BaseCreditScoreViewModel(INavigation nav)
        {
            _nav = nav;
            InitVM();
        }
        #endregion


        #region Variables
        private INavigation _navigation;
        private ICommand _AcceptTapCommand;
        private ICommand _CancelTapCommand;
        private ICommand _doneCommand;


        /// <summary>
        /// CallerMemberName makes this setter raise PropertyChanged with the name "_nav".
        /// </summary>
        protected INavigation _nav
        {
            get => _navigation;
            set
            {
                if (object.Equals(_navigation, value))
                    return;

                _navigation = value;

                OnPropertyChanged();
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null dereference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Method
        public void SetNavigation(INavigation nav)
        {
            this._nav = nav;
        }

        /// <summary>
        /// Initialize VM
        /// </summary>
        private void InitVM()
        {
            // Computed once, so later BorderWidth changes do not resize the buttons. For example,
            // a screen width of 400 gives (400 - 30 * 2) * 0.5 = 170.
            WidthOfButtons = (App.ScreenSize.Width - (BorderWidth * 2)) * 0.5;
            CancelTapCommand = new Command(() =>
            {
                CloseUp();
            });

            DoneCommand = new Command(() =>
            {
                DoneCommandMethod();

            });
        }

        public void CloseUp()
        {
            // Pops the topmost page from the Rg.Plugins popup stack without awaiting it; the App
            // flag decides whether the pop is animated.
            PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
        }
        public void DoneCommandMethod()
        {
            // Depends on _nav being set, so it only works on instances built with a navigation or
            // given one through SetNavigation.
            _nav.PopToRootAsync(true);
        }
        #endregion

        #region Properties
        public ICommand AcceptTapCommand
        {
            get => _AcceptTapCommand;
            set
            {
                if (object.Equals(_AcceptTapCommand, value))
                    return;

                _AcceptTapCommand = value;
                OnPropertyChanged();
            }
        }
        public ICommand CancelTapCommand
        {
            get => _CancelTapCommand;
            set
            {
                if (object.Equals(_CancelTapCommand, value))
                    return;

                _CancelTapCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand DoneCommand
        {
            get => _doneCommand;
            set
            {
                if (object.Equals(_doneCommand, value))
                    return;

                _doneCommand = value;
                OnPropertyChanged();
            }
        }


        public double BorderWidth
        {
            get => _borderWidth;
            set
            {
                // Exact double comparison, so only an identical value suppresses the notification.
                if (_borderWidth == value)
                    return;

                _borderWidth = value;
                OnPropertyChanged();
            }
        }

        private double _widthOfButtons;
        

        public double WidthOfButtons
        {
            get => _widthOfButtons;
            set
            {
                if (_widthOfButtons == value)
                    return;

                _widthOfButtons = value;
                OnPropertyChanged();
            }
        }
        #endregion
    }
}
