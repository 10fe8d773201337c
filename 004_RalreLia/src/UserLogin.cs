/*
 * Declares a class whose only member is an empty parameterless constructor, so its instances carry
 * no state or behaviour.
 */
using Xamarin.Forms;

using RalreLia.Helpers;
using RalreLia.CustomRenderers;
using RalreLia.Controls;
using RalreLia.DebitCards.Views;
using RalreLia.Statements.Views;
using RalreLia.Config;
using RalreLia.Loans.Views;
using RalreLia.BioMetrics;
using Bank.Online.Security;
using RalreLia.Services;

namespace RalreLia
{
    public class UserLogin
    {
        public UserLogin()
        {
        }
    }
}
