/*
 * Carries the pickup notification the user chose as event data; the constructor stores it and
 * handlers read it from the settable property.
 */
using System;
using Xamarin.Forms;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.CustomRenderers;

namespace RalreLia.WesternUnion.Views
{
    public class PickupNotificationSelectedEventArg : System.EventArgs
    {
        public PickupNotificationSelectedEventArg(PickupNotifications selectedPickupNotifications)
        {
            SelectedPickupNotification = selectedPickupNotifications;
        }

        public PickupNotifications SelectedPickupNotification { get; set; }
    }
}
