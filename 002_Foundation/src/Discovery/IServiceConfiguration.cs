/*
 * Configuration attached to discovery components: read-only and disabled flags, settings and
 * connectivity sections, and a typed shared configuration that TryGetShared reads and UpdateShared
 * writes.
 */
using Foundation.Configuration;

namespace Foundation.Discovery {
    public interface IServiceConfiguration
    {
        bool IsReadOnly { get; }
        bool IsDisabled { get; }
        IConfigurationSection Settings { get; }
        IConfigurationSection Connectivity { get; }
        bool TryGetShared<T>(out T config);
        void UpdateShared<T>(T config);
        IServiceConfiguration Copy();
    }
}
