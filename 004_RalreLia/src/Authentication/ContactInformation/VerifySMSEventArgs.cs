/*
 * Event data carrying one text message, supplied through the constructor.
 */
using System;

namespace RalreLia.Authentication.ContactInformation
{
    public class VerifySMSEventArgs : EventArgs
    {
        /// <summary>
        /// The public setter lets any handler replace the message.
        /// </summary>
        public string Message { get; set; }

        public VerifySMSEventArgs(string message)
        {
            Message = message;
        }
    }
}
