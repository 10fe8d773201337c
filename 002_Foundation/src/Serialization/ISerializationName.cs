/*
 * A name and namespace pair, with a full-name accessor.
 */
namespace Foundation.Serialization
{
    public interface ISerializationName
    {
        string Name { get; }
        string Namespace { get; }

        string GetFullName();
    }
}
