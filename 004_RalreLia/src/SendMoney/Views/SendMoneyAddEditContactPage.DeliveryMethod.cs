/*
 * Code-behind for a page that edits a send-money contact's name and delivery method, either a
 * mobile phone or an email address. Radio-button changes set the view model's delivery method type
 * and subscribe to its change event, whose handler calls CheckDeliveryMethod to switch which
 * inputs are visible, the checked button and the label colours. The send button accepts the form
 * only when both names are present and the chosen method's value matches its confirmation;
 * otherwise Validate marks the failing fields on the view model.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.AppCenter.Analytics;
using Syncfusion.XForms.Buttons;
using RalreLia.SendMoney.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.SendMoney.Views
{
	/// <summary>
	/// Adding Contact Info
	/// </summary>
	public partial class SendMoneyAddEditContactPage : ContentPage
	{
		public SendMoneyAddEditContactPage()
		{
			InitializeComponent();
			// Does nothing unless BindingContext is already a SendMoneyAddEditContactViewModel at
			// this point.
			CheckDeliveryMethod();
			Analytics.TrackEvent($"{GetType().Name} Loaded!");
		}

		void CheckDeliveryMethod()
		{
			if (BindingContext is SendMoneyAddEditContactViewModel vm)
			{
				// Any type other than MobilePhone falls to the email branch.
				if (vm.DeliveryMethodType == Models.SendMoneyDeliveryMethodType.MobilePhone)
				{
					vm.IsMobilePhonesVisible = true;
					vm.IsEMailsVisible = false;
					mobile.IsChecked = true;
					mobile.TextColor = Color.Black;
					email.TextColor = Color.Gray;
				}
				else
				{
					vm.IsMobilePhonesVisible = false;
					vm.IsEMailsVisible = true;
					email.IsChecked = true;
					mobile.TextColor = Color.Gray;
					email.TextColor = Color.Black;
				}
				// Clears only the phone and email error flags; the name error flags are left as
				// they are.
				ResetState(vm);
			}
		}

		void ResetState(SendMoneyAddEditContactViewModel vm)
		{
			vm.IsPhoneNumberInValid = false;
			vm.IsEMailInValid = false;
		}

		private void SendAndCloseButtonClicked(object sender, System.EventArgs args)
		{
			if (BindingContext is SendMoneyAddEditContactViewModel vm)
			{
				var isEmailOrPhoneValid = false;
				//None of the fields are empty
				if (!string.IsNullOrEmpty(vm.FirstNameText) && !string.IsNullOrEmpty(vm.LastNameText))
				{
					// The phone or email value and its confirmation are compared only after both
					// are known to be non-empty, so the regex in PhoneAndConfirmPhoneAreEqual
					// never receives null here.
					if (vm.DeliveryMethodType == Models.SendMoneyDeliveryMethodType.MobilePhone &&
						!string.IsNullOrEmpty(vm.PhoneNumberText) && !string.IsNullOrEmpty(vm.ConfirmPhoneNumberText))
					{
						if (PhoneAndConfirmPhoneAreEqual(vm))
						{
							isEmailOrPhoneValid = true;
						}
					}
					else if (vm.DeliveryMethodType == Models.SendMoneyDeliveryMethodType.EMail &&
						!string.IsNullOrEmpty(vm.EMailText) && !string.IsNullOrEmpty(vm.ConfirmEMailText))
					{
						if (EmailAndConfirmEmailAreEqual(vm))
						{
							isEmailOrPhoneValid = true;
						}
					}
				}
				if (isEmailOrPhoneValid)
				{
					// Calls the base class's back-button handling directly to leave the page after
					// flagging the form.
					SetToForm("AddContactButtonEdit", "True");
					base.OnBackButtonPressed();
				}
				else
				{
					Validate(vm);
				}
			}
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// Removes the handler from the new context; the handler is added again only when a
			// radio button switches the delivery type.
			if (BindingContext is SendMoneyAddEditContactViewModel vm)
				vm.DeliveryMethodTypeChangedEventTriggered -= DeliveryMethodTypeChanged;
		}

		/// <summary>
		/// Rewrites both view-model fields to digits only as a side effect, so "(555) 123-4567" is
		/// stored as "5551234567" before the comparison.
		/// </summary>
		private bool PhoneAndConfirmPhoneAreEqual(SendMoneyAddEditContactViewModel vm)
		{
			// 12341234
			vm.PhoneNumberText = Regex.Replace(vm.PhoneNumberText, @"[^0-9]", "");
			// 12341234
			vm.ConfirmPhoneNumberText = Regex.Replace(vm.ConfirmPhoneNumberText, @"[^0-9]", "");

			return vm.PhoneNumberText == vm.ConfirmPhoneNumberText;
		}

		private bool EmailAndConfirmEmailAreEqual(SendMoneyAddEditContactViewModel vm)
		{
			return vm.EMailText == vm.ConfirmEMailText;
		}

		/// <summary>
		/// Only sets error flags to true; flags from an earlier failed attempt stay set here until
		/// ResetState clears the phone and email flags.
		/// </summary>
		private void Validate(SendMoneyAddEditContactViewModel vm)
		{
			//Check Phone Number and Confirm Phone Number
			if (vm.DeliveryMethodType == Models.SendMoneyDeliveryMethodType.MobilePhone)
			{
				// Short-circuit evaluation stops at an empty value, so the digit-stripping
				// comparison runs only when both phone fields are filled.
				if (string.IsNullOrEmpty(vm.PhoneNumberText) ||
					string.IsNullOrEmpty(vm.ConfirmPhoneNumberText) ||
					!PhoneAndConfirmPhoneAreEqual(vm))
				{
					vm.IsPhoneNumberInValid = true;
					vm.PhoneNumberErrorText = AppResources.RegistrationConfirmMobileNumberErrorText;
				}
			}
			//Check E-Mail and Confirm E-Mail
			else
			{
				if (string.IsNullOrEmpty(vm.EMailText) || string.IsNullOrEmpty(vm.ConfirmEMailText) ||
					!EmailAndConfirmEmailAreEqual(vm))
				{
					vm.IsEMailInValid = true;
					vm.EMailErrorText = AppResources.RegistrationConfirmEmailErrorText;
				}
			}
			//Check First Name
			if (string.IsNullOrEmpty(vm.FirstNameText))
			{
				vm.IsFirstNameInValid = true;
				vm.FirstNameErrorText = AppResources.SendMoneyMissingContactFirstNameText;
			}

			//Check Last Name
			if (string.IsNullOrEmpty(vm.LastNameText))
			{
				vm.IsLastNameInValid = true;
				vm.LastNameErrorText = AppResources.SendMoneyMissingContactLastNameText;
			}
		}

		void RadioButton_DeliveryMethod_StateChanged(object sender, StateChangedEventArgs e)
		{
			if (BindingContext is SendMoneyAddEditContactViewModel vm)
			{
				if (e.IsChecked == true)//If value is true means, radio button state change to true, So avoid unnecessary event trigger for state changed to false.
				{
					// The type is changed only when it differs from the current one, so
					// re-checking the already selected method does nothing.
					if (mobile.IsChecked == true &&
						vm.DeliveryMethodType != Models.SendMoneyDeliveryMethodType.MobilePhone)
					{
						// Subscribes before the type is set, so CheckDeliveryMethod runs for this
						// change; removing first keeps a single subscription.
						vm.DeliveryMethodTypeChangedEventTriggered -= DeliveryMethodTypeChanged;
						vm.DeliveryMethodTypeChangedEventTriggered += DeliveryMethodTypeChanged;
						vm.DeliveryMethodType = Models.SendMoneyDeliveryMethodType.MobilePhone;
					}
					else if (email.IsChecked == true &&
						vm.DeliveryMethodType != Models.SendMoneyDeliveryMethodType.EMail)
					{
						vm.DeliveryMethodTypeChangedEventTriggered -= DeliveryMethodTypeChanged;
						vm.DeliveryMethodTypeChangedEventTriggered += DeliveryMethodTypeChanged;
						vm.DeliveryMethodType = Models.SendMoneyDeliveryMethodType.EMail;
					}
				}
			}
		}

		void DeliveryMethodTypeChanged(object sender, DeliveryMethodTypeChangedEventArgs e)
		{
			// Reapplies visibility, check state and colours, and clears the phone and email error
			// flags.
			CheckDeliveryMethod();
		}
    }
}
