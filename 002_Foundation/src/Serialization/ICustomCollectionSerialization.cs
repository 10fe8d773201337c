namespace Foundation.Serialization
{
    /// <summary>
    /// A collection that writes and reads its own elements during serialization.
    /// </summary>
    public interface ICustomCollectionSerialization : ICollectionSerialization, ICollectionDeserialization
    {
    }
}
