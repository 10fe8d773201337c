/*
 * Names the institution that holds an account, with its full name, short name and routing number.
 * All three fields are publicly settable and serialized as attributes.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;
using Bank.Online.Security;
using Enterprise;

namespace Bank.Online.Accounts
{
    [DataRoot("institution")]
    [DataContract(Name = "HostingInstitution", Namespace = "urn:bank:online:acounts")]
    public class HostingInstitution
    {
        /// <summary>
        /// Builds a fresh placeholder on each read, with RoutingNumber left null. Callers may edit
        /// the result without affecting other uses of Unknown.
        /// </summary>
        public static HostingInstitution Unknown
        {
            get
            {
                return new HostingInstitution { Name = "Unknown", ShortName = "UNK" };
            }
        }

        [DataMember]
        [DataAttribute("name", DataSetType.Read)]
        public string Name { get; set; }

        [DataMember]
        [DataAttribute("short_name", DataSetType.Read)]
        public string ShortName { get; set; }

        [DataMember]
        [DataAttribute("routing", DataSetType.Read)]
        public string RoutingNumber { get; set; }
    }
}
