/*
 * Backs a popup dialog that has a title, a message and two commands, and notifies bindings through
 * INotifyPropertyChanged. Both commands close the dialog by popping the top popup from
 * PopupNavigation. Only the accept command first sets IsTryAgain to true, so code that watches or
 * later reads that property can tell accept from cancel. The text defaults come from
 * CreditScoreResources, and the button width comes from the screen size at construction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Xamarin.Forms;

using Rg.Plugins.Popup.Services;

namespace RalreLia.CustomRenderers
{
    public class TryAgainDialogViewModel : INotifyPropertyChanged
    {
        private string titleText = CreditScoreResources.ScoreTrackerTitleText;
        private string messageText = CreditScoreResources.TryAgainErrorText;
        private ICommand acceptTapCommand;
        private ICommand cancelTapCommand;
        private bool isTryAgain;
        /// <summary>
        /// Computed once, when the view model is built, as half of the screen width less 60 units;
        /// for a 360-wide screen this gives (360 - 60) * 0.5 = 150.
        /// </summary>
        private double widthOfButtons = (App.ScreenSize.Width - 60) * 0.5;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate before the null check means that a handler removed between the
            // check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ICommand AcceptTapCommand
        {
            get => acceptTapCommand;
            set
            {
                if (object.Equals(acceptTapCommand, value)) return;
                acceptTapCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand CancelTapCommand
        {
            get => cancelTapCommand;
            set
            {
                if (object.Equals(cancelTapCommand, value)) return;
                cancelTapCommand = value;
                OnPropertyChanged();
            }
        }

        public string TitleText
        {
            get => titleText;
            set
            {
                if (string.Equals(titleText, value, StringComparison.Ordinal)) return;
                titleText = value;
                OnPropertyChanged();
            }
        }

        public string MessageText
        {
            get => messageText;
            set
            {
                if (string.Equals(messageText, value, StringComparison.Ordinal)) return;
                messageText = value;
                OnPropertyChanged();
            }
        }

        public bool IsTryAgain
        {
            get => isTryAgain;
            set
            {
                // Skipping an unchanged value means that setting IsTryAgain to true twice raises
                // only one notification.
                if (isTryAgain == value) return;
                isTryAgain = value;
                OnPropertyChanged();
            }
        }

        public double WidthOfButtons
        {
            get => widthOfButtons;
            set
            {
                if (widthOfButtons == value) return;
                widthOfButtons = value;
                OnPropertyChanged();
            }
        }

        public TryAgainDialogViewModel()
        {
            CancelTapCommand = new Command(() =>
            {
                CloseUp();
            });

            AcceptTapCommand = new Command(() =>
            {
                // This is set before closing, so the flag is already true when the popup goes
                // away. Cancel never resets it, so once accepted it stays true for this instance.
                IsTryAgain = true;
                CloseUp();
            });
        }

        public void CloseUp()
        {
            // The returned task is not awaited, so CloseUp returns before the pop finishes;
            // App.IsAnimationEnabled decides whether the pop animates.
            PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
        }
    }
}
