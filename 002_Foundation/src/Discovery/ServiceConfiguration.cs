/*
 * Holds per-service settings and a type-keyed store of shared objects. TryGetShared and
 * UpdateShared read and write one entry per type, and the concurrent dictionary allows this from
 * several threads. Copy clones the settings sections but keeps the same shared store.
 */
using System;
using System.Collections.Concurrent;

namespace Foundation.Discovery
{
    public class ServiceConfiguration : IServiceConfiguration
    {
        private ConcurrentDictionary<Type, object> _configs = new ConcurrentDictionary<Type, object>();

        public bool IsReadOnly { get; set; }
        public bool IsDisabled { get; set; }

        public Foundation.Configuration.IConfigurationSection Settings { get; set; }
        public Foundation.Configuration.IConfigurationSection Connectivity { get; set; }

        public bool TryGetShared<T>(out T config)
        {
            // The type check also rejects a stored null, since a null object fails the 'is T'
            // test.
            if (_configs.TryGetValue(typeof(T), out var obj) && obj is T convert)
            {
                config = convert;
                return true;
            }

            config = default(T);
            return false;
        }

        public void UpdateShared<T>(T config)
        {
            // Add and update both store the same config, so a later call for the same type
            // replaces the earlier one.
            _configs.AddOrUpdate(typeof(T), config, (k, v) => config);
        }

        public IServiceConfiguration Copy()
        {
            // _configs is shared, not cloned, so UpdateShared on either the copy or the original
            // is visible through both.
            return new ServiceConfiguration() { _configs = _configs, IsReadOnly = IsReadOnly, IsDisabled = IsDisabled, Settings = Settings?.Copy(), Connectivity = Connectivity?.Copy() };
        }
    }
}
