namespace Foundation.Serialization
{
    public class IDataAccessAttribute
    {
        /// <summary>
        /// This member is private and this is a class, so nothing outside can read Access.
        /// </summary>
        DataAccessMode Access { get; }
    }
}
