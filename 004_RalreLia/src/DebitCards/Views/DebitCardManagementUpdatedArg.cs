/*
 * Event arguments that carry one status message string, set through the constructor.
 */
using System;

namespace RalreLia.DebitCards.Views
{
    public class DebitCardManagementUpdatedArg : EventArgs
    {
        public string StatusMessage { get; set; }

        public DebitCardManagementUpdatedArg(string _StatusMessage) : base()
        {
            StatusMessage = _StatusMessage;
        }
    }
}
