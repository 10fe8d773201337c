/*
 * Describes a partial change to the recipient named by Id. Every other field is an Optional, whose
 * struct default has HasValue false, so a property never assigned reads as undefined. A property
 * assigned null becomes a defined null through the implicit conversion.
 */
namespace Core.Consumer.P2P.Recipients
{
    using Bank.Online.Contacts;
    using Bank.Online.Geography;

    using Core.Consumer;
    using Core.Consumer.Contacts;

    using Enterprise;
    using Enterprise.Serialization;

    [DataRoot("request")]
    public class RecipientUpdate
    {
        #region Properties

        [DataProperty("id", DataSetType.Sync, DataSetType.None)]
        public string Id { get; set; }

        [DataProperty("given_name", DataSetType.Sync, DataSetType.None)]
        public Optional<string> GivenName { get; set; }

        [DataProperty("surname", DataSetType.Sync, DataSetType.None)]
        public Optional<string> Surname { get; set; }

        [DataProperty("nickname", DataSetType.Sync, DataSetType.None)]
        public Optional<string> Nickname { get; set; }

        [DataProperty("email_address", DataSetType.Sync, DataSetType.None)]
        public Optional<string> EmailAddress { get; set; }

        /// <summary>
        /// Optional&lt;bool?&gt; gives three readings: not defined, defined as null, or defined as
        /// true or false. For example, Optional&lt;bool?&gt;.Undefined == (bool?)null is false,
        /// because that == overload returns false whenever the left side has no value.
        /// </summary>
        [DataProperty("email_notifications", DataSetType.Sync, DataSetType.None)]
        public Optional<bool?> SendEmailNotifications { get; set; }

        [DataProperty("phone", DataSetType.Sync, DataSetType.None)]
        public Optional<PhoneNumberUpdate> Phone { get; set; }

        [DataProperty("sms_notifications", DataSetType.Sync, DataSetType.None)]
        public Optional<bool?> SendSmsNotifications { get; set; }

        [DataProperty("security_question", DataSetType.Sync, DataSetType.None)]
        public Optional<string> DefaultSecurityQuestion { get; set; }

        [DataProperty("security_answer", DataSetType.Sync, DataSetType.None)]
        public Optional<string> DefaultSecurityAnswer { get; set; }
        #endregion Properties
    }
}
