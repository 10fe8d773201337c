/*
 * Declares the void handler signatures that the money transfer views use to report user
 * selections, such as country, currency or account, and updates to the receiver list. Each
 * delegate is paired with its own event argument type, so a subscriber learns which field changed
 * from the delegate it attached to.
 */
using Bank.Online.Accounts;
using Bank.Online.WesternUnion;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.Licensing;
using FFImageLoading.Forms;

namespace RalreLia.WesternUnion.Views
{
    public delegate void ServiceTypeSelectedEventHandler(object sender, ServiceTypeSelectedEventArg e);
    public delegate void StateSelectedEventHandler(object sender, StateSelectedEventArg e);
    public delegate void CurrencySelectedEventHandler(object sender, CurrencySelectedEventArg e);
    public delegate void CountrySelectedEventHandler(object sender, CountrySelectedEventArg e);
    public delegate void PickupNotificationSelectedEventHandler(object sender, PickupNotificationSelectedEventArg e);
    public delegate void AddressSelectedEventHandler(object sender, AddressSelectedEventArg e);
    public delegate void CitySelectedEventHandler(object sender, CitySelectedEventArg e);
    public delegate void PhoneNumberSelectedEventHandler(object sender, PhoneNumberSelectedEventArg e);
    public delegate void ReceiverValidationSelectedEventHandler(object sender, ReceiverValidationSelectedEventArg e);
    public delegate void AccountSelectedEventHandler(object sender, AccountSelectedEventArg e);
    /// <summary>
    /// Selects the page variant; TransferDetails is the first member, so it is the default value.
    /// </summary>
    public enum DetailsPageType { TransferDetails, Confirmation };
    public delegate void ReceiversUpdatedEventHandler(object sender, ReceiversUpdatedEventArg e);
}
