/*
 * Carries the chosen States value to whoever handles a state selection, and the property can still
 * be reassigned after construction.
 */
using System;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    public class StateSelectedEventArg : System.EventArgs
    {
        public StateSelectedEventArg(States selectedState)
        {
            StateSelected = selectedState;
        }

        public States StateSelected { get; set; }
    }
}
