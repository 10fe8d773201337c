/*
 * Bundles a StackLayout, an ExtendedEntry and an AppLabel into one object with settable
 * properties.
 */
using System.Collections.Generic;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.WesternUnion
{
    public class StackExtendEntryLayout
    {
        public StackLayout Stack { get; set; }
        public ExtendedEntry Entry { get; set; }
        public AppLabel Label { get; set; }
    }
}
