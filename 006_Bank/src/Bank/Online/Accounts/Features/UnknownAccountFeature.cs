/*
 * Keeps an account feature of a type not modelled elsewhere as a string-keyed dictionary of raw
 * values, with the type name held in Type.
 */
using System;
using System.Collections.Generic;

using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Features
{
	[DataRoot("unknown")]
	[CollectionDataContract(Name="UnknownAccountFeature", Namespace="urn:bank:online:acounts:features")]
    public class UnknownAccountFeature : Dictionary<String, Object>, IAccountFeature
    {
        [DataAttribute("$type")]
        [DataMember]
        public String Type { get; protected internal set; }
    }
}
