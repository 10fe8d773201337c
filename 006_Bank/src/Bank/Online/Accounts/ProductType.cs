/*
 * Identifies an account's product by resource, family and name.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise;
using Bank.Online.Security;

namespace Bank.Online.Accounts
{
    [DataRoot("product")]
    [DataContract(Name = "ProductType", Namespace = "urn:bank:online:acounts")]
    public class ProductType
    {
        [DataMember]
        [DataAttribute("resource", DataSetType.Read)]
        public string Resource { get; internal set; }

        /// <summary>
        /// Family is wrapped in Enum&lt;ProductFamily&gt; rather than the bare enum. Like Resource,
        /// it is settable only inside the assembly, while Name is public.
        /// </summary>
        [DataMember]
        [DataAttribute("family", DataSetType.Read)]
        public Enum<ProductFamily> Family { get; internal set; }

        [DataMember]
        [DataAttribute("name", DataSetType.Read)]
        public string Name { get; set; }
    }
}
