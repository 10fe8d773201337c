namespace Enterprise.Serialization
{
    /// <summary>
    /// Settings for serializing one member, as set by an attribute.
    /// </summary>
    public interface IDataPropertyAttribute
    {
        string Name { get; }

        DataSetType DataSet { get; }
    }
}
