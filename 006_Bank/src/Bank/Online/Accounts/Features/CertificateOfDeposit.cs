/*
 * The certificate-of-deposit account feature holds the rate, the interest earned this year and a
 * maturity date. Values are set only inside this assembly and are named for both the Enterprise
 * serializer and data contracts.
 */
using System;

using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Features
{
	[DataRoot("cd")]
	[DataContract(Name="CertificateOfDeposit", Namespace="urn:bank:online:acounts:features")]
    public class CertificateOfDeposit : IAccountFeature
    {
        [DataAttribute("interest_rate")]
        [DataMember]
        public decimal InterestRate { get; internal set; }

        [DataAttribute("interest_ytd")]
        [DataMember]
        public decimal InterestYtd { get; internal set; }

        /// <summary>
        /// The date is nullable, so a deposit with no maturity date has no value, and Format asks
        /// the serializer to write the value as a date.
        /// </summary>
        [DataAttribute("maturity_date", Format="date")]
        [DataMember]
        public DateTime? MaturityDate { get; internal set; }
    }
}
