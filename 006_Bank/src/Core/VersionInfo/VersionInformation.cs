/*
 * Version data under the root name "version_information": current and obsolete versions as strings
 * plus an update action. It implements IVersionInformation, so VersionInformationAnomaly can take
 * its place.
 */
using Enterprise;
using Enterprise.Serialization;

namespace Core.VersionInfo
{
    [DataRoot("version_information")]
    public class VersionInformation : IVersionInformation
    {
        [DataProperty("current", DataSetType.In, DataSetType.Explicit)]
        public string Current
        {
            get;
            set;
        }

        [DataProperty("obsolete", DataSetType.In, DataSetType.Explicit)]
        public string Obsolete
        {
            get;
            set;
        }

        [DataProperty("update_action", DataSetType.In, DataSetType.Explicit)]
        public Enum<ApplicationUpdateAction> UpdateAction
        {
            get;
            set;
        }
    }
}
