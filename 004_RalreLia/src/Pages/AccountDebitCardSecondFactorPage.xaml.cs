/*
 * The page gives a new view model its own Navigation and only then calls InitializeComponent, so
 * bindings set up in XAML find the commands already in place. AcceptTapCommand opens the full-site
 * URL in a browser, and DoneCommand closes the page according to how many pages the navigation and
 * modal stacks hold. Each property setter raises PropertyChanged only when the new value differs
 * from the stored one.
 */
using System.Windows.Input;

using RalreLia.Helpers;
using RalreLia.Pages;

using Xamarin.Forms;

namespace RalreLia.Pages
{
    public partial class AccountDebitCardSecondFactorPage : ContentPage
    {
        /// <summary>
        /// The `as` cast yields null if BindingContext is later replaced with an object of another
        /// type.
        /// </summary>
        AccountDebitCardSecondFactorViewModel _vm => BindingContext as AccountDebitCardSecondFactorViewModel;

        public AccountDebitCardSecondFactorPage()
        {
            // DoneCommand inspects and pops this navigation object, so it acts on the stacks this
            // page belongs to.
            BindingContext = new AccountDebitCardSecondFactorViewModel(Navigation);

            InitializeComponent();
        }
    }

    public class AccountDebitCardSecondFactorViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        INavigation m__nav;
        protected INavigation _nav
        {
            get => m__nav;
            set
            {
                // Returning on an equal value keeps bound views from being notified when nothing
                // changed.
                if (Equals(m__nav, value))
                {
                    return;
                }
                m__nav = value;
                OnPropertyChanged("_nav");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            System.ComponentModel.PropertyChangedEventHandler changed = PropertyChanged;

            if (changed != null)
                changed(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        ICommand _AcceptTapCommand;
        public ICommand AcceptTapCommand
        {
            get => _AcceptTapCommand;
            set
            {
                if (Equals(_AcceptTapCommand, value))
                {
                    return;
                }
                _AcceptTapCommand = value;
                OnPropertyChanged("AcceptTapCommand");
            }
        }

        ICommand _DoneCommand;
        public ICommand DoneCommand
        {
            get => _DoneCommand;
            set
            {
                if (Equals(_DoneCommand, value))
                {
                    return;
                }
                _DoneCommand = value;
                OnPropertyChanged("DoneCommand");
            }
        }

        /// <summary>
        /// With no Application, or no MainPage, InitVM never runs and both commands stay null, so
        /// bound controls have no command to execute.
        /// </summary>
        public AccountDebitCardSecondFactorViewModel()
        {
            if (Application.Current.IsNull())
                return;

            if (!Application.Current.MainPage.IsNull())
            {
                _nav = Application.Current.MainPage.Navigation;
                InitVM();
            }
        }

        public AccountDebitCardSecondFactorViewModel(INavigation nav)
        {
            _nav = nav;
            InitVM();
        }

        /// <summary>
        /// The commands read _nav only when they execute, so _nav must be set before a command
        /// runs, not before InitVM.
        /// </summary>
        void InitVM()
        {
            AcceptTapCommand = new Command(() =>
            {
                RalreLia.Helpers.OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
            });

            DoneCommand = new Command(() =>
            {
                // For example, a navigation stack of 2 pops a modal, 3 pops to root, and 1 or 0
                // pops a modal only when the modal stack is non-empty. None of these calls is
                // awaited, so the command returns before the animation ends.
                int navStackCount = _nav.NavigationStack.Count;
                int modalStackCount = _nav.ModalStack.Count;

                if (navStackCount == 2)
                {
                    _nav.PopModalAsync(true);
                    return;
                }

                if (navStackCount > 1)
                {
                    _nav.PopToRootAsync(true);
                    return;
                }

                if (modalStackCount > 0)
                {
                    _nav.PopModalAsync(true);
                }
            });
        }
    }
}
