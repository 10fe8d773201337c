/*
 * Request body with one string value, serialized under a request root.
 */
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot("request")]
    public class SendOptionsRequest
    {
        [DataAttribute("membership")]
        public string Receiver { get; set; }
    }
}
