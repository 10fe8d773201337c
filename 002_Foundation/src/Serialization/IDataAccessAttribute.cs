namespace Foundation.Serialization
{
    public interface IDataAccessAttribute
    {
        /// <summary>
        /// Gets the data access mode that implementers expose through this contract.
        /// </summary>
        DataAccessMode Access { get; }
    }
}
