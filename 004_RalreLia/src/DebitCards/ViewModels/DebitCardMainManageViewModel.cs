/*
 * Builds the debit card management screen's card list and visibility flags from the session cache.
 * SetDebitCardProfileAndSecondFactorState reads the profile's system protection to choose between
 * the normal view, a waiting-period notice and a disabled second-factor notice. LoadData converts
 * each cached card the user may manage into a UserDebitCards row, counts the cards without
 * management permission, sorts the rows by card number and publishes them through Cardlist. The
 * IsListViewVisible setter drives the no-card stack and the header, so later assignments in
 * LoadData override those derived values.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using Bank.Online.DebitCards;
using RalreLia.DebitCards.ViewCells;
using RalreLia.DebitCards.Views;
using RalreLia.Services;
using Xamarin.Forms;
using RalreLia.Config;
using RalreLia.TestAutomation;

#endregion

namespace RalreLia.DebitCards.ViewModels
{
    public class DebitCardMainManageViewModel : BaseDebitCardViewModel
    {
        #region Fields

        private List<UserDebitCards> _Cardlist;
        private int _DisabledCards;
        private bool _IsListViewVisible;
        private bool _IsNoCardsEnabledStackVisible;
        private bool _IsNoCardStackVisible;
        private bool _IsStandardHeaderVisible;
        private bool _SecondFactorEnabled;
        private bool _secondFactorDisabled;
        private bool _waitingPeriodEnabled;
        /// <summary>
        /// Working list that each LoadData call refills; it is exposed only through the sorted copy
        /// assigned to Cardlist.
        /// </summary>
        private List<UserDebitCards> cardlist;

        #endregion

        #region Properties

        public List<UserDebitCards> Cardlist
        {
            get => _Cardlist;
            set
            {
                if (Equals(Cardlist, value)) return;
                _Cardlist = value;
                OnPropertyChanged();
            }
        }

        public bool IsStandardHeaderVisible
        {
            get => _IsStandardHeaderVisible;
            set
            {
                if (_IsStandardHeaderVisible == value) return;
                _IsStandardHeaderVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsListViewVisible
        {
            get => _IsListViewVisible;
            set
            {
                if (_IsListViewVisible == value) return;
                _IsListViewVisible = value;
                // Showing the list hides the no-card stack and shows the standard header, and
                // hiding it does the reverse. Callers that want a different combination must
                // assign those properties after this one.
                IsNoCardStackVisible = !value;
                IsStandardHeaderVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsNoCardStackVisible
        {
            get => _IsNoCardStackVisible;
            set
            {
                if (_IsNoCardStackVisible == value) return;
                _IsNoCardStackVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsNoCardsEnabledStackVisible
        {
            get => _IsNoCardsEnabledStackVisible;
            set
            {
                if (_IsNoCardsEnabledStackVisible == value) return;
                _IsNoCardsEnabledStackVisible = value;
                OnPropertyChanged();
            }
        }

        public bool SecondFactorEnabled
        {
            get => _SecondFactorEnabled;
            set
            {
                if (_SecondFactorEnabled == value) return;
                _SecondFactorEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool SecondFactorDisabled
        {
            get => _secondFactorDisabled;
            set
            {
                if (_secondFactorDisabled == value) return;
                _secondFactorDisabled = value;
                OnPropertyChanged();
            }
        }

        public bool WaitingPeriodEnabled
        {
            get => _waitingPeriodEnabled;
            set
            {
                if (_waitingPeriodEnabled == value) return;
                _waitingPeriodEnabled = value;
                OnPropertyChanged();
            }
        }

        public int DisabledCards
        {
            get => _DisabledCards;
            set
            {
                if (_DisabledCards == value) return;
                _DisabledCards = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region CTOR

        public DebitCardMainManageViewModel(INavigation nav) : base(nav)
        {
            cardlist = new List<UserDebitCards>();
            WaitingPeriodEnabled = false;
            SecondFactorDisabled = true;
            SecondFactorEnabled = false;
            IsStandardHeaderVisible = true;
        }

        #endregion

        #region Data Load

        /// <summary>
        /// Clears all three state flags and empties Cardlist, then sets exactly one flag. When
        /// protection is blocking, the list, header and no-card stack are hidden, and an
        /// AvailableOn value selects the waiting period; otherwise second factor is marked
        /// disabled. When protection is not blocking, second factor is marked enabled.
        /// CardManagementProfile and its SystemProtection must be non-null.
        /// </summary>
        public void SetDebitCardProfileAndSecondFactorState()
        {
            WaitingPeriodEnabled = false;
            SecondFactorDisabled = false;
            SecondFactorEnabled = false;
            Cardlist = new List<UserDebitCards>();

            if (SessionCache.CardManagementProfile.SystemProtection.Blocking)
            {
                IsListViewVisible = false;
                // Setting IsListViewVisible to false would otherwise leave the no-card stack shown
                // and the header hidden. These lines hide both whether or not that setter ran.
                IsStandardHeaderVisible = false;
                IsNoCardStackVisible = false;

                if (SessionCache.CardManagementProfile.SystemProtection.AvailableOn != null)
                    WaitingPeriodEnabled = true;
                else
                    SecondFactorDisabled = true;
            }
            else
            {
                SecondFactorEnabled = true;
            }
        }

        /// <summary>
        /// Rebuilds the rows from SessionCache.DebitCards and returns the number published. A card
        /// whose processing throws is skipped without notice and is neither listed nor counted in
        /// DisabledCards.
        /// </summary>
        public int LoadData()
        {
            cardlist.Clear();
            DisabledCards = 0;

            if (SessionCache.DebitCards != null && SessionCache.DebitCards.Count > 0)
                foreach (var card in SessionCache.DebitCards)
                    try
                    {
                        // Cards without management permission are left out of the list but counted
                        // in DisabledCards, which is later compared with the cache size.
                        if (!card.Permissions.CardManagement)
                        {
                            DisabledCards += 1;
                            continue;
                        }

                        UserDebitCards userCard;
                        // A missing restrictions object, or one whose exact type is
                        // DebitCardRestrictionsAnomaly, yields a row marked Disabled with all four
                        // channel states initialised off. Because the type comparison is exact, a
                        // subclass of that type takes the normal path.
                        if (card.Restrictions == null
                            || card.Restrictions.GetType() ==
                            typeof(DebitCardRestrictionsAnomaly))
                        {
                            userCard = new UserDebitCards(true, true) {Card = card, Disabled = true};
                            if (card.PrimaryAccount != null)
                            {
                                userCard.AccountBalance = card.PrimaryAccount.Balance == null
                                    ? "$0.00"
                                    : card.PrimaryAccount.Balance.GetCurrent().ToCurrency();
                                userCard.AccountMask = card.PrimaryAccount.Mask;
                                userCard.AccountName = card.PrimaryAccount.Nickname;
                            }

                            // Takes the four characters after the last hyphen in the mask, so a
                            // mask ending in -1234 gives 1234. With no hyphen, LastIndexOf returns
                            // -1 and the substring starts at index 0. Fewer than four remaining
                            // characters make Substring throw, and the card is skipped.
                            userCard.CardNumber =
                                card.Mask.Substring(
                                    card.Mask.LastIndexOf("-", StringComparison.CurrentCulture) + 1,
                                    4);
                            userCard.CardHolderName = card.NameOnCard;
                            userCard.InStoreState.Init(false);
                            userCard.ATMState.Init(false);
                            userCard.InternationalState.Init(false);
                            userCard.OnlineState.Init(false);
                            cardlist.Add(userCard);
                            continue;
                        }

                        // The second constructor argument is true when any of the ATM, in-store,
                        // international or online flags is true, or when a limit exists; null
                        // flags count as false. For example, ATM null, InStore false and Limit 50
                        // give true.
                        var onlinecard = false;
                        onlinecard |= card.Restrictions.ATM ?? false;
                        onlinecard |= card.Restrictions.InStore ?? false;
                        onlinecard |= card.Restrictions.International ?? false;
                        onlinecard |= card.Restrictions.Online ?? false;
                        onlinecard |= card.Restrictions.Limit != null;

                        userCard = new UserDebitCards(card.Restrictions.All ?? false, onlinecard) {Card = card};
                        if (card.PrimaryAccount != null)
                        {
                            userCard.AccountBalance = card.PrimaryAccount.Balance == null
                                ? "$0.00"
                                : card.PrimaryAccount.Balance.GetCurrent().ToCurrency();
                            userCard.AccountMask = card.PrimaryAccount.Mask;
                            userCard.AccountName = card.PrimaryAccount.Nickname;
                        }

                        userCard.CardNumber =
                            card.Mask.Substring(card.Mask.LastIndexOf("-", StringComparison.CurrentCulture) + 1,
                                4);
                        userCard.CardHolderName = card.NameOnCard;
                        userCard.InStoreState.Init(card.Restrictions.InStore ?? false);
                        userCard.ATMState.Init(card.Restrictions.ATM ?? false);
                        userCard.InternationalState.Init(card.Restrictions.International ?? false);
                        userCard.OnlineState.Init(card.Restrictions.Online ?? false);
                        cardlist.Add(userCard);
                    }
                    catch
                    {
                    }

            // The list is shown only when at least one row was built. Through its setter, this
            // also updates the no-card stack and the header.
            IsListViewVisible = cardlist.Count >= 1;
            if (cardlist.Count == 0)
            {
                // With no rows, a null cache, an empty cache, or a cache in which every card
                // lacked permission (Count equals DisabledCards) shows the no-enabled-cards stack
                // and hides the no-card stack. Otherwise some permitted cards failed to load, and
                // the empty list is published.
                if (SessionCache.DebitCards == null || SessionCache.DebitCards.Count == DisabledCards)
                {
                    IsNoCardStackVisible = false;
                    IsNoCardsEnabledStackVisible = true;
                    Cardlist = new List<UserDebitCards>();
                }
                else
                {
                    IsNoCardsEnabledStackVisible = false;
                    Cardlist = cardlist.OrderBy(c => c.CardNumber).ToList();
                }
            }
            else
            {
                IsNoCardsEnabledStackVisible = false;
                Cardlist = cardlist.OrderBy(c => c.CardNumber).ToList();
            }

            // In the UI-testing build, a simulated retrieval error forces the list off and the
            // no-card stack on after the normal results are set. The returned count still reflects
            // Cardlist.
            if (Configuration.GetBuildConfig() == Configuration.BuildConfig.UITesting &&
                States.Instance.SimulateServerError_RetrievingDebitCards)
            {
                IsListViewVisible = false;
                IsNoCardStackVisible = true;
            }
            return Cardlist.Count;
        }

        #endregion
    }
}
