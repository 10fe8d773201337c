/*
 * Carries the options for a contact-information update notice (whether to show a toast with its
 * title and text, refresh data or exit to the overview) plus an untyped payload, and wraps it in
 * EventArgs so it can be raised as an event.
 */
namespace RalreLia.Authentication.ContactInformation
{
    using System;

    public class ContactInfoUpdateMessage
    {
        public bool ShowToastMessage
        {
            get;
            set;
        }

        public bool RefreshData
        {
            get;
            set;
        }

        public bool ExitToOverview
        {
            get;
            set;
        }

        public string ToastTitle
        {
            get;
            set;
        }

        public string ToastMessage
        {
            get;
            set;
        }

        public object ObjectData
        {
            get;
            set;
        }

        /// <summary>
        /// Both the toast and the refresh are on by default, while ExitToOverview stays false.
        /// </summary>
        public ContactInfoUpdateMessage()
        {
            this.ShowToastMessage = true;
            this.RefreshData = true;
        }

        /// <summary>
        /// The single flag sets the toast and the refresh together.
        /// </summary>
        public ContactInfoUpdateMessage(bool bData)
        {
            this.ShowToastMessage = bData;
            this.RefreshData = bData;
        }
    }

    public class ContactInfoUpdatedEventArg : EventArgs
    {
        public ContactInfoUpdatedEventArg(ContactInfoUpdateMessage _ContactInfoUpdateMessage = null)
        {
            Message = _ContactInfoUpdateMessage;
        }

        public ContactInfoUpdateMessage Message { get; set; }
    }
}
