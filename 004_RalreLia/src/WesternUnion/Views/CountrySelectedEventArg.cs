/*
 * Carries the Country picked on a selection screen to subscribers of an EventArgs-based event; the
 * constructor stores it in the settable CountrySelected property.
 */
using System;
using Bank.Online.WesternUnion;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    public class CountrySelectedEventArg : EventArgs
    {
        public CountrySelectedEventArg(Country country)
        {
            CountrySelected = country;
        }

        public Country CountrySelected { get; set; }
    }

}
