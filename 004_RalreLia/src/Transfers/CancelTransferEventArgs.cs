/*
 * Event data that carries a message string for a cancelled-transfer notification.
 */
using System;
namespace RalreLia.Transfers
{
	public class CancelTransferEventArgs : EventArgs
    {
		public string Message { get; set; }

		public CancelTransferEventArgs(string message)
        {
			Message = message;
        }
    }
}
