namespace Foundation.Discovery
{
    /// <summary>
    /// A dependency load context that may be handed to, and shared by, other components.
    /// </summary>
    public interface ISharedDependencyLoadContext : IDependencyLoadContext
    {
    }
}
