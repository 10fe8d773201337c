/*
 * A list of GeographicPoint values serialized under the name "bounds". Copy builds a new list and
 * fills it through CopyTo, so the result holds cloned points instead of the same references.
 */
using Foundation.Serialization;
using System.Collections.Generic;

namespace Foundation.Geography
{
    [DataObject("bounds")]
    public class GeographicBoundsCollection : List<GeographicPoint>
    {
        public GeographicBoundsCollection()
        {
        }

        public GeographicBoundsCollection(int capacity)
            : base(capacity)
        {
        }

        public GeographicBoundsCollection(IEnumerable<GeographicPoint> collection)
            : base(collection)
        {
        }

        public virtual GeographicBoundsCollection Copy()
        {
            GeographicBoundsCollection destination = new GeographicBoundsCollection();
            CopyTo(destination);

            return destination;
        }

        /// <summary>
        /// Appends clones to destination without clearing it first, so items already there are
        /// kept. A null element throws here because Copy is called on it.
        /// </summary>
        public virtual void CopyTo(GeographicBoundsCollection destination)
        {
            for (int i = 0; i < Count; i++)
            {
                destination.Add(this[i].Copy());
            }
        }
    }
}
