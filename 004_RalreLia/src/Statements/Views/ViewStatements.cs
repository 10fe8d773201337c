/*
 * Declares the void handler signature for statement view events, which carries a
 * ViewStatementsEventArg payload.
 */
using Syncfusion.Buttons.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Bank.Online.Accounts;
using RalreLia.Helpers;
using Globalization = System.Globalization;

namespace RalreLia.Statements.Views
{
    public delegate void ViewStatementsEventHandler(object sender, ViewStatementsEventArg e);
}
