/*
 * A read-only list that the map serializer can still write and rebuild. GetSerializedElements
 * yields each wrapped item in index order. AppendFromDeserialization converts each incoming item
 * to T with MapDeserializer and adds it to the wrapped list, which the read-only surface would
 * otherwise refuse.
 */
using Foundation.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Foundation.Collections
{
    public class SerializableReadOnlyList<T> : ReadOnlyCollection<T>, ICustomCollectionSerialization
    {
        /// <summary>
        /// Starts from an empty List so that deserialization has a growable list to append to.
        /// </summary>
        private SerializableReadOnlyList() : base(new List<T>())
        {
        }

        public SerializableReadOnlyList(IList<T> collection) : base(collection)
        {
        }

        IEnumerable<object?> ICollectionSerialization.GetSerializedElements(ISerializationTypeResolver typeResolver)
        {
            for (int i = 0; i < Items.Count; i++)
                yield return Items[i];
        }

        void ICollectionDeserialization.AppendFromDeserialization(MapDeserializationOptions options, object? item)
        {
            T? value = MapDeserializer.Deserialize<T>(item, options);
            Items.Add(value);
        }
    }
}
