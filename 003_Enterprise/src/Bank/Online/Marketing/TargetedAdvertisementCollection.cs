/*
 * A list of TargetedAdvertisement that serializes under the same "advertisements" root as
 * AdvertisementCollection, with a filter that picks out the entries for one channel.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.ContentManagement;
using Enterprise.Serialization;

namespace Bank.Online.Marketing
{
    [CollectionDataContract(Namespace = "http://schemas.sytador.com/bank/online/marketing", Name = "TargetedAdvertisementCollection"), DataRoot("advertisements")]
    public class TargetedAdvertisementCollection : List<TargetedAdvertisement>
    {
        public TargetedAdvertisementCollection() : base() { }
        public TargetedAdvertisementCollection(int capacity) : base(capacity) { }
        public TargetedAdvertisementCollection(System.Collections.Generic.IEnumerable<TargetedAdvertisement> collection) : base(collection) { }

        /// <summary>
        /// The filter is lazy: entries are tested by index only while the result is enumerated, so
        /// it sees the list as it is at that time. A null channel matches entries whose Channel is
        /// null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<TargetedAdvertisement> ForChannel(string channel)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (string.Equals(this[i].Channel, channel, System.StringComparison.OrdinalIgnoreCase))
                {
                    yield return this[i];
                }
            }
        }
    }
}
