/*
 * Carries the fields for creating a recipient, matching Recipient but without its id or dates. The
 * notification switches are nullable, and the phone uses PhoneNumberUpdate rather than the
 * PhoneNumber type that Recipient holds.
 */
namespace Core.Consumer.P2P.Recipients
{
    using Bank.Online.Contacts;
    using Bank.Online.Geography;

    using Core.Consumer.Contacts;

    using Enterprise;
    using Enterprise.Serialization;

    [DataRoot("request")]
    public class RecipientCreation
    {
        #region Properties

        [DataProperty("given_name", DataSetType.Sync, DataSetType.None)]
        public string GivenName { get; set; }

        [DataProperty("surname", DataSetType.Sync, DataSetType.None)]
        public string Surname { get; set; }

        [DataProperty("nickname", DataSetType.Sync, DataSetType.None)]
        public string Nickname { get; set; }

        [DataProperty("email_address", DataSetType.Sync, DataSetType.None)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Typed bool?, so null, false and true are three distinct states. Recipient's matching
        /// field is a plain bool that cannot be null.
        /// </summary>
        [DataProperty("email_notifications", DataSetType.Sync, DataSetType.None)]
        public bool? SendEmailNotifications { get; set; }

        [DataProperty("phone", DataSetType.Sync, DataSetType.None)]
        public PhoneNumberUpdate Phone { get; set; }

        [DataProperty("sms_notifications", DataSetType.Sync, DataSetType.None)]
        public bool? SendSmsNotifications { get; set; }

        [DataProperty("security_question", DataSetType.Sync, DataSetType.None)]
        public string DefaultSecurityQuestion { get; set; }

        [DataProperty("security_answer", DataSetType.Sync, DataSetType.None)]
        public string DefaultSecurityAnswer { get; set; }
        #endregion Properties
    }
}
