/*
 * Client processor details: architecture, nullable core and thread counts, and a clock speed given
 * as a size with a unit.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("processors")]
    public interface IClientProcessors
    {
        String Architecture { get; set; }
        Int32? PhysicalCores { get; set; }
        Int32? LogicalThreads { get; set; }

        IClientComponentSize ClockSpeed { get; set; }
    }
}
