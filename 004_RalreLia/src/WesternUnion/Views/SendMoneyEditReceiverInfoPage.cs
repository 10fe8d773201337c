/*
 * Builds a Xamarin.Forms page in code for entering or editing a transfer receiver's country,
 * state, city and name fields, bound to a SendMoneyEditReceiverInfoViewModel created in the
 * constructor. The layout is built on first appearance and rebuilt whenever a "Receiver Info
 * Updated" message arrives. The button validates through the view model. If the updated receiver
 * carries a request, a WesternUnionClient sends it and InitResults reacts to the reply; otherwise
 * the receiver goes straight to ReceiversUpdated subscribers. The page is also the client's error
 * and loading-spinner target.
 */
using System;
using Bank.Online.WesternUnion;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
	/// <summary>
	/// Implementing IApiGeneralError and ILoadingSpinner lets the page pass itself to
	/// WesternUnionClient, which can then report errors and hide the spinner through it.
	/// </summary>
	public class SendMoneyEditReceiverInfoPage : ContentPage, IApiGeneralError<Bank.Online.WesternUnion.SendMoneyTransferResponse>, ILoadingSpinner
	{
		/// <summary>
		/// Set true only by Init, so subscription and the first build happen once even though
		/// OnAppearing runs on every return to this page.
		/// </summary>
		private bool hasAppeared;
		/// <summary>
		/// Chooses the header text, the button label and which branch InitResults takes.
		/// </summary>
		private readonly bool IsNewReceiver;
		/// <summary>
		/// Read once at construction; each name entry is 40% of it, so a width of 375 gives entries
		/// 150 wide.
		/// </summary>
		private readonly double iScreenWidth = App.ScreenSize.Width;
		/// <summary>
		/// Kept in a field so InitResults can still reach the receiver after the asynchronous send
		/// completes.
		/// </summary>
		private RalreLia.WesternUnion.ViewModels.ReceiverUpdate newrec;
		private SendMoneyTransferRequest request;
		private WesternUnionClient client;

		public event ReceiversUpdatedEventHandler ReceiversUpdated;

		/// <summary>
		/// Is null if BindingContext holds anything other than this view model type.
		/// </summary>
		private SendMoneyEditReceiverInfoViewModel _vm => BindingContext as SendMoneyEditReceiverInfoViewModel;

		/// <summary>
		/// Listeners receive the receiver first, then the view model's back-toolbar handler runs
		/// with null sender and arguments.
		/// </summary>
		protected virtual void OnReceiversUpdated(ReceiversUpdatedEventArg e)
		{
			ReceiversUpdated?.Invoke(this, e);

			_vm.BackToolbar_Clicked(null, null);
		}

		/// <summary>
		/// The view model gets this page's Navigation and the same new-receiver flag.
		/// </summary>
		public SendMoneyEditReceiverInfoPage(bool _IsNewReceiver = false)
		{
			NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
			hasAppeared = false;
			IsNewReceiver = _IsNewReceiver;
			Title = WesternUnionResources.SendMoneyWUTitle;
			BindingContext = new RalreLia.WesternUnion.ViewModels.SendMoneyEditReceiverInfoViewModel(Navigation, _IsNewReceiver);
		}

		void Init()
		{
			// Any publisher of this message with sender type object triggers a full rebuild, which
			// replaces Content with a new layout tree.
			MessagingCenter.Subscribe<object>(this, "Receiver Info Updated", sender =>
			{
				BuildPage();
			});

			hasAppeared = true;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Later appearances skip the build; updated values reach the page through bindings or
			// the rebuild message.
			if(!hasAppeared)
			{
				Init();
				BuildPage();
			}
		}

		/// <summary>
		/// Each call creates new controls and subscribes them to view model handlers, then swaps
		/// them in as Content, so the old tree and its handlers are dropped together.
		/// </summary>
		void BuildPage()
		{
			var generalLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Spacing = 0
			};

			var rcvHeaderBlkBack = new StackLayout
			{
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
				Padding = new Thickness(20, 5),
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					new AppLabel
					{
						Text = IsNewReceiver ? WesternUnionResources.ReceiverInformation : WesternUnionResources.EditReceiverInformation,
						Style = StyleHelper.TransactionTableTitle,
						VerticalOptions = LayoutOptions.CenterAndExpand,
					}
				}
			};

			generalLayout.Children.Add(rcvHeaderBlkBack);
			
			// The string arguments are binding paths on the view model for the value, its style,
			// the inline error text and the error visibility.
			var countryStack = WUHelper.LookupLabelStack(WesternUnionResources.Country, "Country", "CountryStyle", WUHelper.InLineErrorStack("CountryErrorText", "IsCountryErrorTextVisible"),
				"", AutomationLabelResources.WesternUnion_ReceiverInformation_Country);
			var countryTapGesture = new TapGestureRecognizer {NumberOfTapsRequired = 1};
			countryTapGesture.Tapped += _vm.NavigateCountryTap_Tapped;
			countryStack.GestureRecognizers.Add(countryTapGesture);

			generalLayout.Children.Add(countryStack);

			var stateStack = WUHelper.LookupLabelStack(WesternUnionResources.State, "State",
				"StateStyle", WUHelper.InLineErrorStack("StateErrorText", "IsStateErrorTextVisible"),
				"", AutomationLabelResources.WesternUnion_ReceiverInformation_State);
			// State and city rows are hidden unless the view model sets IsStateVisible or
			// IsCityVisible.
			stateStack.SetBinding(IsVisibleProperty, new Binding("IsStateVisible"));

			var stateTapGesture = new TapGestureRecognizer {NumberOfTapsRequired = 1};
			stateTapGesture.Tapped += _vm.NavigateStateTap_Tapped;
			stateStack.GestureRecognizers.Add(stateTapGesture);
			generalLayout.Children.Add(stateStack);

			var cityStack = WUHelper.LookupLabelStack(WesternUnionResources.City, "City",
				"CityStyle", WUHelper.InLineErrorStack("CityErrorText", "IsCityErrorTextVisible"),
				"", AutomationLabelResources.WesternUnion_ReceiverInformation_City);
			cityStack.SetBinding(IsVisibleProperty, new Binding("IsCityVisible"));

			var cityTapGesture = new TapGestureRecognizer {NumberOfTapsRequired = 1};
			cityTapGesture.Tapped += _vm.NavigateCityTap_Tapped;
			cityStack.GestureRecognizers.Add(cityTapGesture);
			generalLayout.Children.Add(cityStack);

			var firstName = WUHelper.StaticStack(WesternUnionResources.FirstName, "FirstName", false,
				WUHelper.InLineErrorStack("FirstNameErrorText", "IsFirstNameErrorTextVisible"), "", 
				"", "", "", AutomationLabelResources.WesternUnion_ReceiverInformation_FirstName);
			firstName.Entry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
			firstName.Entry.WidthRequest = iScreenWidth * 0.4;

			generalLayout.Children.Add(firstName.Stack);
			firstName.Entry.ExtendedState = "48";
			// First and last name share one text-changed handler; paternal and maternal names use
			// Entry_TextChanged instead.
			firstName.Entry.TextChanged += _vm.FirstLastNameEntry_TextChanged;

			var lastName = WUHelper.StaticStack(WesternUnionResources.LastName, "LastName", false, 
				WUHelper.InLineErrorStack("LastNameErrorText", "IsLastNameErrorTextVisible"), "", 
				"", "", "", AutomationLabelResources.WesternUnion_ReceiverInformation_LastName);
			lastName.Entry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
			lastName.Entry.WidthRequest = iScreenWidth * 0.4;

			var lastNameStack = lastName.Stack;
			lastNameStack.SetBinding(IsVisibleProperty, new Binding("IsLastNameVisible"));
			lastName.Entry.ExtendedState = "48";
			lastName.Entry.TextChanged += _vm.FirstLastNameEntry_TextChanged;

			generalLayout.Children.Add(lastNameStack);

			var paternalName = WUHelper.StaticStack(WesternUnionResources.PaternalName, "PaternalName", 
				false, WUHelper.InLineErrorStack("PaternalNameErrorText", "IsPaternalNameErrorTextVisible"), 
				"", "", "", "", AutomationLabelResources.WesternUnion_ReceiverInformation_PaternalName);
			paternalName.Entry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
			paternalName.Entry.WidthRequest = iScreenWidth * 0.4;

			var paternalNameStack = paternalName.Stack;
			paternalName.Entry.TextChanged += _vm.Entry_TextChanged;
			var maternalName = WUHelper.StaticStack(WesternUnionResources.MaternalName, "MaternalName",
				false, WUHelper.InLineErrorStack("MaternalNameErrorText", "IsMaternalNameErrorTextVisible"),
				"", "", "", "", AutomationLabelResources.WesternUnion_ReceiverInformation_MaternalName);
			maternalName.Entry.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
			maternalName.Entry.WidthRequest = iScreenWidth * 0.4;

			var maternalNameStack = maternalName.Stack;
			maternalName.Entry.TextChanged += _vm.Entry_TextChanged;
			
			// Places the paternal and maternal entries side by side, shown or hidden together
			// through IsPaternalMaternalNameVisible.
			var paternalAndMaternalNameStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = 0,
				Spacing = 0,
				Children =
				{
					paternalNameStack,
					maternalNameStack
				}
			};

			paternalAndMaternalNameStack.SetBinding(IsVisibleProperty, new Binding("IsPaternalMaternalNameVisible"));
			generalLayout.Children.Add(paternalAndMaternalNameStack);

			var maternalNameLabel = new AppLabel
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Style = StyleHelper.LookupSelectionLabelText,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = WesternUnionResources.UsePaternalMaternalName
			};

			var maternalNameToggleSwitch = new Syncfusion.XForms.Buttons.SfSwitch
			{
				VerticalOptions = LayoutOptions.CenterAndExpand
				,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				AutomationId = AutomationLabelResources.WesternUnion_ReceiverInformation_MaternalNameSwitch
			};
			// The switch position follows UsePatMatName, and each change is also forwarded to the
			// view model's handler.
			maternalNameToggleSwitch.SetBinding(Syncfusion.XForms.Buttons.SfSwitch.IsOnProperty, new Binding("UsePatMatName"));
			maternalNameToggleSwitch.StateChanged += _vm.UsePatMatNameSwitch_StateChanged;

			var patMatNameSwitchStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(15, 20),
				Children = {maternalNameLabel, maternalNameToggleSwitch}
			};

			generalLayout.Children.Add(patMatNameSwitchStack);

			//Next
			var btnNext = StyleHelper.GreenButton(IsNewReceiver ? WesternUnionResources.NextButton : WesternUnionResources.Update, "NextButton",
				StyleHelper.ButtonLabel);
			btnNext.BlockingClicked += Next_BlockingClicked;

			var buttonNextStack = new StackLayout
			{
				Padding = new Thickness(20, 30, 20, 20),
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = Color.White,
				Children =
				{
					btnNext
				}
			};

			generalLayout.Children.Add(buttonNextStack);

			// Wraps the whole stack so all rows stay reachable when they exceed the screen height.
			var sv = new ScrollView
			{
				Orientation = ScrollOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content =  generalLayout
			};
			Content = sv;
		}

		private async void Next_BlockingClicked(object sender, EventArgs e)
		{
			// When validation fails nothing else happens here.
			if(_vm.CheckInput())
			{
				newrec = _vm.GetUpdatedReceiver();
				// A null request means no server call is needed, and the receiver is published
				// directly.
				if(newrec.Request != null)
				{
					request = newrec.Request;
					// A new client is made on each press, with this page as its error and spinner
					// callback target.
					client = new WesternUnionClient(this);

					// InitResults is passed as the success callback.
					await client.SendInit(InitResults, request, true);
				}
				else
				{
					OnReceiversUpdated(new ReceiversUpdatedEventArg(newrec.Receiver));
				}
			}
		}

		internal async void InitResults(RalreLia.Services.Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
		{
			// For a new receiver the event is not raised; the app moves on to
			// SendMoneyExistingReceiverPage instead.
			if(IsNewReceiver)
			{
				await Navigation.PushAsyncSingle(new SendMoneyExistingReceiverPage());
			}
			else
			{
				// Overwrites the receiver's country, region and place with the values the server
				// returned before publishing it.
				newrec.Receiver.CountryRegion = response.Transfer.Receiver.Country;
				newrec.Receiver.StateRegion = response.Transfer.Receiver.Region;
				newrec.Receiver.CityPlace = response.Transfer.Receiver.Place;
				OnReceiversUpdated(new ReceiversUpdatedEventArg(newrec.Receiver));
			}
		}

		public void OnApiGeneralError(Services.Api<SendMoneyTransferResponse> message, SendMoneyTransferResponse response)
		{
			// Hides the loading page first. It then keeps the returned nonce when one is present
			// and otherwise leaves the cached value unchanged, so a response with a null Nonce
			// does not clear it.
			StopLoading();

			SessionCache.WUNonce = response.Nonce ?? SessionCache.WUNonce;
		}

		public void StopLoading()
		{
			// Resolves the loading-page service through DependencyService on every call.
			DependencyService.Get<ILoadingPageService>().HideLoadingPage();
		}
	}
}
