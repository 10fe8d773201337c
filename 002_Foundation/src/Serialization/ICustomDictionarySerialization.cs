namespace Foundation.Serialization
{
    /// <summary>
    /// A dictionary that writes and reads its own key and value pairs during serialization.
    /// </summary>
    public interface ICustomDictionarySerialization : IDictionarySerialization, IDictionaryDeserialization
    {
    }
}
