/*
 * Holds the form state for editing a money-transfer receiver: the receiver's name fields, plus a
 * country, state and city chain. Each level of that chain is kept twice: as display text and as a
 * region or place object whose Ids and flags drive requests and visibility. The constructor fills
 * the form either from defaults or from the pending transaction's receiver. The tap handlers push
 * selection pages whose callbacks reset lower levels, recompute visibility, set the request flags
 * and broadcast an update message. CheckInput fills per-field error texts, and GetUpdatedReceiver
 * turns the current state into a Receivers object plus an optional transfer request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;
using RalreLia.CustomRenderers;

namespace RalreLia.WesternUnion.ViewModels
{
    /// <summary>
    /// Bindable properties share one pattern: a setter returns early when the value is unchanged,
    /// and otherwise stores it and raises a change notification. Properties that are computed are
    /// notified by hand from the setters of the values they read.
    /// </summary>
    public class SendMoneyEditReceiverInfoViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// Null for a new receiver, otherwise the receiver taken from the pending transaction. The
        /// selection callbacks test it to decide whether Destination is rebuilt.
        /// </summary>
        private Receivers _receiver;
        public Receivers Receiver
        {
            get
            {
                return _receiver;
            }
            set
            {
                // object.Equals is used here, so assigning the same reference, or an object that
                // reports itself equal, raises no notification.
                if (Equals(_receiver, value))
                    return;
                _receiver = value;
                OnPropertyChanged("Receiver");
            }
        }

        /// <summary>
        /// Limited to 48 characters by CheckInput. Typing is also checked in
        /// FirstLastNameEntry_TextChanged.
        /// </summary>
        private string _firstName;
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                // Ordinal comparison: a change of case alone still notifies, while null to null
                // and equal text do not.
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                    return;
                _firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        private string _FirstNameErrorText;
        public string FirstNameErrorText
        {
            get
            {
                return _FirstNameErrorText;
            }
            set
            {
                if (string.Equals(_FirstNameErrorText, value, StringComparison.Ordinal))
                    return;
                _FirstNameErrorText = value;
                // The error text drives its own visibility flag: null or empty hides the label,
                // any other text shows it. ResetErrorText relies on this to hide every error label
                // at once.
                this.IsFirstNameErrorTextVisible = !string.IsNullOrEmpty(_FirstNameErrorText);
                OnPropertyChanged("FirstNameErrorText");
            }
        }

        private bool _IsFirstNameErrorTextVisible;
        public bool IsFirstNameErrorTextVisible
        {
            get
            {
                return _IsFirstNameErrorTextVisible;
            }
            set
            {
                if (_IsFirstNameErrorTextVisible == value)
                    return;
                _IsFirstNameErrorTextVisible = value;
                OnPropertyChanged("IsFirstNameErrorTextVisible");
            }
        }

        /// <summary>
        /// Used only when UsePatMatName is false. Otherwise PaternalName and MaternalName stand in
        /// for it.
        /// </summary>
        private string _lastName;
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                    return;
                _lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        private string _LastNameErrorText;
        public string LastNameErrorText
        {
            get
            {
                return _LastNameErrorText;
            }
            set
            {
                if (string.Equals(_LastNameErrorText, value, StringComparison.Ordinal))
                    return;
                _LastNameErrorText = value;
                this.IsLastNameErrorTextVisible = !string.IsNullOrEmpty(_LastNameErrorText);
                OnPropertyChanged("LastNameErrorText");
            }
        }

        private bool _IsLastNameErrorTextVisible;
        public bool IsLastNameErrorTextVisible
        {
            get
            {
                return _IsLastNameErrorTextVisible;
            }
            set
            {
                if (_IsLastNameErrorTextVisible == value)
                    return;
                _IsLastNameErrorTextVisible = value;
                OnPropertyChanged("IsLastNameErrorTextVisible");
            }
        }

        /// <summary>
        /// Paternal and maternal surnames are required in CheckInput only when UsePatMatName is
        /// true. Together they may not exceed 48 characters.
        /// </summary>
        private string _paternalName;
        public string PaternalName
        {
            get
            {
                return _paternalName;
            }
            set
            {
                if (string.Equals(_paternalName, value, StringComparison.Ordinal))
                    return;
                _paternalName = value;
                OnPropertyChanged("PaternalName");
            }
        }

        private string _PaternalNameErrorText;
        public string PaternalNameErrorText
        {
            get
            {
                return _PaternalNameErrorText;
            }
            set
            {
                if (string.Equals(_PaternalNameErrorText, value, StringComparison.Ordinal))
                    return;
                _PaternalNameErrorText = value;
                this.IsPaternalNameErrorTextVisible = !string.IsNullOrEmpty(_PaternalNameErrorText);
                OnPropertyChanged("PaternalNameErrorText");
            }
        }

        private bool _IsPaternalNameErrorTextVisible;
        public bool IsPaternalNameErrorTextVisible
        {
            get
            {
                return _IsPaternalNameErrorTextVisible;
            }
            set
            {
                if (_IsPaternalNameErrorTextVisible == value)
                    return;
                _IsPaternalNameErrorTextVisible = value;
                OnPropertyChanged("IsPaternalNameErrorTextVisible");
            }
        }

        private string _maternalName;


        public string MaternalName
        {
            get
            {
                return _maternalName;
            }
            set
            {
                if (string.Equals(_maternalName, value, StringComparison.Ordinal))
                    return;
                _maternalName = value;
                OnPropertyChanged("MaternalName");
            }
        }

        private string _MaternalNameErrorText;
        public string MaternalNameErrorText
        {
            get
            {
                return _MaternalNameErrorText;
            }
            set
            {
                if (string.Equals(_MaternalNameErrorText, value, StringComparison.Ordinal))
                    return;
                _MaternalNameErrorText = value;
                this.IsMaternalNameErrorTextVisible = !string.IsNullOrEmpty(_MaternalNameErrorText);
                OnPropertyChanged("MaternalNameErrorText");
            }
        }

        private bool _IsMaternalNameErrorTextVisible;
        public bool IsMaternalNameErrorTextVisible
        {
            get
            {
                return _IsMaternalNameErrorTextVisible;
            }
            set
            {
                if (_IsMaternalNameErrorTextVisible == value)
                    return;
                _IsMaternalNameErrorTextVisible = value;
                OnPropertyChanged("IsMaternalNameErrorTextVisible");
            }
        }

        /// <summary>
        /// Selection indicators start visible. The three flags are independent of the selected
        /// values.
        /// </summary>
        private bool _IsCountrySelectionIndicatorVisible = true;
        public bool IsCountrySelectionIndicatorVisible
        {
            get
            {
                return _IsCountrySelectionIndicatorVisible;
            }
            set
            {
                if (_IsCountrySelectionIndicatorVisible == value)
                    return;
                _IsCountrySelectionIndicatorVisible = value;
                OnPropertyChanged("IsCountrySelectionIndicatorVisible");
            }
        }

        private bool _IsStateSelectionIndicatorVisible = true;
        public bool IsStateSelectionIndicatorVisible
        {
            get
            {
                return _IsStateSelectionIndicatorVisible;
            }
            set
            {
                if (_IsStateSelectionIndicatorVisible == value)
                    return;
                _IsStateSelectionIndicatorVisible = value;
                OnPropertyChanged("IsStateSelectionIndicatorVisible");
            }
        }

        private bool _IsCitySelectionIndicatorVisible = true;
        public bool IsCitySelectionIndicatorVisible
        {
            get
            {
                return _IsCitySelectionIndicatorVisible;
            }
            set
            {
                if (_IsCitySelectionIndicatorVisible == value)
                    return;
                _IsCitySelectionIndicatorVisible = value;
                OnPropertyChanged("IsCitySelectionIndicatorVisible");
            }
        }

        /// <summary>
        /// Display text of the chosen city. Until a city is picked it holds the
        /// WesternUnionResources.Required text set by the constructor or the selection callbacks.
        /// </summary>
        private string _city;
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                if (string.Equals(_city, value, StringComparison.Ordinal))
                    return;
                _city = value;
                // CityStyle is computed from City and has no setter of its own, so its change must
                // be raised here for bindings to restyle the label.
                OnPropertyChanged("CityStyle");
                OnPropertyChanged("City");
            }
        }

        private string _CityErrorText;
        public string CityErrorText
        {
            get
            {
                return _CityErrorText;
            }
            set
            {
                if (string.Equals(_CityErrorText, value, StringComparison.Ordinal))
                    return;
                _CityErrorText = value;
                this.IsCityErrorTextVisible = !string.IsNullOrEmpty(_CityErrorText);
                OnPropertyChanged("CityErrorText");
            }
        }

        private bool _IsCityErrorTextVisible;
        public bool IsCityErrorTextVisible
        {
            get
            {
                return _IsCityErrorTextVisible;
            }
            set
            {
                if (_IsCityErrorTextVisible == value)
                    return;
                _IsCityErrorTextVisible = value;
                OnPropertyChanged("IsCityErrorTextVisible");
            }
        }

        private string _state;
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                if (string.Equals(_state, value, StringComparison.Ordinal))
                    return;
                _state = value;
                // StateStyle and IsCityVisible both read State, so both are notified alongside
                // State itself.
                OnPropertyChanged("StateStyle");
                OnPropertyChanged("IsCityVisible");
                OnPropertyChanged("State");
            }
        }

        private string _StateErrorText;
        public string StateErrorText
        {
            get
            {
                return _StateErrorText;
            }
            set
            {
                if (string.Equals(_StateErrorText, value, StringComparison.Ordinal))
                    return;
                _StateErrorText = value;
                this.IsStateErrorTextVisible = !string.IsNullOrEmpty(_StateErrorText);
                OnPropertyChanged("StateErrorText");
            }
        }

        private bool _IsStateErrorTextVisible;
        public bool IsStateErrorTextVisible
        {
            get
            {
                return _IsStateErrorTextVisible;
            }
            set
            {
                if (_IsStateErrorTextVisible == value)
                    return;
                _IsStateErrorTextVisible = value;
                OnPropertyChanged("IsStateErrorTextVisible");
            }
        }

        private string _country;
        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                if (string.Equals(_country, value, StringComparison.Ordinal))
                    return;
                _country = value;
                // CountryStyle and IsStateVisible are computed from Country, so they are notified
                // here.
                OnPropertyChanged("CountryStyle");
                OnPropertyChanged("IsStateVisible");
                OnPropertyChanged("Country");
            }
        }

        private string _CountryErrorText;
        public string CountryErrorText
        {
            get
            {
                return _CountryErrorText;
            }
            set
            {
                if (string.Equals(_CountryErrorText, value, StringComparison.Ordinal))
                    return;
                _CountryErrorText = value;
                this.IsCountryErrorTextVisible = !string.IsNullOrEmpty(_CountryErrorText);
                OnPropertyChanged("CountryErrorText");
            }
        }

        private bool _IsCountryErrorTextVisible;
        public bool IsCountryErrorTextVisible
        {
            get
            {
                return _IsCountryErrorTextVisible;
            }
            set
            {
                if (_IsCountryErrorTextVisible == value)
                    return;
                _IsCountryErrorTextVisible = value;
                OnPropertyChanged("IsCountryErrorTextVisible");
            }
        }

        /// <summary>
        /// Uses the label style when WUHelper.IsEmptyOrDefault reports Country as having a value,
        /// and the lookup-placeholder style otherwise. StateStyle and CityStyle follow the same
        /// rule for their fields.
        /// </summary>
        public Style CountryStyle
        {
            get
            {
                if (!WUHelper.IsEmptyOrDefault(Country))
                {
                    return StyleHelper.LookupSelectionLabelText;
                }

                return StyleHelper.LookupSelectionText;
            }
        }

        public Style StateStyle
        {
            get
            {
                if (!WUHelper.IsEmptyOrDefault(State))
                {
                    return StyleHelper.LookupSelectionLabelText;
                }

                return StyleHelper.LookupSelectionText;
            }
        }

        public Style CityStyle
        {
            get
            {
                if (!WUHelper.IsEmptyOrDefault(City))
                {
                    return StyleHelper.LookupSelectionLabelText;
                }

                return StyleHelper.LookupSelectionText;
            }
        }

        /// <summary>
        /// Kept as the opposite of IsPaternalMaternalNameVisible by UpdatePatMatNameSwitch and the
        /// constructor. CheckInput uses it to choose which surname length rule applies.
        /// </summary>
        private bool _IsLastNameVisible;
        public bool IsLastNameVisible
        {
            get
            {
                return _IsLastNameVisible;
            }
            set
            {
                if (_IsLastNameVisible == value)
                    return;
                _IsLastNameVisible = value;
                OnPropertyChanged("IsLastNameVisible");
            }
        }


        /// <summary>
        /// The getter ANDs the stored flag with a Country check, so setting true shows nothing
        /// until a country is present. Because the setter compares only the stored flag, the
        /// Country setter must notify this property for the computed part to refresh.
        /// </summary>
        private bool _IsStateVisible;
        public bool IsStateVisible
        {
            get
            {
                return _IsStateVisible && !WUHelper.IsEmptyOrDefault(Country);
            }
            set
            {
                if (_IsStateVisible == value)
                    return;
                _IsStateVisible = value;
                OnPropertyChanged("IsStateVisible");
            }
        }

        /// <summary>
        /// Like IsStateVisible but gated on State: the stored flag is true only when the region
        /// requires a place, and the city row appears only once a state value exists.
        /// </summary>
        private bool _IsCityVisible;
        public bool IsCityVisible
        {
            get
            {
                return _IsCityVisible && !WUHelper.IsEmptyOrDefault(State);
            }
            set
            {
                if (_IsCityVisible == value)
                    return;
                _IsCityVisible = value;
                OnPropertyChanged("IsCityVisible");
            }
        }

        private bool _IsPaternalMaternalNameVisible;
        public bool IsPaternalMaternalNameVisible
        {
            get
            {
                return _IsPaternalMaternalNameVisible;
            }
            set
            {
                if (_IsPaternalMaternalNameVisible == value)
                    return;
                _IsPaternalMaternalNameVisible = value;
                OnPropertyChanged("IsPaternalMaternalNameVisible");
            }
        }

        /// <summary>
        /// Besides notifying, a real change calls UpdatePatMatNameSwitch. That clears every error
        /// text and swaps which surname fields are shown.
        /// </summary>
        private bool _UsePatMatName;
        public bool UsePatMatName
        {
            get
            {
                return _UsePatMatName;
            }
            set
            {
                if (_UsePatMatName == value)
                    return;
                _UsePatMatName = value;
                OnPropertyChanged("UsePatMatName");
                UpdatePatMatNameSwitch(value);
            }
        }

        /// <summary>
        /// Copied from the selected country, or from the loaded receiver, and written back onto the
        /// receiver built by GetUpdatedReceiver.
        /// </summary>
        private Bank.Online.WesternUnion.SurnameFormat DefaultSurnameFormat;
        private Bank.Online.WesternUnion.DestinationRegion _CountryRegion;

        /// <summary>
        /// Region of the selected country. Its Id becomes the request's Country and is passed to
        /// the state page. Its RequiresSubregion decides whether BuildDestination looks at the
        /// state.
        /// </summary>
        private Bank.Online.WesternUnion.DestinationRegion CountryRegion
        {
            get
            {
                return _CountryRegion;
            }
            set
            {
                if (Equals(_CountryRegion, value))
                    return;
                _CountryRegion = value;
                OnPropertyChanged("CountryRegion");
            }
        }

        private Bank.Online.WesternUnion.DestinationRegion _StateRegion;

        /// <summary>
        /// Region of the selected state. It is cleared to null when the country changes, and its Id
        /// feeds both the city page and the request's Region.
        /// </summary>
        private Bank.Online.WesternUnion.DestinationRegion StateRegion
        {
            get
            {
                return _StateRegion;
            }
            set
            {
                if (Equals(_StateRegion, value))
                    return;
                _StateRegion = value;
                OnPropertyChanged("StateRegion");
            }
        }

        private Bank.Online.WesternUnion.DestinationPlace _CityPlace;

        /// <summary>
        /// Place chosen on the city page. It is cleared when the country or state changes, and its
        /// Id becomes the request's Place when set.
        /// </summary>
        private Bank.Online.WesternUnion.DestinationPlace CityPlace
        {
            get
            {
                return _CityPlace;
            }
            set
            {
                if (Equals(_CityPlace, value))
                    return;
                _CityPlace = value;
                OnPropertyChanged("CityPlace");
            }
        }

        private string _Destination;
        /// <summary>
        /// Set from BuildDestination for new receivers, or from the stored ReceiverDestination when
        /// editing.
        /// </summary>
        private string Destination
        {
            get
            {
                return _Destination;
            }
            set
            {
                if (string.Equals(_Destination, value, StringComparison.Ordinal))
                    return;
                _Destination = value;
                OnPropertyChanged("Destination");
            }
        } 

        /// <summary>
        /// Builds the destination by prefixing names onto the country name. With country "Mexico",
        /// a state region named "Jalisco" and a city place named "Guadalajara", it returns
        /// "Guadalajara, Jalisco, Mexico". Without a CountryRegion, or when that region does not
        /// require a subregion, it returns Country unchanged.
        /// </summary>
        private string BuildDestination()
        {
            var ret = Country;
            // The state and city are only added when the country requires a subregion. So a city
            // never appears without going through a state region.
            if (CountryRegion != null && CountryRegion.RequiresSubregion)
            {
                if (StateRegion != null)
                {
                    if (!WUHelper.IsEmptyOrDefault(StateRegion.DisplayName))
                    {
                        ret = StateRegion.DisplayName + ", " + ret;
                    }
                    // The city is added only when the state region requires a place and a
                    // non-empty place name exists. An empty state display name skips the state but
                    // not the city.
                    if (StateRegion.RequiresPlace)
                    {
                        if (CityPlace != null && !WUHelper.IsEmptyOrDefault(CityPlace.Name))
                        {
                            ret = CityPlace.Name + ", " + ret;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses defaults when a new receiver is requested or the pending transaction has no
        /// receiver, and otherwise loads that receiver.
        /// </summary>
        public SendMoneyEditReceiverInfoViewModel(INavigation nav, bool _IsNewReceiver) : base(nav)
        {
            // Only the edit branch overwrites this. A new receiver keeps it empty and relies on
            // _bRequestInit instead.
            _currentReceiverName = string.Empty;
            if (_IsNewReceiver || SenderProfile.PendingTransaction.Receiver == null)
            {
                Receiver = null;
                // Forces GetUpdatedReceiver to build a request, because a new receiver has nothing
                // saved yet.
                _bRequestInit = true;
                // The country defaults to WesternUnionResources.UnitedStates, and state and city
                // show the Required placeholder text until chosen.
                Country = WesternUnionResources.UnitedStates;
                State = WesternUnionResources.Required;
                City = WesternUnionResources.Required;
                IsStateVisible = false;
                IsCityVisible = false;

                // Matches the default country by name against the cached list; the first hit wins.
                // With no match, CountryRegion stays null and both visibility flags and
                // UsePatMatName remain false.
                foreach (Country c in SessionCache.WUHelperData.ListOfCountries)
                {
                    if (Country.Equals(c.Name))
                    {
                        this.CountryRegion = c.DestinationRegion;
                        this.IsStateVisible = c.DestinationRegion.RequiresSubregion;
                        this.IsCityVisible = c.DestinationRegion.RequiresPlace;
                        // True only when the country's default surname format is PaternalMaternal.
                        // The setter then switches the visible name fields.
                        UsePatMatName = c.DefaultSurnameFormat == Bank.Online.WesternUnion.SurnameFormat.PaternalMaternal;
                        DefaultSurnameFormat = c.DefaultSurnameFormat;
                        Destination = BuildDestination();
                        break;
                    }
                }
            }
            else
            {
                // An existing receiver sends no request unless a selection callback sets this flag
                // or the receiver name changes.
                _bRequestInit = false;
                Receiver = SenderProfile.PendingTransaction.Receiver;
                Country = Receiver.Country;
                State = Receiver.State;
                City = Receiver.City;

                CountryRegion = Receiver.CountryRegion;
                StateRegion = Receiver.StateRegion;
                CityPlace = Receiver.CityPlace;

                // City visibility is first taken from the country region. It is then overridden by
                // the state region when one is stored, since that region decides whether a place
                // is needed.
                IsStateVisible = Receiver.CountryRegion.RequiresSubregion;
                IsCityVisible = Receiver.CountryRegion.RequiresPlace;
                if (Receiver.StateRegion != null)
                    IsCityVisible = Receiver.StateRegion.RequiresPlace;

                FirstName = Receiver.FirstName;
                LastName = Receiver.LastName;
                MaternalName = Receiver.MaternalName;
                PaternalName = Receiver.PaternalName;
                DefaultSurnameFormat = Receiver.DefaultSurnameFormat;
                Destination = Receiver.ReceiverDestination;
                // Assigned after the names are loaded. A true value resets error texts and
                // switches the fields through UpdatePatMatNameSwitch.
                UsePatMatName = Receiver.UsePaternalMaternalName;
                // Remembered so GetUpdatedReceiver can detect a changed name and send a request.
                _currentReceiverName = Receiver.ReceiverName;
            }

            // Needed because UsePatMatName's setter only updates visibility on a change. When it
            // stays false (the field default), no callback runs, so both flags are set explicitly
            // here.
            IsPaternalMaternalNameVisible = UsePatMatName;
            IsLastNameVisible = !UsePatMatName;
        }

        /// <summary>
        /// Each of the seven error setters also hides its label, because the empty string turns its
        /// visibility flag off.
        /// </summary>
        public override void ResetErrorText()
        {
            FirstNameErrorText = string.Empty;
            LastNameErrorText = string.Empty;
            PaternalNameErrorText = string.Empty;
            MaternalNameErrorText = string.Empty;
            CityErrorText = string.Empty;
            StateErrorText = string.Empty;
            CountryErrorText = string.Empty;
        }

        /// <summary>
        /// Runs every check instead of stopping at the first, so each failing field shows its own
        /// message. sError just ends up holding the last message set. Example: empty FirstName plus
        /// a 49-character LastName sets both texts and returns false.
        /// </summary>
        public bool CheckInput()
        {
            string sError = string.Empty;
            ResetErrorText();

            if (WUHelper.IsEmptyOrDefault(Country))
            {
                sError = WesternUnionResources.ErrorCountryRequired;
                CountryErrorText = sError;
            }
            // State is required only while IsStateVisible is true, and that itself needs a
            // country. City is handled the same way through IsCityVisible.
            if (WUHelper.IsEmptyOrDefault(State) && IsStateVisible)
            {
                sError = WesternUnionResources.ErrorStateRequired;
                StateErrorText = sError;
            }

            if (WUHelper.IsEmptyOrDefault(City) && IsCityVisible)
            {
                sError = WesternUnionResources.ErrorCityRequired;
                CityErrorText = sError;
            }

            // A missing first name reports the required message. Otherwise a name longer than 48
            // characters reports the invalid message, so 48 passes and 49 fails.
            if (WUHelper.IsEmptyOrDefault(FirstName))
            {
                sError = WesternUnionResources.ErrorFirstNameRequired;
                FirstNameErrorText = sError;
            }
            else if (FirstName.Length > 48)
            {
                sError = WesternUnionResources.ErrorFirstnameInvalid;
                FirstNameErrorText = sError;
            }

            // The required-surname rules follow UsePatMatName: either LastName alone, or both
            // PaternalName and MaternalName.
            if (!UsePatMatName)
            {
                if (WUHelper.IsEmptyOrDefault(LastName))
                {
                    sError = WesternUnionResources.ErrorLastNameRequired;
                    LastNameErrorText = sError;
                }
            }
            else
            {
                if (WUHelper.IsEmptyOrDefault(PaternalName))
                {
                    sError = WesternUnionResources.ErrorPaternalNameRequired;
                    PaternalNameErrorText = sError;
                }
                if (WUHelper.IsEmptyOrDefault(MaternalName))
                {
                    sError = WesternUnionResources.ErrorMaternalNameRequired;
                    MaternalNameErrorText = sError;
                }
            }

            // Null names become empty strings so the length checks below cannot dereference null.
            var sPaternalName = PaternalName ?? "";
            var sMaternalName = MaternalName ?? "";
            var sLastname = LastName ?? "";
            // Uses IsLastNameVisible rather than UsePatMatName. These match only as long as
            // UpdatePatMatNameSwitch or the constructor has kept them in step.
            if (IsLastNameVisible && sLastname.Length > 48)
            {
                sError = WesternUnionResources.ErrorLastnameInvalid;
                LastNameErrorText = WesternUnionResources.ErrorLastnameInvalid;
            }

            // The limit applies to the combined length. Paternal 30 plus maternal 20 is 50, over
            // 48, so both fields get ErrorSurnameInvalid, replacing any required message set
            // above.
            if (!IsLastNameVisible && (sPaternalName.Length + sMaternalName.Length) > 48)
            {
                sError = WesternUnionResources.ErrorSurnameInvalid;
                PaternalNameErrorText = WesternUnionResources.ErrorSurnameInvalid;
                MaternalNameErrorText = WesternUnionResources.ErrorSurnameInvalid;
            }

            // True only when no check assigned an error.
            return string.IsNullOrEmpty(sError);
        }

        /// <summary>
        /// Always replaces the pending transaction's receiver with a fresh Receivers built from the
        /// current fields. The Request part is filled only when a server update is needed, and is
        /// null otherwise.
        /// </summary>
        public ReceiverUpdate GetUpdatedReceiver()
        {
            ReceiverUpdate ret = new ReceiverUpdate();

            Receivers _r = new Receivers();
            _r.CountryRegion = CountryRegion;
            _r.StateRegion = StateRegion;
            _r.CityPlace = CityPlace;
            _r.FirstName = FirstName;
            _r.LastName = LastName;
            _r.PaternalName = PaternalName;
            _r.MaternalName = MaternalName;
            // The destination is rebuilt here from the region objects rather than taken from
            // Destination, so it reflects the latest selections.
            _r.ReceiverDestination = BuildDestination();
            _r.UsePaternalMaternalName = UsePatMatName;
            _r.DefaultSurnameFormat = DefaultSurnameFormat;

            // _bReset is set when a different country was chosen. The pending transaction is then
            // reset before the new receiver is stored.
            if (_bReset)
                SenderProfile.PendingTransaction.Reset();

            SenderProfile.PendingTransaction.Receiver = _r;
            ret.Receiver = _r;
            // A request is built when _bRequestInit is set (new receiver or any selection made) or
            // when ReceiverName differs from the name captured at load, compared
            // culture-sensitively.
            if (_bRequestInit || !_r.ReceiverName.Equals(_currentReceiverName, StringComparison.CurrentCulture))
            {
                // The country Id comes from CountryRegion, so a CountryRegion is required by this
                // point.
                var request = new Bank.Online.WesternUnion.ManageReceiverRequest()
                {
                    Country = _r.CountryRegion.Id,
                    GivenName = _r.FirstName,
                    Surname = new Bank.Online.WesternUnion.SurnameCollection(),
                };
                // Region and Place are filled only when a state or city object has been selected.
                if (StateRegion != null)
                    request.Region = StateRegion.Id;
                if (CityPlace != null)
                    request.Place = CityPlace.Id;
                // Paternal then maternal surname become two entries; otherwise the single last
                // name is the only entry.
                if (UsePatMatName)
                    request.Surname.AddRange(new string[] {_r.PaternalName, _r.MaternalName});
                else
                    request.Surname.Add(_r.LastName);

                var transfer = SessionCache.WUSendMoneyTransfer;

                ret.Request = new Bank.Online.WesternUnion.SendMoneyTransferRequest()
                {
                    Receiver = request,
                };

                // When a transfer is already cached, its Id is copied so the request refers to
                // that transfer.
                if (transfer?.Transfer != null)
                    ret.Request.Id = transfer.Transfer.Id;
            }
            return ret;
        }

        /// <summary>
        /// Clears errors, then opens the country page with the current country. The callback is
        /// attached before the page is pushed so a selection is never missed.
        /// </summary>
        public async void NavigateCountryTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();

            WUCountrySelectionPage ctryPage = new WUCountrySelectionPage(Country);
            ctryPage.CountrySelected += (senderx, ex) => {
                // Any pick, even the same country again, marks the receiver as needing a request.
                _bRequestInit = true;
                // Only a different country discards the state and city, returning them to the
                // placeholder text and null objects. It also marks the pending transaction for
                // reset.
                if (!ex.CountrySelected.Name.Equals(Country))
                {
                    this.State = WesternUnionResources.Required;
                    this.StateRegion = null;
                    this.City = WesternUnionResources.Required;
                    this.CityPlace = null;
                    _bReset = true;
                }
                this.CountryRegion = ex.CountrySelected.DestinationRegion;
                Country = ex.CountrySelected.Name;
                // Visibility and surname format are recomputed from the new country's region. This
                // may flip the name fields through UsePatMatName.
                this.IsStateVisible = ex.CountrySelected.DestinationRegion.RequiresSubregion;
                this.IsCityVisible = ex.CountrySelected.DestinationRegion.RequiresPlace;
                UsePatMatName = ex.CountrySelected.DefaultSurnameFormat == Bank.Online.WesternUnion.SurnameFormat.PaternalMaternal;
                DefaultSurnameFormat = ex.CountrySelected.DefaultSurnameFormat;
                // Destination is kept live only for new receivers; an edited receiver keeps its
                // stored destination.
                if(Receiver == null)
                    Destination = BuildDestination();
                // Broadcasts the change so other listeners can refresh.
                SendMessage();
            };

            await NavigationExtensions.PushAsyncSingle(_nav, (ctryPage), true);
        }

        /// <summary>
        /// The state page needs CountryRegion.Id, so a country region must exist before this tap.
        /// </summary>
        public async void NavigateStateTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();

            WUStateSelectionPage statepage = new WUStateSelectionPage(State, CountryRegion.Id);
            statepage.StateSelected += (senderx, ex) => {
                _bRequestInit = true;
                // Choosing a different state clears the city back to the placeholder. Re-picking
                // the same state keeps the city.
                if (!ex.StateSelected.Name.Equals(State))
                {
                    this.City = WesternUnionResources.Required;
                    this.CityPlace = null;
                }

                this.StateRegion = ex.StateSelected.DestinationRegion;
                State = ex.StateSelected.Name;
                // City visibility now comes from the chosen state's region rather than the
                // country's.
                this.IsCityVisible = ex.StateSelected.DestinationRegion.RequiresPlace;
                if (Receiver == null)
                    Destination = BuildDestination();
                SendMessage();
            };

            await NavigationExtensions.PushAsyncSingle(_nav, (statepage), true);
        }

        /// <summary>
        /// Opens the city page scoped to the selected state's Id, so StateRegion must be set.
        /// </summary>
        public async void NavigateCityTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();

            WUCitySelectionPage citypage = new WUCitySelectionPage(City, StateRegion.Id);
            citypage.CitySelected += (senderx, ex) => {
                // Any city pick marks the receiver as needing a request and stores the place
                // object used for the request's Place Id.
                _bRequestInit = true;
                this.CityPlace = ex.CitySelected.DestinationPlace;
                City = ex.CitySelected.Name;
                if (Receiver == null)
                    Destination = BuildDestination();
                SendMessage();
            };

            await NavigationExtensions.PushAsyncSingle(_nav, (citypage), true);
        }

        /// <summary>
        /// The switch reports a nullable value; null is treated as off. This updates field
        /// visibility only and does not assign UsePatMatName.
        /// </summary>
        public void UsePatMatNameSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            UpdatePatMatNameSwitch(e.NewValue ?? false);
        }

        /// <summary>
        /// Keeps the LastName field and the paternal/maternal fields mutually exclusive, clearing
        /// errors so messages for hidden fields disappear.
        /// </summary>
        void UpdatePatMatNameSwitch(bool bValue)
        {
            ResetErrorText();
            IsLastNameVisible = !bValue;
            IsPaternalMaternalNameVisible = bValue;
        }

        /// <summary>
        /// Clears errors on each keystroke. If IsTextToLong reports the entry too long, the text is
        /// put back to its previous value, so the entry never keeps over-long input. The sender
        /// must be an ExtendedEntry for the cast to succeed.
        /// </summary>
        internal void FirstLastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ResetErrorText();
            if (sender != null && IsTextToLong((ExtendedEntry)sender))
            {
                ((Entry)(ExtendedEntry)sender).Text = e.OldTextValue;
                return;
            }
        }

        /// <summary>
        /// Sent with object as the sender type, so only subscribers registered for object senders
        /// and this exact message string receive it.
        /// </summary>
        void SendMessage()
        {
            MessagingCenter.Send(this as object, "Receiver Info Updated");
        }
        /// <summary>
        /// Set by the constructor for new receivers and by every selection callback.
        /// GetUpdatedReceiver reads it to force a request.
        /// </summary>
        private bool _bRequestInit;
        /// <summary>
        /// Set when a different country is chosen. GetUpdatedReceiver reads it to reset the pending
        /// transaction.
        /// </summary>
        private bool _bReset;
        private string _currentReceiverName;
    }

    /// <summary>
    /// Result of GetUpdatedReceiver: the rebuilt receiver, plus a transfer request that is null
    /// when no update is needed.
    /// </summary>
    public class ReceiverUpdate
    {
        public Receivers Receiver
        {
            get;
            set;
        }

        public Bank.Online.WesternUnion.SendMoneyTransferRequest Request
        {
            get;
            set;
        }
    }
}
