/*
 * Defines the handler signature for debit card international unblock events: it returns nothing
 * and receives the raising object plus a DebitCardInternationalUnBlockEventArgs payload.
 */
using Bank.Online.Accounts;
using Enterprise.ServiceModel;
using Markdig.Syntax;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using RalreLia.Services;

namespace RalreLia.DebitCards.Views
{
    public delegate void DebitCardInternationalUnBlockDelegate(object o, DebitCardInternationalUnBlockEventArgs e);
}
