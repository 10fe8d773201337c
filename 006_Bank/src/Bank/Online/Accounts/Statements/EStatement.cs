/*
 * Identifies one electronic statement by an id and a statement date serialized in date format.
 * Neither value is publicly settable.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Bank.Online.Accounts.Statements
{
    [DataRoot("estatement")]
    [DataContract(Name = "EStatement", Namespace = "urn:bank:products:accounts:statements")]
    public class EStatement
    {
        [DataMember]
        [DataAttribute("id", DataSetType.Read)]
        public string Id { get; protected internal set; }

        [DataMember]
        [DataAttribute("date", DataSetType.Read, Format = "date")]
        public DateTime Date { get; protected internal set; }
    }
}
