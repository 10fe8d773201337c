/*
 * Models a single service offering with its exchange rate, amounts, fees, taxes and pickup timing,
 * plus a list of offerings that can be searched by code. Lookup maps a code string, like the one a
 * request carries in ServiceOffering, to the matching offering in the list.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot("offering")]
    public class ServiceOffering
    {
        [DataAttribute("reference")]
        public string Reference { get; set; }

        [DataAttribute("code")]
        public string Code { get; set; }

        [DataAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// ExchangeRate, PrincipalAmount and PayoutAmount are non-nullable, so an unassigned value
        /// reads as 0 and cannot be told apart from a real zero; the other amounts are nullable and
        /// can stay unset.
        /// </summary>
        [DataAttribute("exchange_rate")]
        public decimal ExchangeRate { get; set; }

        [DataAttribute("fixed_on_send")]
        public bool? IsFixedOnSend { get; set; }

        [DataAttribute("principal_amount")]
        public decimal PrincipalAmount { get; set; }

        [DataAttribute("promotion_discount")]
        public decimal? PromotionDiscount { get; set; }

        [DataAttribute("gross_amount")]
        public decimal? GrossAmount { get; set; }

        [DataAttribute("payout_amount")]
        public decimal PayoutAmount { get; set; }

        [DataAttribute("total_to_receiver")]
        public decimal? TotalToReceiver { get; set; }
  
        [DataAttribute("payout_method")]
        public string PayoutMethod { get; set; }

        [DataProperty("originator_fees")]
        public TransactionFees OriginatorFees { get; set; }

        [DataProperty("originator_taxes")]
        public TransactionTaxes OriginatorTaxes { get; set; }

        [DataProperty("destination_fees")]
        public TransactionFees DestinationFees { get; set; }

        [DataProperty("destination_taxes")]
        public TransactionTaxes DestinationTaxes { get; set; }

        [DataAttribute("available_for_pickup")]
        public DateTime? AvailableForPickup { get; set; }

        [DataAttribute("pickup_timezone")]
        public string PickupTimezone { get; set; }
    }

    /// <summary>
    /// Behaves as a plain List of offerings; the three constructors mirror List's empty, capacity
    /// and copy forms.
    /// </summary>
    [DataRoot("service_offerings")]
    public class ServiceOfferingCollection : List<ServiceOffering>
    {
        public ServiceOfferingCollection() { }
        public ServiceOfferingCollection(int capacity) : base(capacity) { }
        public ServiceOfferingCollection(IEnumerable<ServiceOffering> collection) : base(collection) { }

        /// <summary>
        /// Returns null for a null or empty code and when nothing matches. Matching is ordinal and
        /// ignores case, so "abc" finds an offering whose Code is "ABC". With duplicate codes the
        /// earliest entry wins, and an offering with a null Code never matches.
        /// </summary>
        public ServiceOffering Lookup(string code)
        {
            if (String.IsNullOrEmpty(code))
            {
                return null;
            }

            for (int i = 0; i < this.Count; i++)
            {
                if (String.Compare(this[i].Code, code, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return this[i];
                }
            }

            return null;
        }
    }
}
