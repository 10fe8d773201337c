/*
 * Discovered service identified by an optional Guid, a URI and a name, carrying configuration, a
 * change check and a copy.
 */
using System;

namespace Foundation.Discovery {
    public interface IService
    {
        Guid? Id { get; }
        string Uri { get; }
        string Name { get; }
        IServiceConfiguration Configuration { get; }
        ComponentUpdate HasChanged();
        IService Copy();
    }
}
