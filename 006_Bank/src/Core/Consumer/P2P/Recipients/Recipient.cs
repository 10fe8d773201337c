/*
 * Holds a P2P recipient as plain settable data for the IRecipient interface: id and dates, names,
 * email and phone contact with a notification switch for each, and a default security question and
 * answer. RecipientAnomaly implements the same interface for the error case. RecipientCollection
 * groups recipients, and RecipientPage wraps such a collection.
 */
namespace Core.Consumer.P2P.Recipients
{
    using System;
    using System.Xml.Serialization;

    using Bank.Online.Contacts;

    using Enterprise;
    using Enterprise.Serialization;

    [DataRoot("recipient")]
    public class Recipient : IRecipient
    {
        #region Properties

        #region IRecipient Members

        [DataProperty("id", DataSetType.Sync, DataSetType.None)]
        public string Id { get; set; }


        /// <summary>
        /// From is a non-nullable DateTime, so an instance created without setting it holds
        /// DateTime.MinValue. Thru, Modified and LastUsed are nullable and stay null until set.
        /// </summary>
        [DataProperty("from", DataSetType.Sync, DataSetType.None)]
        public DateTime From { get; set; }


        [DataProperty("thru", DataSetType.Sync, DataSetType.None)]
        public DateTime? Thru { get; set; }


        [DataProperty("modified", DataSetType.Sync, DataSetType.None)]
        public DateTime? Modified { get; set; }


        [DataProperty("last_used", DataSetType.Sync, DataSetType.None)]
        public DateTime? LastUsed { get; set; }


        [DataProperty("display_as", DataSetType.Sync, DataSetType.None)]
        public string DisplayAs { get; set; }


        [DataProperty("given_name", DataSetType.Sync, DataSetType.None)]
        public string GivenName { get; set; }


        [DataProperty("surname", DataSetType.Sync, DataSetType.None)]
        public string Surname { get; set; }


        [DataProperty("nickname", DataSetType.Sync, DataSetType.None)]
        public string Nickname { get; set; }


        [DataProperty("email_address", DataSetType.Sync, DataSetType.None)]
        public string EmailAddress { get; set; }


        /// <summary>
        /// Each notification switch is a plain bool defaulting to false, unlike the nullable bool?
        /// used for the same fields in RecipientCreation.
        /// </summary>
        [DataProperty("email_notifications", DataSetType.Sync, DataSetType.None)]
        public bool SendEmailNotifications { get; set; }


        [DataProperty("phone", DataSetType.Sync, DataSetType.None)]
        public PhoneNumber Phone { get; set; }


        [DataProperty("sms_notifications", DataSetType.Sync, DataSetType.None)]
        public bool SendSmsNotifications { get; set; }


        [DataProperty("security_question", DataSetType.Sync, DataSetType.None)]
        public string DefaultSecurityQuestion { get; set; }


        [DataProperty("security_answer", DataSetType.Sync, DataSetType.None)]
        public string DefaultSecurityAnswer { get; set; }
        #endregion IRecipient Members


        #endregion Properties
    }
}
