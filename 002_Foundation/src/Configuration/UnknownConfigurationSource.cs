/*
 * A configuration provider whose WriteTo always throws an ArgumentException asking for a type
 * property. RegisteredWith ignores the manager, Lock returns null, and IsLocked, never assigned,
 * is always false.
 */
using Foundation.Serialization;
using System;

namespace Foundation.Configuration
{
    [DataObject("unknown_configuration_source")]
    class UnknownConfigurationSource : IConfigurationProvider
    {
        public string? BasePath { get; set; }

        public void RegisteredWith(IConfigurationManager manager)
        {
        }

        public void WriteTo(IConfigurationWriter writer, IConfigurationEnvironment environment)
        {
            throw new ArgumentException("Must provide the type property for an external configuration source.");
        }

        public bool IsLocked { get; }

        public ILockRemovalToken? Lock() => null;
    }
}
