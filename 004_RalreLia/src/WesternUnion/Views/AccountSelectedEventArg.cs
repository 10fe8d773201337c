/*
 * Event arguments that carry one Accounts value; the constructor stores it and the property stays
 * publicly settable, so handlers can read or replace it.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;


namespace RalreLia.WesternUnion.Views
{
    public class AccountSelectedEventArg : EventArgs
    {
        public AccountSelectedEventArg(Accounts selectedAccount)
        {
            SelectedAccount = selectedAccount;
        }

        public Accounts SelectedAccount { get; set; }
    }
}
