/*
 * Height and width of a client component, each a size that carries its own unit.
 */
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("component_area")]
    public interface IClientComponentArea
    {
        IClientComponentSize Height { get; set; }
        IClientComponentSize Width { get; set; }
    }
}
