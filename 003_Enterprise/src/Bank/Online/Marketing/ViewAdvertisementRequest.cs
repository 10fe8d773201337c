/*
 * A request contract carrying a channel and a language, serialized under the root "request" with
 * Language written as "lang".
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Bank.Online.Marketing
{
    [DataContract(Name = "ViewAdvertisementRequest", Namespace = "http://schemas.sytador.com/bank/online/marketing"), DataRoot("request")]
    public class ViewAdvertisementRequest
    {
        [DataMember, DataProperty("channel", DataSetType.Content, DataSetType.Inherit)]
        public string Channel { get; set; }

        [DataMember, DataProperty("lang", DataSetType.Content, DataSetType.Inherit)]
        public string Language { get; set; }
    }
}
