/*
 * Lets an object hand out its HealthMonitor through a single getter.
 */
namespace Foundation.Diagnostics {
    public interface IHaveHealthMonitor
    {
        HealthMonitor GetHealthMonitor();
    }
}
