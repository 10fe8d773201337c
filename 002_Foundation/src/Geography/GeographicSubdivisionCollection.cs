/*
 * A list of GeographicSubdivision entries serialized as "subdivisions". Copy creates an empty list
 * and fills it through CopyTo, so the result holds fresh subdivision objects rather than the same
 * references.
 */
using Foundation.Serialization;
using System.Collections.Generic;

namespace Foundation.Geography
{
    [DataObject("subdivisions")]
    public class GeographicSubdivisionCollection : List<GeographicSubdivision>
    {
        public GeographicSubdivisionCollection()
        {
        }

        public GeographicSubdivisionCollection(int capacity)
            : base(capacity)
        {
        }

        public GeographicSubdivisionCollection(IEnumerable<GeographicSubdivision> collection)
            : base(collection)
        {
        }

        public virtual GeographicSubdivisionCollection Copy()
        {
            GeographicSubdivisionCollection destination = new GeographicSubdivisionCollection();
            CopyTo(destination);

            return destination;
        }

        /// <summary>
        /// Adds to whatever destination already holds and does not clear it. A null entry throws
        /// when Copy is called on it.
        /// </summary>
        public virtual void CopyTo(GeographicSubdivisionCollection destination)
        {
            for (int i = 0; i < Count; i++)
            {
                destination.Add(this[i].Copy());
            }
        }
    }
}
