namespace Foundation.ServiceModel
{
    /// <summary>
    /// Marks a response as a fault outright, whatever details it carries.
    /// </summary>
    public interface IFault
    {
    }
}
