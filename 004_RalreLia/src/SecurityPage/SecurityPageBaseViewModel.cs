/*
 * Base class for the security pages. It supplies change notification, a public page reference and
 * a DoneCommand that closes the current page. The constructor creates DoneCommand, but the command
 * does nothing until SetPage supplies a page.
 */
using System;

using RalreLia.Helpers;
using RalreLia.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.SecurityPage
{
    public class SecurityPageBaseViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            System.ComponentModel.PropertyChangedEventHandler changed = PropertyChanged;

            if (changed != null)
                changed(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        System.Windows.Input.ICommand _DoneCommand;
        public System.Windows.Input.ICommand DoneCommand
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

        public SecurityPageBaseViewModel()
        {
            DoneCommand = new Command(DoneCommandExecuted);
        }

        /// <summary>
        /// Set through SetPage. While it is null, DoneCommand and the derived navigation commands
        /// return without acting.
        /// </summary>
        public Page page;

        public void SetPage(Page _page)
        {
            page = _page;
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it.
        /// </summary>
        public async void DoneCommandExecuted(object obj)
        {
            if (page.IsNull())
                return;

            int navStackCount = page.Navigation.NavigationStack.Count;
            int modelStackCount = page.Navigation.ModalStack.Count;

            // When each stack holds exactly one page, the page is the single page of a modal, so
            // the whole modal is closed. For example, 1 and 1 pops the modal, while 3 and 1 pops
            // one level off the navigation stack.
            if (navStackCount == modelStackCount && navStackCount == 1)
            {
                await page.Navigation.PopModalAsync(App.IsAnimationEnabled);
            }
            else
            {
                await page.Navigation.PopAsync(App.IsAnimationEnabled);
            }
        }
    }
}
