/*
 * View model for the send-money overview. It exposes a FAQ command that raises change
 * notifications when replaced. It also keeps an INavigation reference passed in through
 * SetNavigation.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.SendMoney
{
    public class SendMoneyOverviewViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// When called with no argument, CallerMemberName fills in the name of the calling member.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        Xamarin.Forms.INavigation _nav;

        ICommand faqCommand;
        public ICommand FaqCommand
        {
            get
            {
                return faqCommand;
            }
            set
            {
                // If the same instance is assigned again, the setter returns before storing it and
                // raises no PropertyChanged. A new value is stored, and then "FaqCommand" is
                // raised.
                if (object.Equals(faqCommand, value))
                    return;
                faqCommand = value;
                OnPropertyChanged("FaqCommand");
            }
        }

        public SendMoneyOverviewViewModel()
        {
            FaqCommand = new Command(FaqCommandExecuted);
        }

        private void FaqCommandExecuted(object obj)
        {

        }

        public void SetNavigation(Xamarin.Forms.INavigation nav)
        {
            _nav = nav;
        }

    }
}
