/*
 * Describes a new phone number in a request under the root name "request". It adds country code,
 * extension, number, line type and usage type to what ContactInformationCreate holds. Every field
 * is a plain string with no checks.
 */
using Enterprise.Serialization;

namespace Core.Contacts
{
    [DataRoot("request")]
    public class PhoneNumberCreation : Bank.Online.Contacts.ContactInformationCreate
    {
        #region PhoneNumber Members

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

        /// <summary>
        /// Line_Type and Usage_Type are tagged with DataAttribute rather than DataProperty, and
        /// lack the Explicit flag that the other fields carry.
        /// </summary>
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
