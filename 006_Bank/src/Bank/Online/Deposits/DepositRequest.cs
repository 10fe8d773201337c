/*
 * Input for a deposit: nonce, account, amount and memo as attributes, with the front and back
 * images as nested DepositImage elements. Account and Amount are nullable, so "not given" differs
 * from zero.
 */
using Enterprise.Serialization;
using System;

namespace Bank.Online.Deposits
{
    [DataRoot("request")]
    public class DepositRequest
    {
        [DataAttribute("nonce", DataSetType.Key)]
        public String Nonce { get; set; }

        [DataAttribute("account", DataSetType.Key)]
        public Int32? Account { get; set; }

        [DataAttribute("amount", DataSetType.Key)]
        public Decimal? Amount { get; set; }

        [DataAttribute("memo", DataSetType.Key)]
        public String Memo { get; set; }

        [DataProperty("front_image", DataSetType.Key)]
        public DepositImage FrontImage { get; set; }

        [DataProperty("back_image", DataSetType.Key)]
        public DepositImage BackImage { get; set; }
    }
}
