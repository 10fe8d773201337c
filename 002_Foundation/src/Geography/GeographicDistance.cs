/*
 * Holds a decimal distance with an optional unit, serialized as "distance". A bare decimal
 * converts implicitly into a distance that has no unit.
 */
using Foundation.Serialization;

namespace Foundation.Geography
{
    [DataObject("distance")]
    public class GeographicDistance
    {
        public GeographicDistance()
        {
        }

        public GeographicDistance(decimal distance, GeographicUnit unit)
        {
            Value = distance;
            Unit = unit;
        }

        [DataProperty("value")]
        public decimal Value { get; set; }

        [DataAttribute("unit")]
        public GeographicUnit? Unit { get; set; }

        public override string ToString()
        {
            // Prints two decimals, then the unit: 3.14159 with Miles gives "3.14 Miles". A null
            // unit leaves nothing after the space.
            return string.Format("{0:0.00} {1}", Value, Unit);
        }


        /// <summary>
        /// Leaves Unit null. GeographicViewPort.GetViewPort treats any unit other than Kilometers,
        /// null included, as miles.
        /// </summary>
        public static implicit operator GeographicDistance(decimal right)
        {
            return new GeographicDistance
            {
                Value = right,
            };
        }
    }
}
