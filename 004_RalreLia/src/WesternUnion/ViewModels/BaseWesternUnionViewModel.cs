/*
 * Shared base for the Western Union view models. It raises property-change notifications for data
 * binding, holds the page navigation and the shared user profile, and handles the toolbar cancel
 * and back actions. Cancelling shows a confirmation popup. If the user accepts, it clears the
 * profile and the cached send and receive transfers, then trims the navigation stack back to the
 * overview page. Subclasses may override ResetErrorText, which Entry_TextChanged calls on every
 * edit, and Toolbar_Clicked. Helpers compare an entry's text length with a maximum stored in its
 * ExtendedState, and the international flag switches three label texts between international and
 * domestic wording.
 */
using System;
using System.ComponentModel;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewModels
{
    public abstract class BaseWesternUnionViewModel : INotifyPropertyChanged
    {
        #region Private Members
        private INavigation navigation;
        #endregion

        private bool isInternational;

        /// <summary>
        /// The setter ignores an equal value, so a notification is raised only on a real change.
        /// </summary>
        protected INavigation _nav
        {
            get => navigation;
            set
            {
                if (Equals(this.navigation, value))
                {
                    return;
                }
                this.navigation = value;
                OnPropertyChanged();
            }
        }

        #region Event Handlers
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this with no
        /// argument. The null check makes this a no-op while nothing is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public async virtual void Toolbar_Clicked(object sender, EventArgs e)
        {
            // Needs at least two pages on the stack, because the warning text includes the title
            // of the page at index 1, the one just above the root.
            var warningText = string.Format(WesternUnionResources.WUCancelFormat, _nav.NavigationStack[1].Title);

            SytadorDialogPage dialog = new SytadorDialogPage(
                WesternUnionResources.WUCancelTitleText,
                warningText,
                WesternUnionResources.WUCancelText,
                WesternUnionResources.DoNotCancel,
                false
              );

            // Runs only when the user accepts the dialog. Declining leaves the transaction and the
            // stack untouched.
            dialog.Accepted += (o, ex) =>
            {
                WUUserProfile.Instance.Cancel();
                //Remove the profiles and start over
                SessionCache.WUSendMoneyTransfer = null;
                SessionCache.WUReceiveMoneyTransfer = null;
                //Set the status here for the next time you go to WU
                WUUserProfile.Instance.TransactionStatus = "Transaction Cancelled";

                ReturnToPage(typeof(WesternUnionOverviewPage));
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog); //popup
        }

        public async void BackToolbar_Clicked(object sender, EventArgs e)
        {
            await _nav.PopAsync();
        }

        public virtual void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ResetErrorText();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Walks down from the page just under the top toward index 1 and removes each page that is
        /// not of the requested type. At the first match it pops the top page, so the match is
        /// shown. Example: for the stack [root, Overview, A, B, Top] with Overview requested, B and
        /// A are removed and then Top is popped. Index 0 is never visited. If no page matches, the
        /// pages are removed but nothing is popped.
        /// </summary>
        protected void ReturnToPage(Type pageToGoTo)
        {
            for (int x = _nav.NavigationStack.Count - 2; x > 0; x--)
            {
                var p = _nav.NavigationStack[x];
                if (p.GetType() != pageToGoTo)
                {
                    _nav.RemovePage(p);
                }
                else
                {
                    BackToolbar_Clicked(null, null);
                    return;
                }
            }
        }

        public virtual void ResetErrorText()
        {
        }
        #endregion

        #region Public Members
        /// <summary>
        /// The setter also notifies the three label properties that read this flag, so bound labels
        /// switch wording together.
        /// </summary>
        public bool IsInternational
        {
            get => isInternational;
            set
            {
                if (isInternational == value)
                {
                    return;
                }
                isInternational = value;
                OnPropertyChanged("ReceiverText");
                OnPropertyChanged("DateOfTransactionText");
                OnPropertyChanged("DateAndTimeOfTransactionText");
                OnPropertyChanged(nameof(IsInternational));
            }
        }

        private WUUserProfile senderProfile;
        protected WUUserProfile SenderProfile
        {
            get => senderProfile;
            set
            {
                if (Equals(this.senderProfile, value))
                {
                    return;
                }
                this.senderProfile = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every subclass starts with the navigation passed by its creator, and its SenderProfile
        /// refers to WUUserProfile.Instance.
        /// </summary>
        protected BaseWesternUnionViewModel(INavigation nav)
        {
            _nav = nav;
            SenderProfile = WUUserProfile.Instance;
        }

        /// <summary>
        /// Prepares for a new transaction after one has finished. The status is set to mark
        /// completion, unlike the cancel path, which marks it cancelled.
        /// </summary>
        protected void ReInit()
        {
            SessionCache.ResetWesternUnionTransaction();
            WUUserProfile.Instance.Init();
            WUUserProfile.Instance.TransactionStatus = "Transaction Complete";
        }

        /// <summary>
        /// Example: with ExtendedState "10" and 12 characters of text, 10 - 12 = -2, so the result
        /// is true. With exactly 10 characters the difference is 0, so the result is false. Empty
        /// text or an empty ExtendedState returns false, and a non-numeric ExtendedState makes
        /// Convert.ToInt32 throw.
        /// </summary>
        protected bool IsTextToLong(ExtendedEntry eField)
        {
            if (string.IsNullOrEmpty(eField.Text) || string.IsNullOrEmpty(eField.ExtendedState))
                return false;
            //Get max length
            int max = Convert.ToInt32(eField.ExtendedState);
            //Convert length to int
            int current = eField.Text.Length;
            //If subtracting the max messageLength from the current message length is greater the lose the extra character.
            return max - current < 0;
        }

        /// <summary>
        /// Example: with ExtendedState "10" and text "abcd", the value 6 is formatted into
        /// RemainingFormat. Text longer than the maximum yields a negative count. Unlike
        /// IsTextToLong, this method does not check ExtendedState first.
        /// </summary>
        protected string SetRemainingText(ExtendedEntry eField)
        {
            //Get max length
            int max = Convert.ToInt32(eField.ExtendedState);
            //Convert length to int
            int current = string.IsNullOrEmpty(eField.Text) ? 0 : eField.Text.Length;
            return string.Format(WesternUnionResources.RemainingFormat, max - current);
        }

        /// <summary>
        /// Read-only. Bound labels refresh through the notifications raised by the IsInternational
        /// setter.
        /// </summary>
        public string ReceiverText
        {
            get => IsInternational ? WesternUnionResources.Receiver : WesternUnionResources.DomesticReceiver;
        }

        public string DateOfTransactionText
        {
            get => IsInternational ? WesternUnionResources.DateOfTransactions : WesternUnionResources.DateOfTransaction;
        }

        public string DateAndTimeOfTransactionText
        {
            get => IsInternational ? WesternUnionResources.TransactionDates : WesternUnionResources.TransactionDate;
        }
        #endregion
    }
}
