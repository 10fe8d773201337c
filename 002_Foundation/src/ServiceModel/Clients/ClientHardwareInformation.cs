/*
 * Gathers a device's descriptive data: name, tag and manufacturer strings, a model version,
 * screens, a touch-point count, processors, memory and biometrics. Every nested object and the
 * screen collection start as fresh empty instances, so a new object can be filled in through its
 * nested properties without first creating them. Only the three strings and the nullable
 * touch-point count start empty.
 */
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientHardwareInformation
    : ClientProperties,
      IClientHardwareInformation
    {
        [DataProperty("name")]
        public string Name { get; set; }
        [DataProperty("tag")]
        public string Tag { get; set; }
        [DataProperty("manufacturer")]
        public string Manufacturer { get; set; }
        [DataProperty("model")]
        public IClientComponentVersion Model { get; set; } = new ClientComponentVersion();
        [DataProperty("screens")]
        public IClientScreenCollection Screens { get; set; } = new ClientScreenCollection();
        /// <summary>
        /// Null when the count was never supplied, which is distinct from a reported zero.
        /// </summary>
        [DataProperty("max_touch_points")]
        public int? MaximumTouchPoints { get; set; }
        [DataProperty("processors")]
        public IClientProcessors Processors { get; set; } = new ClientProcessors();
        [DataProperty("memory")]
        public IClientComponentSize PhysicalMemory { get; set; } = new ClientComponentSize();
        [DataProperty("biometrics")]
        public IClientBiometricConfiguration Biometrics { get; set; } = new ClientBiometricConfiguration();
    }
}
