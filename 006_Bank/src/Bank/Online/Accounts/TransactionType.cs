/*
 * Classifies a transaction by uri, OFX category and description. Transaction uses the category in
 * its status text and the description as fallback display text.
 */
using System;
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts
{
    [DataRoot("type")]
    [DataContract(Name = "TransactionType", Namespace = "urn:bank:online:acounts")]
    public class TransactionType
    {
        [DataMember]
        [DataAttribute("uri", DataSetType.Read)]
        public string Uri { get; set; }

        [DataMember]
        [DataAttribute("ofx", DataSetType.Read)]
        public string OfxCategory { get; set; }

        [DataMember]
        [DataAttribute("description", DataSetType.Read)]
        public string Description { get; set; }
    }
}
