/*
 * The interest-bearing deposit feature holds the rate and the interest earned this year and last
 * year. Values are set only inside this assembly.
 */
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Features
{
	[DataRoot("deposit_interest")]
	[DataContract(Name="InterestBearingDeposits", Namespace="urn:bank:online:acounts:features")]
    public class InterestBearingDeposits : IAccountFeature
    {
        [DataAttribute("rate")]
        [DataMember]
        public decimal Rate { get; internal set; }

        /// <summary>
        /// The wire names here are in camel case while the root name uses underscores, so any
        /// rename changes the format that readers expect.
        /// </summary>
        [DataAttribute("earnedYtd")]
        [DataMember]
        public decimal EarnedYearToDate { get; internal set; }

        [DataAttribute("earnedPriorYear")]
        [DataMember]
        public decimal EarnedPriorYear { get; internal set; }
    }
}
