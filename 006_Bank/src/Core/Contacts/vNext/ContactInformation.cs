/*
 * Abstract base holding the fields common to every kind of contact information: id, tag, ordinal,
 * enabled and primary flags, solicitation and challenge permissions, a from/thru pair and a
 * verification time. Every value-type field is nullable, so an unset field stays null and can be
 * told apart from false or zero. It implements IContactInformation, the same interface
 * ContactInformationAnomaly implements.
 */
using System;
using Enterprise.Serialization;

namespace Core.Contacts.vNext
{
    [DataRoot]
    public abstract class ContactInformation : IContactInformation
    {
        [DataProperty("id", DataSetType.In, DataSetType.Explicit)]
        public string Id
        {
            get;
            set;
        }

        [DataProperty("tag", DataSetType.In, DataSetType.Explicit)]
        public string Tag
        {
            get;
            set;
        }

        /// <summary>
        /// As a short?, the ordinal is limited to -32768..32767 and is null when not given.
        /// </summary>
        [DataProperty("ordinal", DataSetType.In, DataSetType.Explicit)]
        public short? Ordinal
        {
            get;
            set;
        }

        [DataProperty("enabled", DataSetType.In, DataSetType.Explicit)]
        public bool? IsEnabled
        {
            get;
            set;
        }

        [DataProperty("primary", DataSetType.In, DataSetType.Explicit)]
        public bool? IsPrimary
        {
            get;
            set;
        }

        [DataProperty("solicitation", DataSetType.In, DataSetType.Explicit)]
        public bool? AllowSolicitation
        {
            get;
            set;
        }

        [DataProperty("challenges", DataSetType.In, DataSetType.Explicit)]
        public bool? AllowChallenges
        {
            get;
            set;
        }

        /// <summary>
        /// From and Thru are independent nullable times; nothing in this class checks that From is
        /// earlier than Thru, and either may be null.
        /// </summary>
        [DataProperty("from", DataSetType.In, DataSetType.Explicit)]
        public DateTime? From 
        { 
            get;
            set;
        }

        [DataProperty("thru", DataSetType.In, DataSetType.Explicit)]
        public DateTime? Thru
        {
            get;
            set;
        }

        /// <summary>
        /// Tagged "verified"; null means no verification time was supplied.
        /// </summary>
        [DataProperty("verified", DataSetType.In, DataSetType.Explicit)]
        public DateTime? VerifiedOn
        {
            get;
            set;
        }
    }
}
