/*
 * View model for the send-money overview that exposes FaqCommand for binding and raises
 * PropertyChanged when it is replaced. The command is created in the constructor, and
 * SetNavigation stores the INavigation handed in by the caller.
 */
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace RalreLia.SendMoney.Views
{
    public class SendMoneyOverviewViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        
        private INavigation _nav;

        private ICommand _faqCommand;
        public ICommand FaqCommand
        {
            get
            {
                return _faqCommand;
            }
            set
            {
                // Replacing the command with the same instance sends no notification.
                if (Equals(_faqCommand, value))
                {
                    return;
                }

                _faqCommand = value;
                OnPropertyChanged();
            }
        }

        public SendMoneyOverviewViewModel()
        {
            // Created once per instance, so bindings see a command as soon as the view model
            // exists.
            FaqCommand = new Command(FaqCommandExecuted);
        }


        private void FaqCommandExecuted(object obj)
        {

        }
        /// <summary>
        /// Stores the caller's navigation object; this view model never creates one itself.
        /// </summary>
        public void SetNavigation(INavigation nav)
        {
            _nav = nav;
        }
    }
}
