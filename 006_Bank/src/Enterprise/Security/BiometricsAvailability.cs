/*
 * Carries two nullable flags under the biometrics root, available and registered; because they are
 * nullable, an attribute absent from the data reads as null and stays distinct from an explicit
 * false.
 */
using Enterprise.Serialization;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Enterprise.Security
{
    [DataRoot("biometrics")]
    [DataContract(Name="BiometricsAvailability", Namespace="urn:enterprise:security")]
    public class BiometricsAvailability
    {
        [DataMember]
        [DataAttribute("available", DataSetType.Optional)]
        public bool? IsAvailable
        {
            get;
            set;
        }

        [DataMember]
        [DataAttribute("registered", DataSetType.Optional)]
        public bool? IsRegistered
        {
            get;
            set;
        }
    }
}
