/*
 * Describes a change to an existing phone number: the same string fields as PhoneNumberCreation
 * plus an Id, under the root name "request". It derives from ContactInformationCreate, not from
 * PhoneNumberCreation, so the shared fields are declared again here. An edit to one class does not
 * carry over to the other.
 */
using Enterprise.Serialization;

namespace Core.Contacts
{
    [DataRoot("request")]
    public class PhoneNumberUpdate : Bank.Online.Contacts.ContactInformationCreate
    {
        #region PhoneNumber Members

        /// <summary>
        /// Id is a DataAttribute, like Line_Type and Usage_Type, while the remaining fields are
        /// DataProperty entries.
        /// </summary>
        [DataAttribute("id", DataSetType.In)]
        public string Id
        {
            get;
            set;
        }

        [DataProperty("country_code", DataSetType.In, DataSetType.Explicit)]
        public string Country_Code
        {
            get;
            set;
        }

        [DataProperty("extension", DataSetType.In, DataSetType.Explicit)]
        public string Extension
        {
            get;
            set;
        }

        [DataAttribute("line_type", DataSetType.In)]
        public string Line_Type
        {
            get;
            set;
        }

        [DataProperty("number", DataSetType.In, DataSetType.Explicit)]
        public string Number
        {
            get;
            set;
        }

        [DataAttribute("usage_type", DataSetType.In)]
        public string Usage_Type
        {
            get;
            set;
        }
        #endregion
    }
}
