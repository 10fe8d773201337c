/*
 * Fixed name and optional namespace set at construction, with the full name built on each call by
 * SerializationName.GetFullName.
 */
namespace Foundation.Serialization
{
    public class ReadOnlySerializationName : ISerializationName
    {
        public ReadOnlySerializationName(string name, string ns = null)
        {
            Name = name;
            Namespace = ns;
        }

        public string Name { get; private set; }

        public string Namespace { get; private set; }

        public string GetFullName()
        {
            return SerializationName.GetFullName(Name, Namespace);
        }
    }
}
