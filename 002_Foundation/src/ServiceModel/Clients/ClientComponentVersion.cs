/*
 * Holds a component's name and version as plain strings; the version is not parsed, so any text is
 * kept exactly as given.
 */
using System;
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientComponentVersion
    : ClientProperties,
      IClientComponentVersion
    {
        [DataProperty("name")]
        public string Name { get; set; }
        [DataProperty("version")]
        public string Version { get; set; }
    }
}
