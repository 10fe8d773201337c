/*
 * A nullable decimal size paired with a unit given as free text.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("component_side")]
    public interface IClientComponentSize
    {
        Decimal? Size { get; set; }
        String Unit { get; set; }
    }
}
