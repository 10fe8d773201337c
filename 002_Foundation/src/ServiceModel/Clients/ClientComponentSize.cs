/*
 * Pairs a nullable decimal amount with a free-text unit string; the code neither checks nor
 * converts the unit.
 */
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientComponentSize
    : ClientProperties,
      IClientComponentSize
    {
        [DataProperty("size")]
        public decimal? Size { get; set; }
        [DataProperty("unit")]
        public string Unit { get; set; }
    }
}
