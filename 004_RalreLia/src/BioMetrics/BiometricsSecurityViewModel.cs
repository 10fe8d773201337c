/*
 * Backs the biometric-security screen. It builds a list with this device's biometric entry first
 * and other devices' entries after it, taken from a credential search response, and closes the
 * page on Done. DoneCommand uses the navigation passed to SetNavigation, so SetNavigation has to
 * be called before the command runs. Items raises PropertyChanged when it is replaced so that
 * bindings refresh.
 */
using Enterprise.Security.Authentication.Credentials;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using RalreLia.Helpers;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace RalreLia.BioMetrics
{
    /// <summary>
    /// One row in the list. A row shows either the enable button or the disable button, never both.
    /// </summary>
    public class BiometricItem
    {
        public string BiometricId { get; set; }
        public bool IsDisableButtonVisible { get; set; }
        public bool IsEnableButtonVisible { get; set; }
        public FormattedString DeviceName { get; set; }
        public string EnabledDate { get; set; }
        public bool ThisDevice { get; set; }
    }

    public class BiometricSecurityViewModel : INotifyPropertyChanged
    {
        INavigation _nav;
        ObservableCollection<BiometricItem> _items;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Bound list; _items is only a buffer filled during loading and then copied into this
        /// collection.
        /// </summary>
        ObservableCollection<BiometricItem> items;
        public ObservableCollection<BiometricItem> Items
        {
            get { return items; }
            set 
            {
                // ObservableCollection compares by reference here, so assigning the same instance
                // raises no change.
                if (object.Equals(Items, value))
                    return;

                this.items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        ICommand doneCommand;
        public ICommand DoneCommand
        {
            get { return doneCommand; }
            set 
            {
                if (object.Equals(this.doneCommand, value))
                    return;

                this.doneCommand = value;
                OnPropertyChanged(nameof(DoneCommand));
            }
        }

        public BiometricSecurityViewModel()
        {
            DoneCommand = new Command(DoneCommandExecuted);
        }

        public void SetNavigation(INavigation nav)
        {
            this._nav = nav;
        }

        void DoneCommandExecuted(object obj)
        {
            _nav.PopAsync(false);
        }

        /// <summary>
        /// Example: credentials A, tagged with this device's id, and B, tagged with another, while
        /// the last login user is Registered, give a this-device row for A with a disable button,
        /// then a row for B. If that user is not Registered, the first row is an enable
        /// placeholder, and A is dropped because the second loop skips this device's tag. A null
        /// Credentials still replaces Items, with an empty list.
        /// </summary>
        public async Task LoadBiometricEntriesAsync(UserCredentialSearchResponse response)
        {
            this._items = new ObservableCollection<BiometricItem>();
            bool _IsBiometricsRegistered = false;
            string _did = Settings.SytadorUniqueID;

            if (response.Credentials != null)
            {
                var helper = new BiometricsHelper();
                // Availability is checked once for the last login username, not for each
                // credential.
                var prevalue = await helper.IsAvailable(App.LastLoginUsername);

                foreach (var biometric in response.Credentials)
                {
                    //check for this device
                    if (biometric.Tag.Equals(_did) && prevalue == BiometricsAvailability.Registered)
                    {
                        _IsBiometricsRegistered = true;
                        DateTime? estDate = biometric.Established;
                        // A missing Established date is shown as the current time.
                        var val = estDate.GetValueOrDefault(DateTime.UtcNow);

                        BiometricItem item = new BiometricItem { IsEnableButtonVisible = false, IsDisableButtonVisible = true, DeviceName = null, EnabledDate = null, ThisDevice = true, BiometricId = biometric.Id };
                        string startOfString = App.BiometricsType;

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // Only iOS gets the registered trademark sign after the biometric type
                            // name.
                            startOfString += "®";  //add Registered trademark symbol
                        }

                        startOfString += " ";
                        item.DeviceName = CreateDateText(startOfString, BiometricsResources.ThisDeviceText);

                        item.EnabledDate = string.Format("{0} {1}", BiometricsResources.EnabledOnText, val.ToLocalTime().ToString());
                        _items.Add(item);                        
                        // Only the first credential matching this device is shown.
                        break;
                    }                       
                }

                // A placeholder row with no BiometricId and the enable button, shown when this
                // device has no registered entry.
                if (!_IsBiometricsRegistered)
                {
                    string startOfString = App.BiometricsType;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        startOfString += "®";  //add Registered trademark symbol
                    }
                    startOfString += " ";
                    var item = new BiometricItem { DeviceName = CreateDateText(startOfString, BiometricsResources.ThisDeviceText), IsEnableButtonVisible = true, IsDisableButtonVisible = false, EnabledDate = string.Empty };
                    _items.Add(item);
                }

                foreach (var biometric in response.Credentials)
                {
                    if(!biometric.Tag.Equals(_did))
                    {
                        // Other devices show their Subject as the bold name with empty regular
                        // text.
                        var item = new BiometricItem { IsEnableButtonVisible = false, IsDisableButtonVisible = true, BiometricId = biometric.Id, DeviceName = CreateDateText(biometric.Subject, string.Empty), EnabledDate = string.Format("{0} {1}", BiometricsResources.EnabledOnText, biometric.Established.GetValueOrDefault(DateTime.UtcNow).ToLocalTime().ToString()) };
                        _items.Add(item);
                    }
                 
                }
            }

            // A new collection is assigned, so the Items setter sees a different reference and
            // raises PropertyChanged.
            this.Items = new ObservableCollection<BiometricItem>(_items);
        }

        /// <summary>
        /// Joins a bold lead text and a regular trailing text into one label.
        /// </summary>
        FormattedString CreateDateText(string startText, string fillText)
        {
            return new FormattedString
            {
                Spans =        // Spans are the things you string together
                {
                    new Xamarin.Forms.Span {Text = startText, FontFamily = AppFont.Bold},
                    new Xamarin.Forms.Span {Text = fillText, FontFamily = AppFont.Regular},
                }
            };
        }
    }
}
