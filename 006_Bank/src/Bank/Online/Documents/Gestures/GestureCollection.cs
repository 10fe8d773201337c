/*
 * Plain list of gestures with an appending + operator.
 */
using System.Collections.Generic;

namespace Bank.Online.Documents.Gestures
{
    public class GestureCollection : List<GestureBase>
    {
        public GestureCollection()
            : base()
        {
        }

        public GestureCollection(int capacity)
            : base(capacity)
        {
        }

        public GestureCollection(IEnumerable<GestureBase> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Returns left unchanged for a null gesture. It creates a list when left is null, then
        /// appends and returns the same instance, so g += tap mutates g.
        /// </summary>
        public static GestureCollection operator +(GestureCollection left, GestureBase right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new GestureCollection();
            }

            left.Add(right);
            return left;
        }
    }
}
