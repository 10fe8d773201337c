using Bank.Online.Accounts;
using Bank.Online.Cards;
using Bank.Online.ContextModels.DebitCards;
using Core.Xamarin.ApplicationEvents;
using Enterprise.Client.Xamarin.Services;
using Enterprise.ServiceModel;
using Markdig.Syntax;
using Newtonsoft.Json;
using DataVaultClient.ExtensionMethods;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.AccountsGrid;
using RalreLia.Helpers;
using RalreLia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Xamarin.Calendar;
using Core.Xamarin.Calendar.RecursiveRule;
using Syncfusion.SfChart.XForms;
using DataVaultClient;
using RalreLia.Services;
using Bank.Online.BankServices;
using RalreLia.BarChart;
using Enterprise.Client.Xamarin;

namespace RalreLia.DebitCards.Views
{
    /// <summary>
    /// Signature for handlers notified when a card's international use is unblocked or travel
    /// notices change.
    /// </summary>
    public delegate void DebitCardInternationalUnBlockDelegate(object o, DebitCardInternationalUnBlockEventArgs e);
}
