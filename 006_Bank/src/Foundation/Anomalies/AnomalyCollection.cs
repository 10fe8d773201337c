/*
 * Stands in for a list result that failed: it is an Anomaly carrying the failure details, and it
 * also implements the generic, read-only and non-generic list interfaces. It stores no items.
 * Every list member throws the exception that Responses.BuildException builds from this anomaly.
 * Code that treats the result as an ordinary collection therefore gets that exception instead of
 * partial or empty data.
 */
using Enterprise.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace Foundation.Anomalies {
    /// <summary>
    /// Represents an anomaly having been prepared for a collection of values from a service stack
    /// operation to prevent any opportunity for response manipulation
    /// </summary>
    /// <typeparam name="T">The type of value be contained</typeparam>
    [DataRoot("anomaly", IgnoreEnumerator = true)]
    public class AnomalyCollection<T> : Anomaly, IList<T>, IReadOnlyList<T>, IList {
        #region IList<T> Impl
        /// <summary>
        /// Both the getter and the setter throw, so no index, not even 0, can be read or written.
        /// </summary>
        public T this[int index] { get { throw Responses.BuildException(this); } set { throw Responses.BuildException(this); } }

        /// <summary>
        /// Count throws rather than returning 0, so callers cannot mistake the anomaly for an empty
        /// collection.
        /// </summary>
        public int Count { get { throw Responses.BuildException(this); } }

        public bool IsReadOnly { get { throw Responses.BuildException(this); } }

        public void Add(T item) {
            throw Responses.BuildException(this);
        }

        public void Clear() {
            throw Responses.BuildException(this);
        }

        public bool Contains(T item) {
            throw Responses.BuildException(this);
        }

        public void CopyTo(T[] array, int arrayIndex) {
            throw Responses.BuildException(this);
        }

        public int IndexOf(T item) {
            throw Responses.BuildException(this);
        }

        public void Insert(int index, T item) {
            throw Responses.BuildException(this);
        }

        public bool Remove(T item) {
            throw Responses.BuildException(this);
        }

        public void RemoveAt(int index) {
            throw Responses.BuildException(this);
        }

        /// <summary>
        /// This is not an iterator method, so the call itself throws, and a foreach fails before
        /// its first pass.
        /// </summary>
        public IEnumerator<T> GetEnumerator() {
            throw Responses.BuildException(this);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            throw Responses.BuildException(this);
        }
        #endregion IList<T> Impl

        #region IList Impl
        /// <summary>
        /// The non-generic IList and ICollection members are explicit implementations that throw
        /// the same exception, so code using the untyped interfaces fails the same way.
        /// </summary>
        object IList.this[int index] { get { throw Responses.BuildException(this); } set { throw Responses.BuildException(this); } }

        bool IList.IsFixedSize { get { throw Responses.BuildException(this); } }

        bool IList.IsReadOnly { get { throw Responses.BuildException(this); } }

        /// <summary>
        /// This explicit Count is separate from the public Count, and both of them throw.
        /// </summary>
        int ICollection.Count { get { throw Responses.BuildException(this); } }

        bool ICollection.IsSynchronized { get { throw Responses.BuildException(this); } }

        object ICollection.SyncRoot { get { throw Responses.BuildException(this); } }

        int IList.Add(object value) {
            throw Responses.BuildException(this);
        }

        void IList.Clear() {
            throw Responses.BuildException(this);
        }

        bool IList.Contains(object value) {
            throw Responses.BuildException(this);
        }

        void ICollection.CopyTo(System.Array array, int arrayIndex) {
            throw Responses.BuildException(this);
        }

        int IList.IndexOf(object value) {
            throw Responses.BuildException(this);
        }

        void IList.Insert(int index, object value) {
            throw Responses.BuildException(this);
        }

        void IList.Remove(object value) {
            throw Responses.BuildException(this);
        }

        /// <summary>
        /// Like every other member here, removal throws instead of changing anything, since the
        /// instance has no storage.
        /// </summary>
        void IList.RemoveAt(int index) {
            throw Responses.BuildException(this);
        }
        #endregion IList Impl
    }
}
