/*
 * Describes client software as a data object named software, with version entries for the
 * application, framework and operating system; each starts as an empty ClientComponentVersion
 * rather than null.
 */
using System;
using Foundation.Serialization;

#region Serialization

namespace Foundation.ServiceModel.Clients
{
    [DataObject("software")]
    public class ClientSoftwareInformation : ClientProperties, IClientSoftwareInformation
    {
        [DataProperty("application")]
        public IClientComponentVersion Application { get; set; } = new ClientComponentVersion();

        [DataProperty("framework")]
        public IClientComponentVersion Framework { get; set; } = new ClientComponentVersion();

        [DataProperty("operating_system")]
        public IClientComponentVersion OperatingSystem { get; set; } = new ClientComponentVersion();
    }
}

#endregion
