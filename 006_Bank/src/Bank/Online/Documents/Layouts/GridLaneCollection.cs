/*
 * List of grid lanes serialized under "grid_lanes", used for the rows and columns of GridLayout.
 */
using Enterprise.Serialization;
using System.Collections.Generic;

namespace Bank.Online.Documents.Layouts
{
    [DataRoot("grid_lanes")]
    public class GridLaneCollection : List<GridLane>
    {
        public GridLaneCollection()
            : base()
        {
        }

        public GridLaneCollection(int capacity)
            : base(capacity)
        {
        }

        public GridLaneCollection(IEnumerable<GridLane> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// A null lane returns left as is, and a null left is replaced by a new list. The lane is
        /// appended in place, so repeated += calls build one shared list.
        /// </summary>
        public static GridLaneCollection operator +(GridLaneCollection left, GridLane right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new GridLaneCollection();
            }

            left.Add(right);
            return left;
        }
    }
}
