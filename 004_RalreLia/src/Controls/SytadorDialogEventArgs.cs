/*
 * Event arguments carrying one message string, set in the constructor and still writable
 * afterwards.
 */
using System;

namespace RalreLia.Controls
{
    public class SytadorDialogEventArgs : EventArgs
    {
        public string Message { get; set; }

        public SytadorDialogEventArgs(string message)
        {
            Message = message; 
        }
    }
}
