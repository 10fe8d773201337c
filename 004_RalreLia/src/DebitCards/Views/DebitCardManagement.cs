using Bank.Online.ContextModels.DebitCards;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfNavigationDrawer.XForms;
using Core.Xamarin.ApplicationEvents;
using Newtonsoft.Json;
using RalreLia.AccountsGrid;
using Enterprise.Client.Xamarin.Services;
using Enterprise.Client.Xamarin;
using Rg.Plugins.Popup.Services;
using DataVaultClient.ExtensionMethods;
using RalreLia.Helpers;
using RalreLia.ViewModels;
using Core.Enterprise.Basic.CosmosServices.ExtensionMethods;
using RalreLia.Commons;
using RalreLia.OnlineBanking.Views;
using RalreLia.BarChart;
using RalreLia.Services.ApiServices;
using Enterprise.ServiceModel;
using Bank.Online.BankServices.ExtensionMethods;
using Bank.Online.ExtensionMethods;
using Bank.Online.BankServices;
using Bank.Online.Cards;

namespace RalreLia.DebitCards.Views
{
    /// <summary>
    /// Raised after card management settings change, so listeners can refresh what they show from
    /// the args.
    /// </summary>
    public delegate void DebitCardManagementUpdatedEventHandler(object sender, DebitCardManagementUpdatedArg e);
}
