/*
 * Backs the Western Union send-money start screen, which lists the sender's previous receivers and
 * manages the sender's own membership number. The constructor copies receivers and the stored
 * number from SenderProfile, and sets the add-or-update mode from whether a number exists.
 * Input-stack visibility, button text, button colour and the delete symbol are computed
 * properties; SetStackVisibility raises the notifications that refresh them. Tapping a receiver
 * checks the stored number, fills SenderProfile.PendingTransaction and starts a transfer through
 * WesternUnionClient. The callback then opens the existing-receiver page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Bank.Online.WesternUnion;
using RalreLia.Config;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewModels
{
    public class SendMoneyMainViewModel : BaseWesternUnionViewModel
    {
        #region backingherbiesthatgoooon
        private bool _IsMyWUNumberAvailable;
        private bool _IsEditMyWUNumber;
        private bool _IsMyWUInputStackVisible;
        private bool _IsAddMyWUButtonEnabled;

        private string _myWUNumber;
        private string _newMyWUNumber;

        /// <summary>
        /// True while in add mode, meaning no number was stored or it was deleted. False after the
        /// edit tap, and AddMyUWButtonText then shows the update caption.
        /// </summary>
        private bool bAddOrEditOperation = false;
        #endregion backingherbiesthatgoooon

        private ObservableCollection<Receivers> _prevTransactions;

        private Receivers _firstItem;
        /// <summary>
        /// Page handed to WesternUnionClient when a transfer is started from a tapped receiver.
        /// </summary>
        private Page page;


        public bool IsMyWUNumberAvailable
        {
            get { return _IsMyWUNumberAvailable; }
            set
            {
                if (_IsMyWUNumberAvailable == value) return;

                _IsMyWUNumberAvailable = value;
                OnPropertyChanged();
            }
        }

        public bool IsEditMyWUNumber
        {
            get { return _IsEditMyWUNumber; }
            set
            {
                if (_IsEditMyWUNumber == value) return;

                _IsEditMyWUNumber = value;
                OnPropertyChanged();
            }
        }

        public bool IsMyWUInputStackVisible
        {
            get { return _IsMyWUInputStackVisible; }
            set
            {
                if (_IsMyWUInputStackVisible == value) return;

                _IsMyWUInputStackVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsAddMyWUButtonEnabled
        {
            get { return _IsAddMyWUButtonEnabled; }
            set
            {
                if (_IsAddMyWUButtonEnabled == value) return;

                _IsAddMyWUButtonEnabled = value;
                OnPropertyChanged();
                // The button colour is derived from this flag, so its binding must be refreshed
                // here as well.
                OnPropertyChanged("AddMyWUButtonColor");
            }
        }

        /// <summary>
        /// Reads the session cache rather than Membership, so it changes only when
        /// SetStackVisibility raises its notification.
        /// </summary>
        public bool IsMyWUDeleteSymbolVisible => (SessionCache.WUMembership != null);

        public string Membership
        {
            get { return _myWUNumber; }
            set
            {
                if (string.Equals(_myWUNumber, value, StringComparison.Ordinal)) return;

                _myWUNumber = value;

                // Keeps availability in step with the number. Blank or whitespace counts as no
                // number and makes the input stack visible at the next SetStackVisibility.
                IsMyWUNumberAvailable = !String.IsNullOrWhiteSpace(_myWUNumber);
                

                OnPropertyChanged();
            }
        }

        public string NewMyWUNumber
        {
            get { return _newMyWUNumber; }
            set
            {
                if (string.Equals(_newMyWUNumber, value, StringComparison.Ordinal)) return;

                _newMyWUNumber = value;
                OnPropertyChanged();
            }
        }

        public string AddMyUWButtonText
        {
            get { return bAddOrEditOperation ? WesternUnionResources.AddMyWUNumber : WesternUnionResources.UpdateMyWUNumber;  }
        }

        public Color AddMyWUButtonColor => IsAddMyWUButtonEnabled ? StyleHelper.ButtonGreen : Color.FromHex(ColorResources.LightGrayText);

        public ObservableCollection<Receivers> PrevTransactions
        {
            get => _prevTransactions;
            set
            {
                if (Equals(PrevTransactions, value)) return;

                _prevTransactions = value;
                OnPropertyChanged();
                // NumberOfTransactions is derived from this collection, so its binding is
                // refreshed with it.
                OnPropertyChanged("NumberOfTransactions");
            }
        }

        /// <summary>
        /// Depends on the constructor assigning PrevTransactions before anything reads this.
        /// </summary>
        public int NumberOfTransactions => PrevTransactions.Count;

        public Receivers FirstItem
        {
            get => _firstItem;
            private set
            {
                if (Equals(_firstItem, value)) return;

                _firstItem = value;
                OnPropertyChanged();
            }
        }

        public SendMoneyMainViewModel(INavigation nav, Page _page) : base(nav)
        {
            // Marks the shared user profile as being in a send flow before any receivers are
            // loaded.
            WUUserProfile.Instance.IsSendTransaction = true;
            page = _page;

            PrevTransactions = new ObservableCollection<Receivers>();
            LoadTransactions();

            // Membership must be set first: both the mode flag and SetStackVisibility read state
            // that this assignment produces.
            Membership = SenderProfile.Membership;
            bAddOrEditOperation = (String.IsNullOrWhiteSpace(Membership));
            SetStackVisibility();
        }

        /// <summary>
        /// Rebuilds the list from SenderProfile.PreviousReceivers. FirstItem changes only when at
        /// least one receiver exists, so an empty list keeps the old FirstItem.
        /// </summary>
        private void LoadTransactions()
        {
            PrevTransactions.Clear();

            foreach (var t in SenderProfile.PreviousReceivers)
            {
                PrevTransactions.Add(t);
            }

            if (NumberOfTransactions > 0)
            {
                FirstItem = PrevTransactions[0];
            }
        }

        /// <summary>
        /// Appends to the list without clearing it. A null collection is ignored.
        /// </summary>
        public void UpdateReceivers(PersonCollection receivers)
        {
            if (receivers == null)
                return;

            foreach (Person person in receivers)
            {
                // The first surname entry always becomes LastName, so a person with an empty
                // Surname list would fail on this indexer.
                var r = new Receivers
                {
                    Oid = person.Oid,
                    CountryRegion = person.Country,
                    StateRegion = person.Region,
                    CityPlace = person.Place,
                    FirstName = person.GivenName,
                    LastName = person.Surname[0],
                    Membership = person.Membership,
                    DefaultSurnameFormat = person.Country.DefaultSurnameFormat.GetValueOrDefault(),
                    ReceiverDestination = person.Destination,
                };

                // With two or more surnames, the first and second become paternal and maternal
                // names. For example, ["Garcia","Lopez"] gives LastName and PaternalName "Garcia",
                // MaternalName "Lopez", with the paternal-maternal format switched on.
                if (person.Surname.Count > 1)
                {
                    r.PaternalName = person.Surname[0];
                    r.MaternalName = person.Surname[1];
                    r.UsePaternalMaternalName = true;
                }

                PrevTransactions.Add(r);
            }

            // FirstItem is the head of the whole list, which may be an earlier receiver rather
            // than one just added.
            if (NumberOfTransactions > 0)
            {
                FirstItem = PrevTransactions[0];
            }
        }

        /// <summary>
        /// Drops every receiver that carries a non-blank membership number, typically after the
        /// sender's own number changes or is removed.
        /// </summary>
        public void RemoveMyWUReceivers()
        {
            // Walks backwards so RemoveAt never shifts an index not yet visited.
            for (int i = PrevTransactions.Count - 1; i > -1; i--)
            {
                if (!string.IsNullOrWhiteSpace(PrevTransactions[i].Membership))
                {
                    PrevTransactions.RemoveAt(i);
                }
            }
        }

        public async void NewReceiver_BlockingClicked(object sender, EventArgs e)
        {
            SessionCache.WUSendMoneyTransfer = null;
            await _nav.PushAsyncSingle(new SendMoneyEditReceiverInfoPage(true));
        }

        public async void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            //clear selected item
            var lv = sender as ListView;
            // Clearing the selection lets the same row be tapped again.
            lv.SelectedItem = null;

            // Valid only when nothing is left unsaved in the input box. A non-empty stored number
            // must also be nine characters or begin with the literal prefix, so "12345" fails both
            // tests and shows the error toast.
            var bRet = string.IsNullOrWhiteSpace(NewMyWUNumber);
            if (!String.IsNullOrEmpty(Membership))
            {
                if ((Membership.Length != 9) && (!Membership.StartsWith(".....", StringComparison.CurrentCultureIgnoreCase)))
                    bRet = false;
            }

            if (bRet == false)
            {
                await new ToastHelper().ShowToastError(
                    WesternUnionResources.MyWUNumberEnteredIsInvalidToastTitle,
                    WesternUnionResources.MyWUNumberEnteredIsInvalid,
                    3.5);
                return;
            }

            // The stored number goes into the pending transaction before the receiver is checked,
            // even for an empty receiver row.
            SenderProfile.PendingTransaction.MyWUNumber = Membership;

            //selected receiver
            var r = e.Item as Receivers;
            if (r.IsEmpty == false)
            {
                //set up transaction
                SenderProfile.PendingTransaction.Receiver = r;
                // The receiver is assigned first and Reset is called right after.
                SenderProfile.PendingTransaction.Reset();

                var wuApi = new WesternUnionClient(page);

                var s = new SendMoneyTransferRequest
                {
                    Receiver = new ManageReceiverRequest()
                };

                // Reuses the Id of a transfer already held in the session cache; otherwise the
                // request carries no Id.
                if (SessionCache.WUSendMoneyTransfer?.Transfer != null)
                {
                    s.Id = SessionCache.WUSendMoneyTransfer.Transfer.Id;
                }

                s.Receiver.Oid = r.Oid;
                s.Receiver.Membership = r.Membership;

                // InitResults is passed as the callback that continues navigation.
                await wuApi.SendInit(InitResults, s, true);
            }
            
        }

        /// <summary>
        /// Both arguments are ignored; the call only moves on to the existing-receiver page.
        /// </summary>
        internal async void InitResults(Services.Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
        {
            await _nav.PushAsyncSingle(new SendMoneyExistingReceiverPage());
        }

        /// <summary>
        /// Enables the add button only at exactly nine characters. Longer text is put back to the
        /// old value, which raises this handler again with the shorter text. Null text is ignored.
        /// </summary>
        public void EnterMyWU_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;

            if (e.NewTextValue != null)
            {
                if (e.NewTextValue.Length == 9)
                {
                    IsAddMyWUButtonEnabled = true;
                }
                else if (e.NewTextValue.Length < 9)
                {
                    IsAddMyWUButtonEnabled = false;
                }
                else if (e.NewTextValue.Length > 9)
                {
                    entry.Text = e.OldTextValue;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the nine-character check has enabled the button. The new number is
        /// committed to Membership, which updates availability, before the edit stack is hidden.
        /// </summary>
        public async void AddMyWUButton_BlockingClicked(PersonCollection receivers)
        {
            if (IsAddMyWUButtonEnabled)
            {
                Membership = NewMyWUNumber;
                NewMyWUNumber = string.Empty;
                IsEditMyWUNumber = false;
                SetStackVisibility();

                String strToastText = WesternUnionResources.MyWUNumberSuccessfulToast;
                // In add mode with existing receivers, or in update mode, receivers tied to a
                // membership number are dropped. Add mode with no receivers only changes the toast
                // text.
                if (bAddOrEditOperation && (receivers != null && receivers.Count > 0))
                {
                    RemoveMyWUReceivers();
                    strToastText = WesternUnionResources.MyWUNumberUpdateToast;
                }
                else if (bAddOrEditOperation)
                
                {
                    strToastText = WesternUnionResources.MyWUNumberSuccessfulNoReceiversToast;
                }
                else
                {
                    RemoveMyWUReceivers();
                    strToastText = WesternUnionResources.MyWUNumberUpdateToast;
                }

                await new ToastHelper().ShowToast(
                        AppResources.ToastUpdated,
                        strToastText,
                        3.5);
            }
        }

        /// <summary>
        /// Toggles edit mode. Entering it disables the add button until nine characters are typed
        /// and switches to update mode; leaving it keeps the mode flag as it is.
        /// </summary>
        public void EditMyWUNumberTap_Tapped(object sender, EventArgs e)
        {
            if (IsEditMyWUNumber == false)
            {
                IsEditMyWUNumber = true;
                IsAddMyWUButtonEnabled = false;
                bAddOrEditOperation = false;
            }
            else
            {
                IsEditMyWUNumber = false;
            }

            SetStackVisibility();
            NewMyWUNumber = string.Empty;
        }

        /// <summary>
        /// The input is shown while editing or when no number is stored. Example: Membership ""
        /// gives visible; a stored number with no edit gives hidden.
        /// </summary>
        private void SetStackVisibility()
        {
            if (IsEditMyWUNumber || !IsMyWUNumberAvailable)
            {
                IsMyWUInputStackVisible = true;
            }
            else
            {
                IsMyWUInputStackVisible = false;
            }

            // Both properties are computed without their own notifications, so every state change
            // must pass through here for the view to update.
            OnPropertyChanged("IsMyWUDeleteSymbolVisible");
            OnPropertyChanged("AddMyUWButtonText");
        }

        /// <summary>
        /// Clears the number both here and in SenderProfile, removes membership-linked receivers
        /// and returns to add mode. It returns the toast's result.
        /// </summary>
        public async Task<bool> NaviagateDeleteTap_Tapped()
        {
            RemoveMyWUReceivers();
            NewMyWUNumber = string.Empty;
            Membership = string.Empty;
            SenderProfile.Membership = string.Empty;
            bAddOrEditOperation = true;
            SetStackVisibility();
            return await new ToastHelper().ShowToast(
                        AppResources.ToastUpdated,
                        WesternUnionResources.WUNumberRemovedMessage,
                        3.5);
        }
    }


}
