/*
 * Optional minimum and maximum transfer amounts; Apply merges another set into this one by keeping
 * the tighter bound on each side.
 */
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "constraints" )]
    public class MoneyTransferConstraints
    {
        [DataAttribute( "minimum_amount", DataSetType.Csv )]
        public decimal? MinimumAmount
        {
            get;
            set;
        }

        [DataAttribute( "maximum_amount", DataSetType.Csv )]
        public decimal? MaximumAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Null input is ignored, and an unset incoming bound leaves the current bound alone. With
        /// current 10..500 and incoming 25..1000 the result is 25..500, and an unset current bound
        /// simply takes the incoming value. GetValueOrDefault(0.0m) is only reached after HasValue
        /// has proved the current bound is set.
        /// </summary>
        public void Apply( MoneyTransferConstraints constraints )
        {
            if( constraints == null )
                return;

            if( constraints.MinimumAmount.HasValue )
            {
                if( !MinimumAmount.HasValue || constraints.MinimumAmount.Value > MinimumAmount.GetValueOrDefault( 0.0m ) )
                    MinimumAmount = constraints.MinimumAmount;
            }

            if( constraints.MaximumAmount.HasValue )
            {
                if( !MaximumAmount.HasValue || constraints.MaximumAmount.Value < MaximumAmount.GetValueOrDefault( 0.0m ) )
                    MaximumAmount = constraints.MaximumAmount;
            }
        }
    }
}
