/*
 * Lets a component receive an IServiceConfiguration through ApplyServiceConfiguration.
 */
namespace Foundation.Discovery {
    public interface IWantServiceConfiguration
    {
        void ApplyServiceConfiguration(IServiceConfiguration config);
    }
}
