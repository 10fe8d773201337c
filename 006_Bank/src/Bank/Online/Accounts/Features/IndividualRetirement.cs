/*
 * The IRA account feature exposes only its interest rate, which is written as interest_rate under
 * the ira root for the Enterprise serializer and data contracts.
 */
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Features
{
	[DataRoot("ira")]
	[DataContract(Name="IndividualRetirement", Namespace="urn:bank:online:acounts:features")]
    public class IndividualRetirement : IAccountFeature
    {
        [DataAttribute("interest_rate")]
        [DataMember]
        public decimal InterestRate { get; internal set; }
    }
}
