/*
 * Exposes one bindable command that closes the current modal page without animation. The page must
 * hand over its navigation through SetNavigation before DoneCommand runs, because the command
 * handler pops the modal page through that stored navigation.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace RalreLia.Authentication.ContactInformation
{
    public class ContactInfoLandingViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // The null-conditional call makes raising the event a no-op when nothing is bound.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        public INavigation _nav;

        private ICommand _doneCommand;
        public ICommand DoneCommand
        {
            get =>
                _doneCommand;
            set
            {
                // Assigning the same command again returns early, so bindings are not notified of
                // a change that did not happen.
                if (object.Equals(_doneCommand, value))
                    return;

                _doneCommand = value;
                this.OnPropertyChanged();
            }
        }


        public ContactInfoLandingViewModel()
        {
            DoneCommand = new Command(DoneCommandExecuted);
        }

        private void DoneCommandExecuted(object obj)
        {
            _nav.PopModalAsync(false);
        }

        public void SetNavigation(INavigation nav)
        {
            _nav = nav;
        }
    }       
}
