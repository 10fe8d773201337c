/*
 * Describes a transaction query: an optional maximum count, a date window, before and after
 * transaction anchors, pending and posted filters, free-text query, sort field and direction.
 * Every filter is nullable or a reference, so each has an unset state. Only Direction receives a
 * default.
 */
using System;
using Enterprise;
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts
{
    [DataRoot("criteria")]
    [DataContract(Name = "TransactionSearchCriteria", Namespace = "urn:bank:online:acounts")]
    public class TransactionSearchCriteria
    {
        /// <summary>
        /// Direction defaults to Descending, so criteria built without setting it still carry an
        /// explicit direction.
        /// </summary>
        public TransactionSearchCriteria()
        {
            Direction = SortDirection.Descending;
        }

        [DataMember]
        [DataAttribute("max", DataSetType.Read)]
        public int? Max { get; set; }

        [DataMember]
        [DataAttribute("from", DataSetType.Read, Format = "date")]
        public DateTime? From { get; set; }

        [DataMember]
        [DataAttribute("thru", DataSetType.Read, Format = "date")]
        public DateTime? Thru { get; set; }

        /// <summary>
        /// The anchors are strings, matching the string type of Transaction.Id.
        /// </summary>
        [DataMember]
        [DataAttribute("after", DataSetType.Read)]
        public string AfterTransaction { get; set; }

        [DataMember]
        [DataAttribute("before", DataSetType.Read)]
        public string BeforeTransaction { get; set; }

        /// <summary>
        /// These flags are nullable, so "not specified" stays distinct from false.
        /// </summary>
        [DataMember]
        [DataAttribute("pending", DataSetType.Read)]
        public bool? IncludePending { get; set; }

        [DataMember]
        [DataAttribute("posted", DataSetType.Read)]
        public bool? IncludePosted { get; set; }

        [DataMember]
        [DataAttribute("query", DataSetType.Read)]
        public string Query { get; set; }

        [DataMember]
        [DataAttribute("sort", DataSetType.Read)]
        public string Sort { get; set; }

        [DataMember]
        [DataAttribute("direction", DataSetType.Read)]
        public Enum<SortDirection> Direction { get; set; }
    }
}
