/*
 * Describes one advertisement as a data contract that serializes two ways: through DataMember for
 * WCF's DataContractSerializer, and through DataProperty or DataAttribute names for
 * Enterprise.Serialization under the root "advertisement". It has no behaviour of its own.
 * ViewAdvertisementResponse carries lists of it in an AdvertisementCollection.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.ContentManagement;
using Enterprise.Serialization;

namespace Bank.Online.Marketing
{
    [DataContract(Name = "Advertisement", Namespace = "http://schemas.sytador.com/bank/online/marketing"), DataRoot("advertisement")]
    public class Advertisement
    {
        [DataMember, DataProperty("uri", DataSetType.Content, DataSetType.Inherit)]
        public string Uri { get; set; }

        [DataMember, DataProperty("name", DataSetType.Content, DataSetType.Inherit)]
        public string Name { get; set; }

        [DataMember, DataProperty("content_deferred", DataSetType.Content, DataSetType.Inherit)]
        public bool ContentDeferred { get; set; }

        [DataMember, DataProperty("user_specific", DataSetType.Content, DataSetType.Inherit)]
        public bool IsUserSpecific { get; set; }

        [DataMember, DataProperty("title", DataSetType.Content, DataSetType.Inherit)]
        public string Title { get; set; }

        [DataMember, DataProperty("body", DataSetType.Content, DataSetType.Inherit)]
        public Content Body { get; set; }

        [DataMember, DataProperty("style", DataSetType.Content, DataSetType.Inherit)]
        public string Style { get; set; }

        /// <summary>
        /// This is the only member mapped as a DataAttribute rather than a DataProperty. Null means
        /// no priority, and AdvertisementCollection.DefaultSort places that after every set value.
        /// </summary>
        [DataMember, DataAttribute("priority", DataSetType.Content)]
        public int? Priority { get; set; }

        [DataMember, DataProperty("content", DataSetType.Content, DataSetType.Inherit)]
        public string Content { get; set; }
    }
}
