/*
 * Lets anomaly data travel where a list of T is expected. The type is an Anomaly that also
 * implements the generic, read-only and non-generic list interfaces, and its DataObject attribute
 * marks it for serialization as a dictionary. Every list member, whether read or write, throws the
 * exception that Responses.BuildException builds from this instance. So the first use of the value
 * as a list raises its anomalies instead of returning data. No items are held; all the data lives
 * in the Anomaly base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents a collection of anomalies that have been raised
    /// </summary>
    /// <typeparam name="T">Type of anomaly that has been raised</typeparam>
    [DataObject("anomaly", PrimitiveType = DataPrimitiveType.Dictionary)]
    public class AnomalyCollection<T> : Anomaly, IList<T>, IReadOnlyList<T>, IList
    {
        #region IList<T> members
        /// <summary>
        /// Both getter and setter throw, so indexing never yields an element.
        /// </summary>
        public T this[int index] { get => throw Responses.BuildException(this); set => throw Responses.BuildException(this); }

        /// <summary>
        /// Count throws too, so callers cannot check for zero items before touching the list.
        /// </summary>
        public int Count => throw Responses.BuildException(this);

        public bool IsReadOnly => throw Responses.BuildException(this);

        public void Add(T item) => throw Responses.BuildException(this);

        public void Clear() => throw Responses.BuildException(this);

        public bool Contains(T item) => throw Responses.BuildException(this);

        public void CopyTo(T[] array, int arrayIndex) => throw Responses.BuildException(this);

        /// <summary>
        /// The throw happens at the GetEnumerator call itself, so a foreach fails before its first
        /// iteration.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => throw Responses.BuildException(this);

        public int IndexOf(T item) => throw Responses.BuildException(this);

        public void Insert(int index, T item) => throw Responses.BuildException(this);

        public bool Remove(T item) => throw Responses.BuildException(this);

        public void RemoveAt(int index) => throw Responses.BuildException(this);

        IEnumerator IEnumerable.GetEnumerator() => throw Responses.BuildException(this);
        #endregion

        #region IList members
        /// <summary>
        /// The explicit non-generic IList and ICollection members follow the same rule, so casting
        /// to IList does not avoid the exception.
        /// </summary>
        object IList.this[int index] { get => throw Responses.BuildException(this); set => throw Responses.BuildException(this); }
        bool IList.IsFixedSize => throw Responses.BuildException(this);

        bool IList.IsReadOnly => throw Responses.BuildException(this);

        int ICollection.Count => throw Responses.BuildException(this);

        bool ICollection.IsSynchronized => throw Responses.BuildException(this);

        object ICollection.SyncRoot => throw Responses.BuildException(this);

        int IList.Add(object value) => throw Responses.BuildException(this);

        void IList.Clear() => throw Responses.BuildException(this);

        bool IList.Contains(object value) => throw Responses.BuildException(this);

        void ICollection.CopyTo(Array array, int arrayIndex) => throw Responses.BuildException(this);

        int IList.IndexOf(object value) => throw Responses.BuildException(this);

        void IList.Insert(int index, object value) => throw Responses.BuildException(this);

        void IList.Remove(object value) => throw Responses.BuildException(this);

        void IList.RemoveAt(int index) => throw Responses.BuildException(this);
        #endregion
    }
}
