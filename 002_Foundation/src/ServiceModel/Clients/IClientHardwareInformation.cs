/*
 * Describes a client device: name, tag, manufacturer and model, screens, processors, memory size,
 * biometrics and maximum touch points. Every member is settable, and the touch count is nullable.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("hardware")]
    public interface IClientHardwareInformation
    {
        String Name { get; set; }
        String Tag { get; set; }

        String Manufacturer { get; set; }
        IClientComponentVersion Model { get; set; }

        IClientScreenCollection Screens { get; set; }
        IClientProcessors Processors { get; set; }
        IClientComponentSize PhysicalMemory { get; set; }
        IClientBiometricConfiguration Biometrics { get; set; }

        Int32? MaximumTouchPoints { get; set; }
    }
}
