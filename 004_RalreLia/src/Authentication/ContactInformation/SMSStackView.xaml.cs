/*
 * Displays an SMS contact entry, with a phone number, the date it was enabled and enable and
 * disable buttons, whose values arrive through bindable properties. Each property's wrapper stores
 * its value in the bindable store, and the overridden OnPropertyChanged copies the changed value
 * onto the matching named control from the XAML. The constructor applies the current values once
 * after the controls exist, so the view shows the defaults before any binding fires.
 */
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    public partial class SMSStackView : ContentView
    {
        /// <summary>
        /// Defaults to true, so a newly built view shows the disable button and hides the enable
        /// button until a binding supplies false.
        /// </summary>
        public static readonly BindableProperty IsVerifiedProperty = BindableProperty.Create(nameof(IsVerified), typeof(bool), typeof(SMSStackView), true);
        public static readonly BindableProperty PhoneNumberProperty = BindableProperty.Create(nameof(PhoneNumber), typeof(string), typeof(SMSStackView), 
            null, BindingMode.OneWay);
        public static readonly BindableProperty EnabledOnDateProperty = BindableProperty.Create(nameof(EnabledOnDate), typeof(string), typeof(SMSStackView), 
            null, BindingMode.OneWay);
        public static readonly BindableProperty EditCommandProperty = BindableProperty.Create(nameof(EditCommand), typeof(ICommand), typeof(SMSStackView), 
            null, BindingMode.OneWay);
        public static readonly BindableProperty EnableCommandProperty = BindableProperty.Create(nameof(EnableCommand), typeof(ICommand), typeof(SMSStackView),
            null, BindingMode.OneWay);
        public static readonly BindableProperty DisableCommandProperty = BindableProperty.Create(nameof(DisableCommand), typeof(ICommand), typeof(SMSStackView), 
            null, BindingMode.OneWay);
        /// <summary>
        /// The setter returns early on an unchanged value; otherwise it stores it and raises the
        /// change by name, which reaches the override below. Bindings call SetValue directly and
        /// skip this wrapper, but they still reach the override through the bindable store's own
        /// change notification.
        /// </summary>
        public bool IsVerified
        {
            get => (bool)GetValue(IsVerifiedProperty);

            set
            {
                if (Equals(IsVerified, value))
                    return;

                SetValue(IsVerifiedProperty, value);
                OnPropertyChanged(nameof(IsVerified));
            }
        }
        public string PhoneNumber
        {
            get => (string)GetValue(PhoneNumberProperty);

            set
            {
                if (Equals(PhoneNumber, value))
                    return;

                SetValue(PhoneNumberProperty, value);
                OnPropertyChanged(nameof(PhoneNumber));
            }
        }
        public string EnabledOnDate
        {
            get => (string)GetValue(EnabledOnDateProperty);

            set
            {
                if (Equals(EnabledOnDate, value))
                    return;

                SetValue(EnabledOnDateProperty, value);
                OnPropertyChanged(nameof(EnabledOnDate));
            }
        }
        /// <summary>
        /// The backing property is declared as ICommand but read back as AsyncCommand, so any value
        /// stored there must be an AsyncCommand or null for the getter's cast to succeed.
        /// </summary>
        public AsyncCommand EditCommand
        {
            get => (AsyncCommand)GetValue(EditCommandProperty);

            set
            {
                if (Equals(EditCommand, value))
                    return;

                SetValue(EditCommandProperty, value);
                OnPropertyChanged(nameof(EditCommand));
            }
        }
        public AsyncCommand EnableCommand
        {
            get => (AsyncCommand)GetValue(EnableCommandProperty);

            set
            {
                if (Equals(EnableCommand, value))
                    return;

                SetValue(EnableCommandProperty, value);
                OnPropertyChanged(nameof(EnableCommand));
            }
        }
        public AsyncCommand DisableCommand
        {
            get => (AsyncCommand)GetValue(DisableCommandProperty);

            set
            {
                if (Equals(DisableCommand, value))
                    return;

                SetValue(DisableCommandProperty, value);
                OnPropertyChanged(nameof(DisableCommand));
            }
        }

        public SMSStackView()
        {
            // Must run first, because it creates disableButton, enableButton, smsPhoneNumber and
            // smsEnabledDate, which the following lines use.
            InitializeComponent();
            disableButton.IsVisible = IsVerified;
            enableButton.IsVisible = !IsVerified;
            smsPhoneNumber.Text = PhoneNumber;
            smsEnabledDate.Text = EnabledOnDate;
            smsEnabledDate.IsVisible = IsVerified;
            disableButton.Command = DisableCommand;
            enableButton.Command = EnableCommand;
        }

        /// <summary>
        /// Updates only the controls tied to the named property; any other name gets just the base
        /// handling.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // Calling the base first raises the standard PropertyChanged event before the view
            // adjusts its controls.
            base.OnPropertyChanged(propertyName);

            if (propertyName ==IsVerifiedProperty.PropertyName)
            {
                disableButton.IsVisible = IsVerified;
                enableButton.IsVisible = !IsVerified;
            }
            else if (propertyName ==PhoneNumberProperty.PropertyName)
            {
                smsPhoneNumber.Text = PhoneNumber;
            }
            else if(propertyName == EnabledOnDateProperty.PropertyName)
            {
                smsEnabledDate.Text = EnabledOnDate;
                // Visibility is read from IsVerified when the date changes. For example, setting
                // EnabledOnDate while IsVerified is false leaves the date hidden.
                smsEnabledDate.IsVisible = IsVerified;
            }
            else if (propertyName == DisableCommandProperty.PropertyName)
            {
                disableButton.Command = DisableCommand;
            }
            else if (propertyName == EnableCommandProperty.PropertyName)
            {
                enableButton.Command = EnableCommand;
            }
        }
    }
}
