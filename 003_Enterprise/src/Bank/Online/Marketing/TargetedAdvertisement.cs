/*
 * An advertisement record tied to a channel and carrying display counters, serialized like
 * Advertisement through DataMember and Enterprise.Serialization names under the root
 * "targeted_advertisement". TargetedAdvertisementCollection.ForChannel filters instances by
 * Channel.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.ContentManagement;
using Enterprise.Serialization;

namespace Bank.Online.Marketing
{
    [DataContract(Name = "TargetedAdvertisement", Namespace = "http://schemas.sytador.com/bank/online/marketing"), DataRoot("targeted_advertisement")]
    public class TargetedAdvertisement
    {
        public TargetedAdvertisement() { }
        /// <summary>
        /// The Uri setter is protected, so code outside this class and its subclasses can set Uri
        /// only through this constructor. The parameterless constructor leaves it null.
        /// </summary>
        public TargetedAdvertisement(string uri)
        {
            Uri = uri;
        }

        [DataMember, DataAttribute("uri", DataSetType.Content)]
        public string Uri { get; protected set; }

        /// <summary>
        /// TargetedAdvertisementCollection.ForChannel compares this with an ordinal,
        /// case-insensitive test.
        /// </summary>
        [DataMember, DataAttribute("channel", DataSetType.Content)]
        public string Channel { get; set; }

        [DataMember, DataProperty("name", DataSetType.Content, DataSetType.Inherit)]
        public string Name { get; set; }

        [DataMember, DataProperty("content_deferred", DataSetType.Content, DataSetType.Inherit)]
        public bool ContentDeferred { get; set; }

        [DataMember, DataProperty("user_specific", DataSetType.Content, DataSetType.Inherit)]
        public bool IsUserSpecific { get; set; }

        [DataMember, DataProperty("title", DataSetType.Content, DataSetType.Inherit)]
        public string Title { get; set; }

        /// <summary>
        /// Unlike Advertisement.Body, this is mapped with DynamicDataProperty and has no fixed
        /// element name.
        /// </summary>
        [DataMember, DynamicDataProperty(DataSetType.Content, DataSetType.Inherit)]
        public Content Body { get; set; }

        [DataMember, DataProperty("style", DataSetType.Content, DataSetType.Inherit)]
        public string Style { get; set; }

        [DataMember, DataAttribute("priority", DataSetType.Content)]
        public int? Priority { get; set; }

        /// <summary>
        /// Shown, LastShown and Declined are nullable, so a missing count stays distinct from zero.
        /// All three are mapped as attributes.
        /// </summary>
        [DataMember, DataAttribute("shown", DataSetType.Content)]
        public int? Shown { get; set; }

        [DataMember, DataAttribute("last_shown", DataSetType.Content)]
        public DateTime? LastShown { get; set; }

        [DataMember, DataAttribute("declined", DataSetType.Content)]
        public int? Declined { get; set; }

        [DataMember, DataProperty("content", DataSetType.Content, DataSetType.Inherit)]
        public string Content { get; set; }
    }
}
