/*
 * Event argument that carries a Receivers value in its settable ReceiversUpdated property.
 */
using System;

namespace RalreLia.WesternUnion.Views
{
    public class ReceiversUpdatedEventArg : EventArgs
    {
        public ReceiversUpdatedEventArg(Receivers receiver)
        {
            ReceiversUpdated = receiver;
        }

        public Receivers ReceiversUpdated { get; set; }
    }
}
