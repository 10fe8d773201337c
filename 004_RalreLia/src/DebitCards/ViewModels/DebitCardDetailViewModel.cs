/*
 * Backs a debit card detail screen. It copies the selected card's on/off state and four channel
 * block flags (in-store, online/phone, ATM, international) into bindable properties, derives
 * colors, images and texts from them, and lets the user toggle flags and set or remove a
 * per-transaction limit. The constructor needs a non-null card; for a card not marked Disabled it
 * also builds the summary strings, the limit stacks and the four toggle commands, which stay null
 * otherwise. Each toggle or limit change re-runs EnableSaveButton against the card's initial
 * flags, and SetRestrictions later turns only the differences into a DebitCardManagementRequest.
 * The StackLayout builders compose the on/off, save and cancel dialogs from the same state at the
 * moment they are called.
 */
using System;
using System.Windows.Input;
using Bank.Online.DebitCards;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.Views;
using RalreLia.Helpers;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using static RalreLia.DebitCards.ViewModels.BaseDebitCardViewModel;
using static RalreLia.Helpers.Settings;

namespace RalreLia.DebitCards.ViewModels
{
	public class DebitCardDetailViewModel : BaseDebitCardViewModel
	{
		/// <summary>
		/// Each of these four flags is true when that channel is blocked: the images pick a blocked
		/// icon and the texts pick BlockedText for true. The constructor loads them from the card's
		/// initial channel states.
		/// </summary>
		private bool _InStoreState;
		private bool _OnLineState;
		private bool _ATMState;
		private bool _InternationalState;

		public bool InStoreState
		{
			get => _InStoreState;
			set
			{
				// The early return keeps a repeated value from firing bindings; the image and text
				// raised below are computed from this flag, so they must be refreshed with it.
				if (_InStoreState == value)
				{
					return;
				}

				_InStoreState = value;
				OnPropertyChanged(nameof(InStoreStateImage));
				OnPropertyChanged(nameof(InStoreState));
				OnPropertyChanged(nameof(InStoreStateText));
			}
		}

		public bool OnLineState
		{
			get => _OnLineState;
			set
			{
				if (_OnLineState == value)
				{
					return;
				}

				_OnLineState = value;
				OnPropertyChanged(nameof(OnLineStateImage));
				OnPropertyChanged(nameof(OnLineState));
				OnPropertyChanged(nameof(OnLineStateText));
			}
		}

		public bool ATMState
		{
			get => _ATMState;
			set
			{
				if (_ATMState == value)
				{
					return;
				}

				_ATMState = value;
				OnPropertyChanged(nameof(ATMStateImage));
				OnPropertyChanged(nameof(ATMState));
				OnPropertyChanged(nameof(ATMStateText));
			}
		}

		public bool InternationalState
		{
			get => _InternationalState;
			set
			{
				if (_InternationalState == value)
				{
					return;
				}

				_InternationalState = value;
				OnPropertyChanged(nameof(InternationalStateImage));
				OnPropertyChanged(nameof(InternationalState));
				OnPropertyChanged(nameof(InternationalStateText));
			}
		}

		/// <summary>
		/// SelectedCard.InitialState true means the card is currently off (the constructor sets
		/// IsCardEnabled to its negation), so the status reads Off in red; otherwise it reads On in
		/// green.
		/// </summary>
		public Color CardStatusColor
		{
			get
			{
				return SelectedCard.InitialState
					? Color.FromHex(ColorResources.RejectedRed)
					: StyleHelper.ButtonGreen;
			}
		}

		public string CardStatusText
		{
			get
			{
				return SelectedCard.InitialState
					? DebitCardResources.CardStatusOff.ToUpper()
					: DebitCardResources.CardStatusOn.ToUpper();
			}
		}

		/// <summary>
		/// The inverse of CardStatusColor: it colors the action offered, so a card that is off gets
		/// green for turning it on.
		/// </summary>
		public Color CardStateColor
		{
			get
			{
				return SelectedCard.InitialState
					? StyleHelper.ButtonGreen
					: Color.FromHex(ColorResources.RejectedRed);
			}
		}

		/// <summary>
		/// Names the action the on/off dialog offers: turning on a card that is off, turning off
		/// one that is on. TurnCardOnOffTitleStack uses it as the dialog title.
		/// </summary>
		public string CardStateText
		{
			get
			{
				return SelectedCard.InitialState
						   ? DebitCardResources.TurnCardOnText
						   : DebitCardResources.TurnCardOffText;
			}
		}

		public string CardOnOffTitle
		{
			get
			{
				return SelectedCard.InitialState
						   ? DebitCardResources.TurnCardOnTitleText
						   : DebitCardResources.TurnCardOffTitleText;
			}
		}

		/// <summary>
		/// Filled only in the constructor, and only for a card that is off: a newline-separated
		/// list of the blocked channels, shown under the turn-on text in TurnCardOnOffBodyStack.
		/// </summary>
		private string _CardOnOffMessage;
		public string CardOnOffMessage
		{
			get => _CardOnOffMessage;
			set
			{
				if (string.Equals(_CardOnOffMessage, value, StringComparison.Ordinal))
				{
					return;
				}

				_CardOnOffMessage = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Fills UpdateCardToastMessageText with the card number as its first format argument.
		/// </summary>
		public string CardUpdatedMessage
		{
			get
			{
				return string.Format(DebitCardResources.UpdateCardToastMessageText, SelectedCard.CardNumber);
			}
		}

		/// <summary>
		/// Built once in the constructor from the initial flags, as a comma-separated list of
		/// blocked channels followed by CardBlocked, or CardWithNoRestrictions when none is
		/// blocked. The toggle commands do not rebuild it.
		/// </summary>
		private string _CardRestrictions;
		public string CardRestrictions
		{
			get => _CardRestrictions;
			set
			{
				if (string.Equals(_CardRestrictions, value, StringComparison.Ordinal))
				{
					return;
				}

				_CardRestrictions = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Same choice as CardStateText, used as the accept text of the on/off dialog.
		/// </summary>
		public string CardOnOffAcceptText
		{
			get
			{
				return SelectedCard.InitialState
						   ? DebitCardResources.TurnCardOnText
						   : DebitCardResources.TurnCardOffText;
			}
		}

		/// <summary>
		/// Picks the on or off toast message by InitialState and fills in the card number.
		/// </summary>
		public string CardOnOffToastTitle
		{
			get
			{
				return string.Format(SelectedCard.InitialState
										 ? DebitCardResources.DebitCardOnToastMessage
										 : DebitCardResources.DebitCardOffToastMessage,
									 SelectedCard.CardNumber);
			}
		}

		/// <summary>
		/// The edit and remove images switch to their disabled variants while the card is off; the
		/// IsCardEnabled setter raises both.
		/// </summary>
		public ImageSource EditImageSource => IsCardEnabled
												  ? Constants.EditImage
												  : Constants.DisabledEditImage;

		public ImageSource RemoveImageSource => IsCardEnabled
													? Constants.RemoveImage
													: Constants.DisabledRemoveImage;

		/// <summary>
		/// Four images cover blocked or allowed on an enabled or disabled card; for example a
		/// blocked channel on a card that is off shows DebitCardDisabledBlocked.
		/// </summary>
		public ImageSource InStoreStateImage
		{
			get
			{
				if (IsCardEnabled)
				{
					return InStoreState
							   ? Constants.DebitCardBlocked
							   : Constants.DebitCardAllowed;
				}

				return InStoreState
						   ? Constants.DebitCardDisabledBlocked
						   : Constants.DebitCardDisabledAllowed;
			}
		}

		public ImageSource OnLineStateImage
		{
			get
			{
				if (IsCardEnabled)
				{
					return OnLineState
							   ? Constants.DebitCardBlocked
							   : Constants.DebitCardAllowed;
				}

				return OnLineState
						   ? Constants.DebitCardDisabledBlocked
						   : Constants.DebitCardDisabledAllowed;
			}
		}

		public ImageSource ATMStateImage
		{
			get
			{
				if (IsCardEnabled)
				{
					return ATMState
							   ? Constants.DebitCardBlocked
							   : Constants.DebitCardAllowed;
				}

				return ATMState
						   ? Constants.DebitCardDisabledBlocked
						   : Constants.DebitCardDisabledAllowed;
			}
		}

		public ImageSource InternationalStateImage
		{
			get
			{
				if (IsCardEnabled)
				{
					return InternationalState
							   ? Constants.DebitCardBlocked
							   : Constants.DebitCardAllowed;
				}

				return InternationalState
						   ? Constants.DebitCardDisabledBlocked
						   : Constants.DebitCardDisabledAllowed;
			}
		}

		/// <summary>
		/// False maps to AllowedText and true to BlockedText; SettingLayout later colors a row red
		/// by comparing against BlockedText.
		/// </summary>
		public string InStoreStateText
		{
			get
			{
				return !InStoreState
						   ? DebitCardResources.AllowedText
						   : DebitCardResources.BlockedText;
			}
		}

		public string OnLineStateText
		{
			get
			{
				return !OnLineState
						   ? DebitCardResources.AllowedText
						   : DebitCardResources.BlockedText;
			}
		}

		public string ATMStateText
		{
			get
			{
				return !ATMState
						   ? DebitCardResources.AllowedText
						   : DebitCardResources.BlockedText;
			}
		}

		public string InternationalStateText
		{
			get
			{
				return !InternationalState
						   ? DebitCardResources.AllowedText
						   : DebitCardResources.BlockedText;
			}
		}

		/// <summary>
		/// Every property derived from the card's state is raised here, since none has its own
		/// backing field. Replacing the card does not reload the channel flags or IsCardEnabled,
		/// which only the constructor copies.
		/// </summary>
		private UserDebitCards _SelectedCard;
		public UserDebitCards SelectedCard
		{
			get => _SelectedCard;
			set
			{
				if (Equals(_SelectedCard, value))
				{
					return;
				}

				_SelectedCard = value;
				OnPropertyChanged(nameof(CardStatusColor));
				OnPropertyChanged(nameof(CardStatusText));
				OnPropertyChanged(nameof(CardStateColor));
				OnPropertyChanged(nameof(CardStateText));
				OnPropertyChanged(nameof(CardOnOffTitle));
				OnPropertyChanged(nameof(CardUpdatedMessage));
				OnPropertyChanged(nameof(CardOnOffAcceptText));
				OnPropertyChanged(nameof(CardOnOffToastTitle));
				OnPropertyChanged(nameof(IsBottonCardStackVisible));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The four commands are assigned in the constructor only for a card that is not Disabled;
		/// for a Disabled card they stay null.
		/// </summary>
		private ICommand _InStoreStateCommand;
		public ICommand InStoreStateCommand
		{
			get => _InStoreStateCommand;
			set
			{
				if (Equals(_InStoreStateCommand, value))
				{
					return;
				}

				_InStoreStateCommand = value;
				OnPropertyChanged();
			}
		}

		private ICommand _OnLineStateCommand;
		public ICommand OnLineStateCommand
		{
			get => _OnLineStateCommand;
			set
			{
				if (Equals(_OnLineStateCommand, value))
				{
					return;
				}

				_OnLineStateCommand = value;
				OnPropertyChanged();
			}
		}

		private ICommand _ATMStateCommand;
		public ICommand ATMStateCommand
		{
			get => _ATMStateCommand;
			set
			{
				if (Equals(_ATMStateCommand, value))
				{
					return;
				}

				_ATMStateCommand = value;
				OnPropertyChanged();
			}
		}

		private ICommand _InternationalStateCommand;
		public ICommand InternationalStateCommand
		{
			get => _InternationalStateCommand;
			set
			{
				if (Equals(_InternationalStateCommand, value))
				{
					return;
				}

				_InternationalStateCommand = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Tells EnableSaveButton and SetRestrictions whether the user changed the limit. The
		/// PerTransactionLimit setter sets it on every real change, so the constructor clears it
		/// again after loading the stored limit.
		/// </summary>
		private bool IsPerTransactionLimitModified = false;

		private decimal? _PerTransactionLimit;
		public decimal? PerTransactionLimit
		{
			get => _PerTransactionLimit;
			set
			{
				// Equals on the boxed nullables treats null and null as equal, so clearing an
				// already empty limit returns here without marking it modified.
				if (Equals(PerTransactionLimit, value))
				{
					return;
				}

				_PerTransactionLimit = value;
				// Clearing the limit also empties the text that seeds the set-limit popup.
				if (!value.HasValue)
				{
					DollarLimit = string.Empty;
				}

				OnPropertyChanged();
				OnPropertyChanged(nameof(PerTransactionLimitText));

				IsPerTransactionLimitModified = true;
				IsSaveButtonEnabled = EnableSaveButton();
			}
		}

		/// <summary>
		/// Shows SetLimitText when no limit is set, otherwise the amount through CurrencyFormatter.
		/// </summary>
		public string PerTransactionLimitText {
			get {
				if (!PerTransactionLimit.HasValue)
					return DebitCardResources.SetLimitText;
				return CurrencyFormatter.ToCurrency(PerTransactionLimit.Value);
			}
		}

		private bool _IsEditLimitStackVisible;
		public bool IsEditLimitStackVisible
		{
			get => _IsEditLimitStackVisible;
			set
			{
				if (_IsEditLimitStackVisible == value)
					return;
				_IsEditLimitStackVisible = value;
				OnPropertyChanged();
			}
		}

		private bool _IsNoLimitStackVisible;

		public bool IsNoLimitStackVisible
		{
			get => _IsNoLimitStackVisible;
			set
			{
				if (_IsNoLimitStackVisible == value)
					return;
				_IsNoLimitStackVisible = value;
				OnPropertyChanged();
			}
		}

		private Color _NoLimitPlusColor;

		public Color NoLimitPlusColor
		{
			get => _NoLimitPlusColor;
			set
			{
				if (_NoLimitPlusColor == value)
					return;
				_NoLimitPlusColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Guards SetLimitButton_BlockingClicked against opening a second set-limit popup;
		/// SetLimit_Canceled clears it when the popup is canceled, exited or accepted.
		/// </summary>
		private bool _IsSetLimitPageVisible;

		/// <summary>
		/// Label style for card buttons, switching to the disabled style while the card is off.
		/// </summary>
		public Style ButtonEnableDisabledStyle => IsCardEnabled
													  ? StyleHelper.CardButtonLabel
													  : StyleHelper.CardDisabledButtonLabel;

		public Style SaveButtonEnableDisabledStyle =>
			IsSaveButtonEnabled
				? StyleHelper.CardButtonLabel
				: StyleHelper.CardDisabledButtonLabel;

		private bool _IsCardEnabled;
		public bool IsCardEnabled
		{
			// Every image and style with a disabled variant is raised here so bindings follow the
			// on/off switch.
			get => _IsCardEnabled; set
			{
				if (_IsCardEnabled == value)
				{
					return;
				}

				_IsCardEnabled = value;
				OnPropertyChanged(nameof(EditImageSource));
				OnPropertyChanged(nameof(RemoveImageSource));
				OnPropertyChanged(nameof(InStoreStateImage));
				OnPropertyChanged(nameof(OnLineStateImage));
				OnPropertyChanged(nameof(ATMStateImage));
				OnPropertyChanged(nameof(InternationalStateImage));
				OnPropertyChanged();
				OnPropertyChanged(nameof(ButtonEnableDisabledStyle));
				OnPropertyChanged(nameof(InStoreStateText));
				OnPropertyChanged(nameof(OnLineStateText));
				OnPropertyChanged(nameof(ATMStateText));
				OnPropertyChanged(nameof(InternationalStateText));
			}
		}

		private bool _IsSaveButtonEnabled;
		public bool IsSaveButtonEnabled
		{
			get => _IsSaveButtonEnabled;
			set
			{
				// SaveButtonEnableDisabledStyle is raised with the flag so the save label's look
				// stays in step.
				if (_IsSaveButtonEnabled == value)
				{
					return;
				}
				_IsSaveButtonEnabled = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(SaveButtonEnableDisabledStyle));
			}
		}

		/// <summary>
		/// Text form of the limit passed to DebitCardSetTransactionLimitPage as its starting value.
		/// It comes from the stored limit with two decimals, from the popup's accepted text, or is
		/// emptied when the limit is removed.
		/// </summary>
		private string _DollarLimit;
		public string DollarLimit
		{
			get => _DollarLimit;
			set
			{
				if (string.Equals(_DollarLimit, value, StringComparison.Ordinal))
					return;
				_DollarLimit = value;
				OnPropertyChanged();
			}
		}

		private bool _IsEditLimitVisible;

		public bool IsEditLimitVisible
		{
			get => _IsEditLimitVisible;
			set
			{
				if (_IsEditLimitVisible == value)
					return;
				_IsEditLimitVisible = value;
				OnPropertyChanged();
			}


		}

		/// <summary>
		/// Depends on SelectedCard.Disabled, not on the on/off state.
		/// </summary>
		public bool IsBottonCardStackVisible => !SelectedCard.Disabled;

		/// <summary>
		/// Stays null unless the ShowInternationalUnBlock setting is on at construction, which sets
		/// it true; the international unblock popup then overwrites it with the State it reports.
		/// </summary>
		private Boolean? _IsShowInternationalUnBlocked;
		public Boolean? IsShowInternationalUnBlocked
		{
			get => _IsShowInternationalUnBlocked;
			set
			{
				if (Equals(IsShowInternationalUnBlocked, value))
				{
					return;
				}

				_IsShowInternationalUnBlocked = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// SelectedCard must be non-null, since the following lines read it at once.
		/// </summary>
		public DebitCardDetailViewModel(INavigation nav, UserDebitCards selectedCard) : base(nav)
		{
			SelectedCard = selectedCard;
			_IsSetLimitPageVisible = false;

			// A card whose InitialState is true is off, so editing is enabled only when it is
			// false.
			IsCardEnabled = !SelectedCard.InitialState;
			InStoreState = SelectedCard.InStoreState.InitialState;
			OnLineState = SelectedCard.OnlineState.InitialState;
			ATMState = SelectedCard.ATMState.InitialState;
			InternationalState = SelectedCard.InternationalState.InitialState;
			IsPerTransactionLimitModified = false;

			
			if (RalreLia.Helpers.Settings.ShowInternationalUnBlock)
			{
				IsShowInternationalUnBlocked = true;
			}

			// A Disabled card gets none of the setup below: no limit stacks, summary strings or
			// commands, and CardRestrictions stays null.
			if (!SelectedCard.Disabled)
			{
				// Limit editing is hidden only when all four channels are blocked, see
				// CanEditLimit.
				IsEditLimitVisible = CanEditLimit();

				if (SelectedCard.Card.Restrictions.Limit.HasValue)
				{
					IsNoLimitStackVisible = false;
					IsEditLimitStackVisible = true;
					// Assigning the stored limit goes through the setter, which marks it modified
					// and recomputes Save; resetting the flag here and forcing IsSaveButtonEnabled
					// false below keep a freshly opened card unchanged. With a stored limit of
					// 500, Save would otherwise be on before any edit.
					PerTransactionLimit = SelectedCard.Card.Restrictions.Limit.Value;
					IsPerTransactionLimitModified = false;
				}
				else
				{
					IsNoLimitStackVisible = true;
					IsEditLimitStackVisible = false;
				}
				IsSaveButtonEnabled = false;

				// For a card that is off, the blocked channels are joined one per line; the length
				// checks avoid a leading newline. With only online and ATM blocked the message is
				// OnLinePhoneText, a newline, then ATMText.
				if (SelectedCard.InitialState)
				{
					CardOnOffMessage = string.Empty;
					if (InStoreState)
					{
						CardOnOffMessage += DebitCardResources.InStoreText;
					}

					if (OnLineState)
					{
						if (CardOnOffMessage.Length > 0) CardOnOffMessage += "\n";
						CardOnOffMessage += DebitCardResources.OnLinePhoneText;
					}

					if (ATMState)
					{
						if (CardOnOffMessage.Length > 0) CardOnOffMessage += "\n";
						CardOnOffMessage += DebitCardResources.ATMText;
					}

					if (InternationalState)
					{
						if (CardOnOffMessage.Length > 0) CardOnOffMessage += "\n";
						CardOnOffMessage += DebitCardResources.InternationalText;
					}
				}

				// Same channels, joined with commas and followed by a space and CardBlocked.
				// In-store and international blocked gives InStoreText, InternationalText then
				// CardBlocked; with nothing blocked the whole string becomes
				// CardWithNoRestrictions.
				CardRestrictions = string.Empty;
				if (InStoreState)
				{
					CardRestrictions += DebitCardResources.InStoreText;
				}

				if (OnLineState)
				{
					if (!string.IsNullOrWhiteSpace(CardRestrictions))
					{
						CardRestrictions += ", ";
					}
					CardRestrictions += DebitCardResources.OnLinePhoneText;
				}

				if (ATMState)
				{
					if (!string.IsNullOrWhiteSpace(CardRestrictions))
					{
						CardRestrictions += ", ";
					}
					CardRestrictions += DebitCardResources.ATMText;
				}

				if (InternationalState)
				{
					if (!string.IsNullOrWhiteSpace(CardRestrictions))
					{
						CardRestrictions += ", ";
					}
					CardRestrictions += DebitCardResources.InternationalText;
				}

				if (!string.IsNullOrWhiteSpace(CardRestrictions))
				{
					CardRestrictions += $" {DebitCardResources.CardBlocked}";
				}
				else
				{
					CardRestrictions = DebitCardResources.CardWithNoRestrictions;
				}

				// F2 gives two decimal places under the current culture, so a limit of 250 becomes
				// 250.00 where the period is the decimal separator.
				if (SelectedCard.Card.Restrictions.Limit.HasValue)
					DollarLimit = SelectedCard.Card.Restrictions.Limit.Value.ToString("F2");

				// Each toggle does nothing while the card is off. After flipping the flag it
				// recomputes Save against the initial flags, so flipping twice turns Save off
				// again unless the limit was modified, and re-checks whether limit editing is
				// allowed.
				InStoreStateCommand = new Command(() =>
				{
					if (IsCardEnabled)
					{
						InStoreState = !InStoreState;
						IsSaveButtonEnabled = EnableSaveButton();
						IsEditLimitVisible = CanEditLimit();

						OnPropertyChanged(nameof(InStoreStateImage));
						OnPropertyChanged(nameof(InStoreStateText));
						OnPropertyChanged(nameof(IsEditLimitVisible));
					}
				});

				OnLineStateCommand = new Command(() =>
				{
					if (IsCardEnabled)
					{
						OnLineState = !OnLineState;
						IsSaveButtonEnabled = EnableSaveButton();
						IsEditLimitVisible = CanEditLimit();

						OnPropertyChanged(nameof(OnLineStateImage));
						OnPropertyChanged(nameof(OnLineStateText));
						OnPropertyChanged(nameof(IsEditLimitVisible));
					}
				});

				ATMStateCommand = new Command(() =>
				{
					if (IsCardEnabled)
					{
						ATMState = !ATMState;
						IsSaveButtonEnabled = EnableSaveButton();
						IsEditLimitVisible = CanEditLimit();

						OnPropertyChanged(nameof(ATMStateImage));
						OnPropertyChanged(nameof(ATMStateText));
						OnPropertyChanged(nameof(IsEditLimitVisible));
					}
				});
				InternationalStateCommand = new Command(async () =>
				{
					if (IsCardEnabled)
					{
						InternationalState = !InternationalState;
						IsSaveButtonEnabled = EnableSaveButton();
						IsEditLimitVisible = CanEditLimit();

						OnPropertyChanged(nameof(InternationalStateImage));
						OnPropertyChanged(nameof(InternationalStateText));

						// When international becomes allowed (flag false) and the setting is on,
						// an extra popup is pushed; its Clicked handler, attached before the push,
						// stores the reported State in IsShowInternationalUnBlocked.
						if (!InternationalState && RalreLia.Helpers.Settings.ShowInternationalUnBlock)
						{
							var internationalPage = new DebitCardInternationalUnBlockPage();
							internationalPage.Clicked += (object o, DebitCardInternationalUnBlockEventArgs e) =>
							{
								IsShowInternationalUnBlocked = e.State;
							};
							await PushPopupSYMEREX.PushPopupAsyncSYMEREX(internationalPage);
						}
					}
				});
				// The plus icon for adding a limit is green only while the card is on.
				NoLimitPlusColor = IsCardEnabled ? StyleHelper.ButtonGreen : Color.FromHex(ColorResources.DisabledGray);
				OnPropertyChanged(nameof(IsEditLimitVisible));
			}

		}


		/// <summary>
		/// Returns false only when all four flags are true, meaning every channel is blocked; any
		/// allowed channel keeps limit editing available.
		/// </summary>
		private bool CanEditLimit()
		{
			return InStoreState && OnLineState && ATMState && InternationalState ? false : true;
		}
		/// <summary>
		/// True when any flag differs from the card's initial value or the limit was modified.
		/// Blocking ATM and then unblocking it again yields false, because both ATM values match.
		/// </summary>
		private bool EnableSaveButton()
		{
			bool bRetVal = false;
			if (InStoreState != SelectedCard.InStoreState.InitialState) bRetVal = true;
			if (OnLineState != SelectedCard.OnlineState.InitialState) bRetVal = true;
			if (ATMState != SelectedCard.ATMState.InitialState) bRetVal = true;
			if (InternationalState != SelectedCard.InternationalState.InitialState) bRetVal = true;
			if (IsPerTransactionLimitModified) bRetVal = true;
			return bRetVal;
		}

		/// <summary>
		/// Starts from the card's nonce and reference, then copies only the flags that differ from
		/// their initial values, leaving the others at the request's defaults.
		/// </summary>
		public DebitCardManagementRequest SetRestrictions()
		{
			var request = new DebitCardManagementRequest
						  {
							  Nonce = SelectedCard.Card.Nonce,
							  Card = SelectedCard.Card.Reference
						  };
			if (InStoreState != SelectedCard.InStoreState.InitialState)
			{
				request.InStore = InStoreState;
			}

			if (OnLineState != SelectedCard.OnlineState.InitialState)
			{
				request.Online = OnLineState;
			}

			if (ATMState != SelectedCard.ATMState.InitialState)
			{
				request.ATM = ATMState;
			}

			if (InternationalState != SelectedCard.InternationalState.InitialState)
			{
				request.International = InternationalState;
			}

			// A changed limit is sent as its amount; a removed one is sent as -1.0.
			if (IsPerTransactionLimitModified)
			{
				if (!PerTransactionLimit.HasValue)
				{
					request.Limit = -1.0m;
				}
				else
				{
					request.Limit = PerTransactionLimit.Value;
				}
			}

			return request;
		}

		/// <summary>
		/// async void so it can serve as an event handler; does nothing while the card is off.
		/// </summary>
		public async void InfoIconTap_Tapped(object sender, EventArgs e)
		{
			if (!IsCardEnabled)
			{
				return;
			}

			await PushPopupSYMEREX.PushPopupAsyncSYMEREX(new DebitCardPerTransactionLimitInfoPage());
		}

		/// <summary>
		/// Opens the set-limit popup seeded with DollarLimit. The plus icon turns gray while it is
		/// open, and _IsSetLimitPageVisible makes a second tap return early.
		/// </summary>
		public async void SetLimitButton_BlockingClicked(object sender, EventArgs e)
		{
			if (!IsCardEnabled)
			{
				return;
			}
			if (_IsSetLimitPageVisible)
			{
				return;
			}

			_IsSetLimitPageVisible = true;
			NoLimitPlusColor = Color.FromHex(ColorResources.DisabledGray);
			var debitCardSetLimitPage = new DebitCardSetTransactionLimitPage(DollarLimit);

			// Cancel and exit share one handler that restores the green plus and releases the
			// guard.
			debitCardSetLimitPage.Canceled += SetLimit_Canceled;

			debitCardSetLimitPage.Exited += SetLimit_Canceled;

			debitCardSetLimitPage.Accepted += (object o, SytadorDialogEventArgs ex) =>
			{
				// An empty or whitespace answer means no limit: the view switches to the no-limit
				// stack and the limit is cleared. Otherwise the text is parsed with
				// Convert.ToDecimal under the current culture, so 75.50 becomes 75.50m where the
				// period is the separator.
				if (string.IsNullOrWhiteSpace(ex.Message))
				{
					NoLimitPlusColor = StyleHelper.ButtonGreen;
					IsEditLimitStackVisible = false;
					PerTransactionLimit = null;
					IsNoLimitStackVisible = true;
				}
				else
				{
					IsNoLimitStackVisible = false;
					IsEditLimitStackVisible = true;
					PerTransactionLimit = Convert.ToDecimal(ex.Message);
				}

				// DollarLimit keeps the raw text so a reopened popup starts from it; it is set
				// after PerTransactionLimit because clearing the limit empties DollarLimit.
				// SetLimit_Canceled then releases the guard just as on cancel.
				DollarLimit = ex.Message;
				SetLimit_Canceled(o, ex);
			};
			await PushPopupSYMEREX.PushPopupAsyncSYMEREX(debitCardSetLimitPage);
		}

		/// <summary>
		/// Also run as the last step of Accepted, so every way of closing the popup ends here.
		/// </summary>
		private void SetLimit_Canceled(object o, SytadorDialogEventArgs e)
		{
			NoLimitPlusColor = StyleHelper.ButtonGreen;
			_IsSetLimitPageVisible = false;
		}

		/// <summary>
		/// Clears the limit and enables Save directly rather than through EnableSaveButton, then
		/// switches to the no-limit stack.
		/// </summary>
		public void RemoveLimitButton_BlockingClicked(object sender, EventArgs e)
		{
			PerTransactionLimit = null;
			IsSaveButtonEnabled = true;
			NoLimitPlusColor = StyleHelper.ButtonGreen;
			DollarLimit = string.Empty;
			IsNoLimitStackVisible = true;
			IsEditLimitStackVisible = false;
		}

		public bool IsTurnOnOffDialogRequired()
		{
			// True while the card is on. While it is off, true only if CardRestrictions, as built
			// at construction, names a blocked channel.
			return IsCardEnabled || (!IsCardEnabled && !CardRestrictions.Equals(DebitCardResources.CardWithNoRestrictions));
		}

		/// <summary>
		/// Shared title builder: screens narrower than 400 get the 20pt style and side padding 15
		/// instead of 20.
		/// </summary>
		private StackLayout DialogTitleStack(string sText)
		{
			var style = StyleHelper.DialogTitleDarkGrayLabel;
			int padding = 20;
			if (App.ScreenSize.Width < 400)
			{
				style = StyleHelper.DialogTitleDarkGray20ptLabel;
				padding = 15;
			}

			var titleStack = new StackLayout
							 {
								 Orientation = StackOrientation.Vertical,
								 BackgroundColor = Color.FromHex(ColorResources.White),
								 Padding = new Thickness(padding, 30, padding, 10),
								 Spacing = 0
							 };
			titleStack.Children.Add(new AppLabel
			{
				Text = sText,
				HorizontalTextAlignment = TextAlignment.Center,
				Style = style
			});
			titleStack.AutomationId = AutomationLabelResources.ManageDebitCard_Popup;
			return titleStack;
		}

		/// <summary>
		/// Titles the on/off dialog with the action text from CardStateText.
		/// </summary>
		public StackLayout TurnCardOnOffTitleStack()
		{
			return DialogTitleStack(CardStateText);
		}

		/// <summary>
		/// One label with two spans, the second drawn bold at size 14.
		/// </summary>
		AppLabel GetTurnOffMessageText() {
			var turnOffMessageText = new AppLabel { Style = StyleHelper.LookupSelectionLabelText };
			var formattedstring = new FormattedString();
			formattedstring.Spans.Add(new Span { Text = DebitCardResources.TurnCardOffMessageTextA });
			formattedstring.Spans.Add(new Span { Text = DebitCardResources.TurnCardOffMessageTextB, FontSize=14, FontFamily=AppFont.Bold });
			turnOffMessageText.FormattedText = formattedstring;
			return turnOffMessageText;
		}


		/// <summary>
		/// All four labels are created but only two are added: a card that is off gets the turn-on
		/// text and the blocked-channel list from CardOnOffMessage, a card that is on gets the
		/// turn-off message and the terms disclaimer.
		/// </summary>
		public StackLayout TurnCardOnOffBodyStack() {
			var turnOffMessageText = GetTurnOffMessageText();
			var termsAndConditionText = new AppLabel { Style = StyleHelper.LookupSelectionLabelText, Text  = DebitCardResources.TermsAndConditionDisclaimerText };
			var turnCardOnText = new AppLabel { Style = StyleHelper.LookupSelectionLabelText, Text = DebitCardResources.TurnCardOnMessageText };
			var allDisabledMessage = new AppLabel { Style = StyleHelper.LookupSelectionLabelText, Text = CardOnOffMessage };
			var bodyStack = new StackLayout()
			{
				Spacing = 20,
				BackgroundColor = Color.FromHex(ColorResources.White),
				Padding = new Thickness(30, 5, 30, 30)
			};

			if (SelectedCard.InitialState)
			{
				bodyStack.Children.Add(turnCardOnText);
				bodyStack.Children.Add(allDisabledMessage);
			}
			else {
				bodyStack.Children.Add(turnOffMessageText);
				bodyStack.Children.Add(termsAndConditionText);
			}

			return bodyStack;
		}

		/// <summary>
		/// Save dialog title, built by the same helper as the other dialogs.
		/// </summary>
		public StackLayout SaveTitleStack()
		{
			return DialogTitleStack(DebitCardResources.UpdateCardSettingsTitleText);
		}

		/// <summary>
		/// Save dialog body: the settings summary first, then the turn-off message and terms in an
		/// inset stack.
		/// </summary>
		public StackLayout SaveBodyStack()
		{
			var turnOffMessageText = GetTurnOffMessageText();
			var termsAndConditionText = new AppLabel { Style = StyleHelper.LookupSelectionLabelText, Text = DebitCardResources.TermsAndConditionDisclaimerText };
			var bodyStack = new StackLayout()
			{
				Spacing = 20,
				BackgroundColor = Color.FromHex(ColorResources.White),
				Padding = new Thickness(20, 10, 20, 30),
				Children = { SaveAndCancelSettingsStack() }
			};

			var termsStack = new StackLayout { Orientation = StackOrientation.Vertical , Padding = new Thickness(10, 0)};
			termsStack.Children.Add(turnOffMessageText);
			termsStack.Children.Add(termsAndConditionText);

			bodyStack.Children.Add(termsStack);
			return bodyStack;
		}

		/// <summary>
		/// Snapshot of the four current state texts and the limit at the moment of the call; the
		/// labels are not bound, so later changes need a rebuilt stack.
		/// </summary>
		private StackLayout SaveAndCancelSettingsStack()
		{
			var settingsStack = new StackLayout
								{
									Orientation = StackOrientation.Vertical,
									BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
									Padding = new Thickness(10),
									Spacing = 0
								};
			settingsStack.Children.Add(SettingLayout(DebitCardResources.InStoreText, InStoreStateText, AutomationLabelResources.ManageDebitCard_UpdateCardSettings_InStore_Status));
			settingsStack.Children.Add(SettingLayout(DebitCardResources.OnLinePhoneText, OnLineStateText, AutomationLabelResources.ManageDebitCard_UpdateCardSettings_OnlinePhone_Status));
			settingsStack.Children.Add(SettingLayout(DebitCardResources.ATMText, ATMStateText, AutomationLabelResources.ManageDebitCard_UpdateCardSettings_ATM_Status));
			settingsStack.Children.Add(SettingLayout(DebitCardResources.InternationalText, InternationalStateText, AutomationLabelResources.ManageDebitCard_UpdateCardSettings_International_Status));
			settingsStack.Children.Add(LimitSettingLayout());
			return settingsStack;
		}

		private StackLayout SettingLayout(string sSetting, string sState, string automationId = "")
		{
			// The state label is red when its text equals BlockedText and green otherwise; the
			// automation id goes on the state label only.
			Color color = sState.Equals(DebitCardResources.BlockedText)
							  ? Color.FromHex(ColorResources.RejectedRed)
							  : StyleHelper.ButtonGreen;
			var row = new StackLayout
					  {
						  Orientation = StackOrientation.Horizontal,
						  Padding = 0,
						  Spacing = 0
					  };
			row.Children.Add(new AppLabel
							 {
								 Text = sSetting,
								 HorizontalOptions = LayoutOptions.StartAndExpand,
								 HorizontalTextAlignment = TextAlignment.Start,
								 Style = StyleHelper.LookupSelectionLabelText
							 });

			row.Children.Add(new AppLabel
							 {
								 Text = sState,
								 HorizontalOptions = LayoutOptions.EndAndExpand,
								 HorizontalTextAlignment = TextAlignment.End,
								 Style = StyleHelper.LookupSelectionLabelText,
								 TextColor = color,
								 AutomationId = automationId
							 });
			return row;
		}

		private StackLayout LimitSettingLayout()
		{
			// Shows the limit as currency or NotSetText; the top padding of 20 sets it apart from
			// the channel rows above.
			string Limit = PerTransactionLimit.HasValue ? CurrencyFormatter.ToCurrency(PerTransactionLimit.Value) : DebitCardResources.NotSetText;
			var row = new StackLayout
					  {
						  Orientation = StackOrientation.Horizontal,
						  Padding = new Thickness(0, 20, 0, 0),
						  Spacing = 0
					  };
			row.Children.Add(new AppLabel
							 {
								 Text = DebitCardResources.PerTransactionLimitText,
								 HorizontalOptions = LayoutOptions.StartAndExpand,
								 HorizontalTextAlignment = TextAlignment.Start,
								 Style = StyleHelper.LookupSelectionLabelText
							 });

			row.Children.Add(new AppLabel
							 {
								 Text = Limit,
								 HorizontalOptions = LayoutOptions.EndAndExpand,
								 HorizontalTextAlignment = TextAlignment.End,
								 Style = StyleHelper.LookupSelectionLabelText,
								 AutomationId = AutomationLabelResources.ManageDebitCard_UpdateCardSettings_Limit_Amount
							 });

			return row;
		}

		public StackLayout CancelChangeTitleStack()
		{
			return DialogTitleStack(DebitCardResources.CancelText);
		}

		/// <summary>
		/// Cancel dialog body: the save-or-discard prompt above the same settings summary the save
		/// dialog shows.
		/// </summary>
		public StackLayout CancelChangeBodyStack()
		{
			var bodyStack = new StackLayout
							{
								Spacing = 20,
								BackgroundColor = Color.FromHex(ColorResources.White),
								Padding = new Thickness(20, 10, 20, 30),
							};
			bodyStack.Children.Add(new StackLayout
								   {
									   Padding = new Thickness(10, 0),
									   Children =
									   {
											new AppLabel
											{
												Style = StyleHelper.LookupSelectionLabelText,
												Text = DebitCardResources.SaveOrDiscardCardSettingsText
											}
									   }
								   });

			bodyStack.Children.Add(SaveAndCancelSettingsStack());
			return bodyStack;
		}
	}
}
