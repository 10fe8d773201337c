/*
 * Optional paging window with a start offset and a maximum count, both nullable so either may be
 * omitted.
 */
using Enterprise.Serialization;
using System;

namespace Bank.Online.Deposits
{
    [DataRoot("paging")]
    public class DepositPaging
    {
        [DataProperty("offset")]
        public Int32? Offset { get; set; }

        [DataProperty("max")]
        public Int32? Max { get; set; }
    }
}
