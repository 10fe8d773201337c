/*
 * The loan account feature holds the rate, the interest paid this year, a payment count, a
 * collateral description and the next payment, the last payment and late charges. Setters are
 * internal.
 */
using System;

using Enterprise.Serialization;
using Bank.Online.Scheduling;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Features
{
	[DataRoot("loan")]
	[DataContract(Name="LoanInformation", Namespace="urn:bank:online:acounts:features")]
    public class LoanInformation : IAccountFeature
    {
        /// <summary>
        /// Gets or sets the <see cref="T:decimal">per-annum</see> interest rate.
        /// </summary>
        [DataAttribute("interest_rate")]
        [DataMember]
        public decimal InterestRate { get; internal set; }

        [DataAttribute("interest_paid_ytd")]
        [DataMember]
        public decimal InterestPaidYtd { get; internal set; }

        /// <summary>
        /// PaymentsMade and TotalPayments are separate counts with nothing linking them here. For
        /// example, 12 made out of 60 leaves a reader to work out that 48 remain.
        /// </summary>
        [DataAttribute("payments_made")]
        [DataMember]
        public int PaymentsMade { get; internal set; }

        [DataAttribute("payments_total")]
        [DataMember]
        public int TotalPayments { get; internal set; }

        /// <summary>
        /// The collateral is free text and may be null. Unlike the other scalar members, it is
        /// marked DataProperty.
        /// </summary>
        [DataProperty("collateral")]
        [DataMember]
        public String CollateralDescription { get; internal set; }

        /// <summary>
        /// GetLoanFeatures fills only this occurrence, with 90 dated now, so LastPayment and
        /// LateCharges stay null there.
        /// </summary>
        [DataProperty("next_payment")]
        [DataMember]
        public PaymentOccurrence NextPayment { get; internal set; }

        [DataProperty("last_payment")]
        [DataMember]
        public PaymentOccurrence LastPayment { get; internal set; }

        [DataProperty("late_charges")]
        [DataMember]
        public PaymentOccurrence LateCharges { get; internal set; }
    }
}
