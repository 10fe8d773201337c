/*
 * Supplies shared building blocks. These are a surname list that joins its entries into one string
 * and can be created from a single string, fee and tax groups of nullable amounts that can be
 * reset, and an internal status descriptor.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot("surnames")]
    public class SurnameCollection : List<string>
    {
        public SurnameCollection() : base(2) { }
        public SurnameCollection(int capacity) : base(capacity) { }

        public override string ToString()
        {
            return ToString(" "); // intentionally not a "\r\n"
        }

        /// <summary>
        /// Returns null for an empty list. The first entry is taken as is, even when null or empty,
        /// and later null or empty entries are skipped. So {"A", "", "B"} joined with "-" gives
        /// "A-B", while {null, "B"} gives "-B" because concatenation treats null as empty.
        /// </summary>
        public string ToString(string delimiter)
        {
            if (this.Count == 0)
            {
                return null;
            }

            string result = this[0];
            for (int i = 1; i < this.Count; i++)
            {
                if (!String.IsNullOrEmpty(this[i]))
                {
                    result = result + delimiter + this[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Wraps one string as a one-entry list, so a plain surname can be assigned where a
        /// SurnameCollection is expected. A null string yields a list holding null, whose ToString
        /// returns null.
        /// </summary>
        public static implicit operator SurnameCollection(string right)
        {
            return new SurnameCollection(2) { right };
        }
    }

    [DataRoot("fees")]
    public class TransactionFees
    {
        [DataAttribute("base_charges")]
        public decimal? BaseCharges { get; set; }

        [DataAttribute("delivery_charges")]
        public decimal? DeliveryCharges { get; set; }

        [DataAttribute("other_charges")]
        public decimal? OtherCharges { get; set; }

        [DataAttribute("charges")]
        public decimal? Charges { get; set; }

        [DataAttribute("exchange_fee")]
        public decimal? ExchangeFee { get; set; }

        [DataAttribute("conversion_fee")]
        public decimal? ConversionFee { get; set; }

        [DataAttribute("second_exchange_fee")]
        public decimal? SecondExchangeFee { get; set; }

        /// <summary>
        /// Resets every fee to null, so a reused instance reports no fees instead of stale ones;
        /// being internal, it can be called only from this assembly.
        /// </summary>
        internal void Clear()
        {
            BaseCharges = null;
            DeliveryCharges = null;
            OtherCharges = null;
            Charges = null;
            ExchangeFee = null;
            ConversionFee = null;
            SecondExchangeFee = null;
        }
    }

    [DataRoot("taxes")]
    public class TransactionTaxes
    {
        [DataAttribute("amount")]
        public decimal? Amount { get; set; }

        [DataAttribute("rate")]
        public decimal? Rate { get; set; }

        [DataAttribute("municipal")] // aka: city
        public decimal? Municipal { get; set; }

        [DataAttribute("state")]
        public decimal? State { get; set; }

        [DataAttribute("county")]
        public decimal? County { get; set; }

        /// <summary>
        /// Same reset for the five tax values.
        /// </summary>
        internal void Clear()
        {
            Amount = null;
            Rate = null;
            Municipal = null;
            State = null;
            County = null;
        }
    }

    /// <summary>
    /// Unlike the other types here it is internal and has no serialization attributes.
    /// ConsumerVisibleStatus is nullable and may be left unset.
    /// </summary>
    internal class TransferStatusDetail
    {
        public MoneyTransferStatus Code { get; set; }
        public string Name { get; set; }
        public string Summary { get; set; }
        public bool AffectsUsage { get; set; }
        public bool IsPending { get; set; }
        public bool IsConsumerVisible { get; set; }
        public MoneyTransferStatus? ConsumerVisibleStatus { get; set; }
    }
}
