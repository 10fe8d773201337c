/*
 * Presents a generic dictionary as a writable list of Pair key/value items, so the list-based
 * serialization attributes can write its entries as "item" elements under a "dictionary" root and
 * read them back through Add. Enumeration walks the wrapped dictionary live, and Add, Clear and
 * Count go straight to it. Lookup and index-based members throw NotSupportedException, since
 * dictionary entries have no position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Serialization;

namespace Enterprise.Collections
{
    /// <summary>
    /// Serializes an object implementing IDictionary interface into a paired list.
    /// </summary>
    [DataRoot("dictionary")]
    [DataEnumeration("item", DataSetType.Content, DataSetType.Inherit)]
    public sealed class DictionarySerializer<TKey, TValue> : IList<Pair<TKey, TValue>>
    {
        /// <summary>
        /// Held by reference and never copied, so every change made through this list shows in the
        /// caller's dictionary.
        /// </summary>
        private IDictionary<TKey, TValue> _dictionary;

        public DictionarySerializer(IDictionary<TKey, TValue> dictionary)
        {
            _dictionary = dictionary;
        }

        public void Add(Pair<TKey, TValue> item)
        {
            // A key that is already present is rejected by the dictionary's own Add rather than
            // replacing the earlier value.
            _dictionary.Add(item.Key, item.Value);
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public IEnumerator<Pair<TKey, TValue>> GetEnumerator()
        {
            // Builds a fresh Pair for each entry, so editing a yielded Pair leaves the dictionary
            // unchanged; items come out in the dictionary's own enumeration order.
            foreach (var item in _dictionary)
                yield return new Pair<TKey, TValue>(item.Key, item.Value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        int IList<Pair<TKey, TValue>>.IndexOf(Pair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        void IList<Pair<TKey, TValue>>.Insert(int index, Pair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        void IList<Pair<TKey, TValue>>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        Pair<TKey, TValue> IList<Pair<TKey,TValue>>.this[int index]
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        bool ICollection<Pair<TKey, TValue>>.Contains(Pair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        void ICollection<Pair<TKey, TValue>>.CopyTo(Pair<TKey, TValue>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        bool ICollection<Pair<TKey, TValue>>.IsReadOnly
        {
            // Reports writable because Add and Clear do change the dictionary, even though Insert,
            // Remove, RemoveAt and the indexer still throw.
            get { return false; }
        }

        bool ICollection<Pair<TKey, TValue>>.Remove(Pair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }
    }

}
