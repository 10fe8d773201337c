/*
 * Request about an application version, under the root name "request". It carries the application,
 * operating system, operating system version and version, all as unparsed strings with no checks
 * applied.
 */
using Enterprise.Serialization;

namespace Core.VersionInfo
{
    [DataRoot("request")]
	public class CheckVersionRequest
	{
        [DataProperty("application", DataSetType.In, DataSetType.Explicit)]
        public string Application
        {
            get;
            set;
        }

        [DataProperty("operating_system", DataSetType.In, DataSetType.Explicit)]
        public string Operating_System
        {
            get;
            set;
        }

        [DataProperty("os_version", DataSetType.In, DataSetType.Explicit)]
        public string OS_Version
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [DataProperty("version", DataSetType.In, DataSetType.Explicit)]
        public string Version
        {
            get;
            set;
        }
	}
}
