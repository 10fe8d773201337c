using Syncfusion.Buttons.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using RalreLia.BarChart;
using Bank.Online.Accounts;
using Core.Xamarin.ApplicationEvents;
using static RalreLia.BarChart.AccountsBarChart;
using RalreLia.OnlineBanking.Views;
using RalreLia.ViewModels;
using ObservableCollection;
using RalreLia.Helpers;
using Enterprise.Client.Xamarin;
using Globalization = System.Globalization;

namespace RalreLia.Statements.Views
{
    /// <summary>
    /// Raised from the statements view when the user acts on a statement; the args carry the
    /// details.
    /// </summary>
    public delegate void ViewStatementsEventHandler(object sender, ViewStatementsEventArg e);
}
