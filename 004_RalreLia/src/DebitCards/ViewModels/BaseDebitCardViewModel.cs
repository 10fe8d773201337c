/*
 * Provides a base view model for debit card screens that raises property-change notifications and
 * checks entry length, plus nested models for a user's card. UserDebitCards picks its image and
 * status text from whether the card starts off or restricted. It holds four CardTransaction
 * objects, each tracking a starting and a current blocked flag. Text changes reach ResetErrorText
 * through Entry_TextChanged, and derived view models override it.
 */
using Bank.Online.DebitCards;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.DebitCards.ViewModels
{
    public class BaseDebitCardViewModel : INotifyPropertyChanged
    {
        Xamarin.Forms.INavigation navigation;
        protected Xamarin.Forms.INavigation _nav
        {
            get
            {
                return this.navigation;
            }
            set
            {
                // An equal value returns early, so no event fires; otherwise listeners receive
                // "_nav" as the property name through CallerMemberName.
                if (object.Equals(this.navigation, value))
                {
                    return;
                }
                this.navigation = value;
                this.OnPropertyChanged();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first, so a listener unsubscribing between the null
            // check and the call cannot leave a null delegate to invoke.
            var changed = PropertyChanged;
            if (changed != null)
            {
                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public BaseDebitCardViewModel(INavigation nav)
        {
            _nav = nav;
        }

        public virtual void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ResetErrorText();
        }

        public virtual void ResetErrorText()
        {
        }

        /// <summary>
        /// Treats ExtendedState as a length limit and returns true when the text is longer. Empty
        /// text or an empty ExtendedState gives false. Example: with ExtendedState "4", text
        /// "12345" gives 4 - 5 = -1, so true, and "1234" gives 0, so false.
        /// </summary>
        protected bool IsTextToLong(ExtendedEntry eField)
        {
            if (String.IsNullOrEmpty(eField.Text) || string.IsNullOrEmpty(eField.ExtendedState)) return false;

            int minLength = Convert.ToInt32(eField.ExtendedState);
            int entryLength = eField.Text.Length;
            return ((minLength - entryLength) < 0);
        }

        public class CardTransaction
        {
            public bool InitialState { get; set; }
            public bool CurrentState { get; set; }
            /// <summary>
            /// A false CurrentState reads as allowed and a true one as blocked.
            /// </summary>
            public string StateStatus => !CurrentState ? DebitCardResources.AllowedText : DebitCardResources.BlockedText;
            /// <summary>
            /// Sets both flags alike, so comparing CurrentState with InitialState later shows
            /// whether the user changed it.
            /// </summary>
            public void Init(bool state)
            {
                InitialState = CurrentState = state;
            }
        }

        public class UserDebitCards
        {
            public string CardHolderName { get; set; }
            public string CardNumber { get; set; }
            public string AccountName { get; set; }
            public string AccountMask { get; set; }
            /// <summary>
            /// With AccountName "Checking" and AccountMask "1234" this yields "Checking...
            /// ...1234".
            /// </summary>
            public string AccountLabel { get => $"{AccountName}... ...{AccountMask}"; }
            public string AccountLabelWithBalance { get => $"{AccountName} ...{AccountMask}\n{DebitCardResources.CardAccountAvailBalance} {AccountBalance}"; }
            public string AccountBalance { get; set; }
            public ImageSource CardImage { get; set; }
            public string CardHolder => $"{CardHolderName} - {CardNumber}";
            public string CardStatusText { get; set; }
            public bool Restricted { get; set; }
            private bool _Disabled;
            public bool Disabled
            {
                get => _Disabled;
                // Setting true swaps in the error image and text; setting false keeps whatever was
                // last set.
                set
                {
                    _Disabled = value;
                    if (value)
                    {
                        CardImage = Constants.DebitCardError;
                        CardStatusText = DebitCardResources.CardError;
                    }
                }
            }
            public bool InitialState { get; set; }
            public DebitCard Card { get; set; }

            public CardTransaction InStoreState { get; set; }
            public CardTransaction OnlineState { get; set; }
            public CardTransaction ATMState { get; set; }
            public CardTransaction InternationalState { get; set; }
            public UserDebitCards(bool _InitialState, bool _restricted = false)
            {
                InitialState = _InitialState;
                Restricted = _restricted;
                // A true starting state shows the card as off; otherwise the restricted flag
                // chooses between the restricted and on visuals.
                if (_InitialState)
                {
                    CardImage = Constants.DebitCardOff;
                    CardStatusText = DebitCardResources.CardStatusOff;
                }
                else
                {
                    CardImage = Restricted ? Constants.DebitCardRestricted : Constants.DebitCardOn;
                    CardStatusText = Restricted ? DebitCardResources.CardRestricted : DebitCardResources.CardStatusOn;
                }

                // Each transaction type starts with both flags false, which reads as allowed,
                // until Init is called.
                InStoreState = new CardTransaction();
                OnlineState = new CardTransaction();
                ATMState = new CardTransaction();
                InternationalState = new CardTransaction();
            }
        }

        public enum DebitCardState
        {
            On, Off, Restricted
        };
    }
}
