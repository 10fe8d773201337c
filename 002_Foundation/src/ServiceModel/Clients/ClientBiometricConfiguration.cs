/*
 * Holds two nullable flags describing a client's biometrics, each tagged with a DataProperty key;
 * either one stays null until assigned.
 */
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientBiometricConfiguration
    : IClientBiometricConfiguration
    {
        [DataProperty("available")]
        public bool? IsAvailable { get;set;}
        [DataProperty("registered")]
        public bool? IsRegistered { get;set;}
    }
}
