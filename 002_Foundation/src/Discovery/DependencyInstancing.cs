/*
 * Three lifetime choices for dependency instances: per call, per context and per service.
 */
namespace Foundation.Discovery {
    public enum DependencyInstancing {
        PerCall,
        PerContext,
        PerService
    }
}
