namespace Foundation.ServiceModel
{
    /// <summary>
    /// Marks an exception raised by the service client itself, which its exception handlers pass
    /// through to the caller unchanged.
    /// </summary>
    public interface IServiceClientException
    {
    }
}
