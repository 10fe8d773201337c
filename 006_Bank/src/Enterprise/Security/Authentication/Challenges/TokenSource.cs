/*
 * One entry of TokenChallenge.Sources: a serial number, a vendor and whether it supports data
 * signatures. Its data contract name is SecureTokenSource, not the class name, and that is the
 * name DataContractSerializer uses.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Challenges
{
    [DataRoot("source")]
    [DataContract(Name = "SecureTokenSource", Namespace = "urn:enterprise:security:authentication:challenge")]
    public class TokenSource
    {
        [DataMember, DataAttribute("serial", DataSetType.In)]
        public string SerialNumber { get; set; }

        [DataMember, DataAttribute("vendor", DataSetType.In)]
        public string Vendor { get; set; }

        /// <summary>
        /// A plain bool, so it reads false unless set.
        /// </summary>
        [DataMember, DataAttribute("supports_data_signature", DataSetType.In)]
        public bool SupportsDataSignature { get; set; }
    }
}
