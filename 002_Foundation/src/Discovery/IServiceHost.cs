/*
 * Discovered host with an optional Guid, a URI, a local-host flag, configuration, a change check
 * and a copy.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Discovery {
    public interface IServiceHost
    {
        Guid? Id { get; }
        string Uri { get; }
        bool IsLocal { get; }
        IServiceConfiguration Configuration { get; }
        ComponentUpdate HasChanged();
        IServiceHost Copy();
    }
}
