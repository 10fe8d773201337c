/*
 * Describes a change to one phone number. RecipientCreation and RecipientUpdate both carry it as
 * their phone field. The number, extension, country code, line type and usage type are typed
 * Optional<string>, a wrapper type, rather than bare strings.
 */
namespace Core.Consumer.Contacts
{
    using Bank.Online.Contacts;
    using Bank.Online.Geography;

    using Enterprise.Serialization;

    public class PhoneNumberUpdate
    {
        #region Properties
        /// <summary>
        /// Id is the only field kept as a plain string rather than an Optional wrapper.
        /// </summary>
        [DataProperty("id", DataSetType.Sync, DataSetType.None)]
        public string Id { get; set; }


        [DataProperty("number", DataSetType.Sync, DataSetType.None)]
        public Optional<string> Number { get; set; }


        [DataProperty("extension", DataSetType.Sync, DataSetType.None)]
        public Optional<string> Extension { get; set; }


        [DataProperty("country_code", DataSetType.Sync, DataSetType.None)]
        public Optional<string> CountryCode { get; set; }


        [DataProperty("line_type", DataSetType.Sync, DataSetType.None)]
        public Optional<string> LineType { get; set; }


        [DataProperty("usage_type", DataSetType.Sync, DataSetType.None)]
        public Optional<string> UsageType { get; set; }
        #endregion
    }
}
