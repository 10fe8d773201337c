/*
 * Event data that carries a single Filter string to handlers.
 */
using System;

namespace RalreLia.Helpers
{
    public class FilterEventArgs : EventArgs
    {
        public string Filter { get; set; }
    }
}
