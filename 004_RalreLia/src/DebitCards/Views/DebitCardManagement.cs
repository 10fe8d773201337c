/*
 * Declares a void handler signature for debit card management update events, taking a sender and a
 * DebitCardManagementUpdatedArg.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfNavigationDrawer.XForms;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using RalreLia.Helpers;
using Enterprise.ServiceModel;

namespace RalreLia.DebitCards.Views
{
    public delegate void DebitCardManagementUpdatedEventHandler(object sender, DebitCardManagementUpdatedArg e);
}
