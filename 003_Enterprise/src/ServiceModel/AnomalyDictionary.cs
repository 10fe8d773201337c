/*
 * A string-keyed dictionary of arbitrary values that also carries acknowledgement fields, namely a
 * message, an error list and a status code, so it can be returned wherever an IAck is expected.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    [CollectionDataContract(Namespace = "urn:enterprise:entities", Name = "AnomalyDictionary")]
    [DataRoot("anomaly_dictionary")]
    public class AnomalyDictionary : Dictionary<string, object>, IAnomaly, IAck
    {
        #region Properties

        [DataMember]
        [DataProperty("message", DataSetType.Content, DataSetType.Inherit)]
        public string Message { get; set; }

        [DataMember]
        [DataProperty("exceptions", DataSetType.Content, DataSetType.Inherit)]
        [DataEnumeration("item", DataSetType.Content, DataSetType.Inherit)]
        public RequestErrorCollection Exceptions { get; set; }

        /// <summary>
        /// Initialized to 200, so a new dictionary reads as successful until a code is assigned.
        /// </summary>
        [DataMember]
        [DataProperty("status_code", DataSetType.Content, DataSetType.Inherit)]
        public decimal StatusCode { get; set; } = ResponseCode.Success;

        #endregion

        #region Methods

        /// <summary>
        /// Returns null for every instance.
        /// </summary>
        public IAnomalyDetail GetAnomalyDetail()
        {
            return null;
        }

        #endregion
    }
}
