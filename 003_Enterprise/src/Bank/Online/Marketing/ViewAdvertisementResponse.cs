/*
 * A response contract, serialized under the root "response", that adds an AdvertisementCollection
 * to the members it inherits from Ack.
 */
using System.Runtime.Serialization;
using Enterprise.ServiceModel;
using Enterprise.Serialization;

namespace Bank.Online.Marketing
{
    [DataContract(Name = "ViewAdvertisementResponse", Namespace = "http://schemas.sytador.com/bank/online/marketing"), DataRoot("response")]
    public class ViewAdvertisementResponse : Ack
    {
        public ViewAdvertisementResponse() : base() { }

        /// <summary>
        /// The constructor does not set this, so it is null until it is assigned or deserialized.
        /// </summary>
        [DataMember, DataProperty("advertisements", DataSetType.Content, DataSetType.Inherit)]
        public AdvertisementCollection Advertisements { get; set; }
    }
}
