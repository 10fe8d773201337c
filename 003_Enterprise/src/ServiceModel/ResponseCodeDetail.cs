/*
 * Response status entity marked both as a WCF data contract and for this library's serializer. The
 * code and class are written as attributes of a "response" root, and name and summary as child
 * properties.
 */
using System.Runtime.Serialization;

using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    [DataContract(Name = "ResponseCodeDetail", Namespace = "urn:enterprise:entities")]
    [DataRoot("response")]
    public class ResponseCodeDetail
    {
        [DataMember]
        [DataAttribute("code", DataSetType.Content)]
        public decimal StatusCode { get; set; }

        [DataMember]
        [DataAttribute("class", DataSetType.Content)]
        public ResponseCodeClass Class { get; set; }

        /// <summary>
        /// The second argument goes to DataPropertyAttribute's output selection rather than its
        /// data set, which the constructor fixes at the default Content.
        /// </summary>
        [DataMember]
        [DataProperty("name", DataSetType.Content | DataSetType.Inherit)]
        public string Name { get; set; }

        [DataMember]
        [DataProperty("summary", DataSetType.Content | DataSetType.Inherit)]
        public string Summary { get; set; }
    }
}
