/*
 * Application version data: the current and obsolete version strings, and the update action
 * wrapped in Enum<ApplicationUpdateAction>.
 */
using System;

namespace Core.VersionInfo
{
    using Enterprise;
    using Enterprise.Serialization;

    [DataRoot("version_information", DefaultType = typeof(VersionInformation))]
    public interface IVersionInformation
    {
        string Current { get; }

        string Obsolete { get; }


        Enum<ApplicationUpdateAction> UpdateAction { get; }
    }
}
