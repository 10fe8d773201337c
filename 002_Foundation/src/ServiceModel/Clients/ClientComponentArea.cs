/*
 * Describes an area as a height and a width. Each starts as a new empty ClientComponentSize rather
 * than null, so reading either gives an object until a caller assigns null.
 */
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientComponentArea
    : ClientProperties,
      IClientComponentArea
    {
        [DataProperty("height")]
        public IClientComponentSize Height { get; set; } = new ClientComponentSize();
        [DataProperty("width")]
        public IClientComponentSize Width { get; set; } = new ClientComponentSize();
    }
}
