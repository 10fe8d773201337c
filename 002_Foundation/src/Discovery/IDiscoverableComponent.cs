/*
 * Reports a component's type and URI as strings for discovery.
 */
namespace Foundation.Discovery {
    public interface IDiscoverableComponent
    {
        string GetComponentType();
        string GetComponentUri();
    }
}
