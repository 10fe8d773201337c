/*
 * A list of Advertisement that serializes under the root "advertisements" and offers a priority
 * comparison for sorting.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.ContentManagement;
using Enterprise.Serialization;

namespace Bank.Online.Marketing
{
    [CollectionDataContract(Namespace = "http://schemas.sytador.com/bank/online/marketing", Name = "AdvertisementCollection"), DataRoot("advertisements")]
    public class AdvertisementCollection : List<Advertisement>
    {
        public AdvertisementCollection() { }
        public AdvertisementCollection(int capacity) : base(capacity) { }
        public AdvertisementCollection(System.Collections.Generic.IEnumerable<Advertisement> collection) : base(collection) { }

        /// <summary>
        /// Orders by Priority ascending and treats null as int.MaxValue. Priorities 3, null, 1 sort
        /// to 1, 3, null, and an explicit int.MaxValue ties with null.
        /// </summary>
        public static int DefaultSort(Advertisement left, Advertisement right)
        {
            return (left.Priority ?? int.MaxValue).CompareTo(right.Priority ?? int.MaxValue);
        }
    }
}
