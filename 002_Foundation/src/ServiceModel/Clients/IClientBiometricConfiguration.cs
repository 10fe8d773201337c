/*
 * Client biometric state. Both flags are nullable, so unknown stays distinct from false.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("biometrics")]
    public interface IClientBiometricConfiguration
    {
        Boolean? IsAvailable { get; set; }
        Boolean? IsRegistered { get; set; }
    }
}
