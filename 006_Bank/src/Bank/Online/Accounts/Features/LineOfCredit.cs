/*
 * The line-of-credit account feature holds the rate, the limit, accrued interest and several
 * payment occurrences: the next payment, the last payment, late charges, the past-due amount and
 * the payoff amount. Setters are internal, so only this assembly fills them.
 */
using Enterprise.Serialization;
using Bank.Online.Scheduling;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Features
{
    [DataRoot("line_of_credit")]
    [DataContract(Name = "LineOfCredit", Namespace = "urn:bank:online:acounts:features")]
    public class LineOfCredit : IAccountFeature
    {
        /// <summary>
        /// The rate is nullable, so a line with no rate can be told apart from a rate of zero,
        /// which CreditLimit cannot do.
        /// </summary>
        [DataAttribute("rate")]
        [DataMember]
        public decimal? Rate { get; internal set; }

        [DataAttribute("limit")]
        [DataMember]
        public decimal CreditLimit { get; internal set; }

        /// <summary>
        /// Each payment occurrence may be null. FeatureHelper fills only NextPayment and leaves the
        /// other four null.
        /// </summary>
        [DataProperty("next_payment")]
        [DataMember]
        public PaymentOccurrence NextPayment { get; internal set; }

        [DataProperty("late_charges")]
        [DataMember]
        public PaymentOccurrence LateCharges { get; internal set; }

        [DataProperty("past_due")]
        [DataMember]
        public PaymentOccurrence PastDue { get; internal set; }

        [DataProperty("last_payment")]
        [DataMember]
        public PaymentOccurrence LastPayment { get; internal set; }

        [DataProperty("pay_off")]
        [DataMember]
        public PaymentOccurrence PayOff { get; internal set; }

        /// <summary>
        /// When this is null, no accrued interest is recorded. This is different from an explicit
        /// zero.
        /// </summary>
        [DataAttribute("interest_accrued_ytd")]
        [DataMember]
        public decimal? InterestAccruedThisYear { get; internal set; }

        
    }
}
