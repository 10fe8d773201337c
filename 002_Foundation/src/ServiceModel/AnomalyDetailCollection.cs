using System;
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents a specific type of anomaly collection that specifically targets anomaly
    /// details for serialization.
    /// </summary>
    [DataObject("anomalies")]
    public class AnomalyDetailCollection : List<IAnomalyDetail>, IAnomalyDetailCollection
    {
        #region Constructors
        /// <summary>
        /// Creates a new anomaly detail collection
        /// </summary>
        public AnomalyDetailCollection() : base() { }
        /// <summary>
        /// Creates a new anomaly detail collection with a predefined capacity
        /// </summary>
        /// <param name="capacity">Initial capacity of the collection</param>
        public AnomalyDetailCollection(int capacity) : base(capacity) { }
        /// <summary>
        /// Creates an anomaly collection with instances from an existing collection
        /// </summary>
        /// <param name="collection">Collection to initialize with</param>
        public AnomalyDetailCollection(IEnumerable<IAnomalyDetail> collection) : base(collection) { }
        #endregion
        #region Methods

        /// <summary>
        /// Determines if all anomalies contained within are informational.  No further
        /// action must be taken by a client application to handle informational anomalies.
        /// </summary>
        /// <param name="includeInner">
        /// True to evaluate inner anomalies to the anomalies evaluated.
        /// </param>
        /// <returns>
        /// True if all anomalies contained (and inner) are informational.  No further
        /// action is required.  If one or more anomalies represent a true anomaly, 
        /// you will receive a false result.
        /// </returns>
        public virtual bool IsInformational(bool includeInner = false)
        {
            // An empty collection counts as informational: nothing needs client action.
            if (this.Count == 0) return true;

            foreach (IAnomalyDetail anomaly in this)
            {
                // Null entries are skipped and count neither for nor against the result.
                if (anomaly == null) continue;

                // Only an explicit true counts. Null and false both mark the anomaly as not
                // informational.
                if (!(anomaly.IsInformational == true))
                {
                    // With includeInner, a non-informational anomaly is excused when its inner
                    // collection is present and informational. The nested call uses the default,
                    // so it checks only one level below, without deeper inner anomalies.
                    if (includeInner && (anomaly.InnerAnomalies?.IsInformational() ?? false)) continue;

                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Determines if the response is repairable.  Any anomalies are considered informational
        /// will automatically provide a response of true.  False will only be returned if any of
        /// the anomalies within the collection do not specifically indicate a true condition.
        /// </summary>
        /// <param name="includeInner">
        /// True to evaluate inner anomalies to the anomalies evaluated.
        /// </param>
        /// <returns>
        /// True if all anomalies within the collection indicate a repairable anomaly.
        /// </returns>
        public virtual bool IsRepairable(bool includeInner = false)
        {
            // Unlike IsInformational, an empty collection is not repairable, so an empty result
            // never tells the client to change the request.
            if (this.Count == 0) return false;

            foreach (IAnomalyDetail anomaly in this)
            {
                if (anomaly == null) continue;

                // Only an explicit true counts. A null flag is treated as not repairable.
                if (!(anomaly.IsRepairable == true))
                {
                    // An inner collection excuses the outer anomaly only when it is itself
                    // repairable. A null or empty inner collection does not excuse it, because an
                    // empty collection returns false. The nested check goes one level deep.
                    if (includeInner && (anomaly.InnerAnomalies?.IsRepairable() == true)) continue;

                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Determines if a particular code is contained within the anomalies contained within
        /// the collection.
        /// </summary>
        /// <param name="code">
        /// Anomaly code to look for within the collection.
        /// </param>
        /// <param name="includeInner">
        /// True to evaluate inner anomalies to the anomalies evaluated.
        /// </param>
        public virtual bool ContainsCode(string code, bool includeInner = false)
        {
            // Returns before the code is touched, so a null code with an empty collection gives
            // false instead of throwing.
            if (this.Count == 0) return false;

            // A null code throws NullReferenceException here once the collection has items. Both
            // sides are trimmed, so " conflict" matches "conflict ".
            code = code.Trim();

            foreach (IAnomalyDetail anomaly in this)
            {
                if (anomaly == null) continue;
                // string.Equals is ordinal and case-sensitive, so "Conflict" does not match
                // "conflict".
                if (string.Equals(code, anomaly.Code?.Trim())) return true;

                if (includeInner)
                {
                    // Passes true on, so the search covers every level of nesting.
                    if (anomaly.InnerAnomalies?.ContainsCode(code, true) == true) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates a copy of the anomaly detail collection
        /// </summary>
        public virtual IAnomalyDetailCollection Copy()
        {
            // Capacity is set to the source count, so copying does not reallocate.
            IAnomalyDetailCollection result = new AnomalyDetailCollection(this.Count);
            CopyTo(result);
            return result;
        }
        /// <summary>
        /// Performs a copy of all anomalies contained within this collection to another collection
        /// received.
        /// </summary>
        /// <param name="destination">Collection to copy anomalies to</param>
        public virtual void CopyTo(ICollection<IAnomalyDetail> destination)
        {
            // Order is kept, and null entries stay null at the same positions.
            foreach (IAnomalyDetail anomaly in this)
            {
                // Each detail is copied through its own Copy, so the destination holds new
                // instances rather than shared ones.
                destination.Add(anomaly?.Copy());
            }
        }
        #endregion
        #region Operators

        /// <summary>
        /// Performs an addition on a the left side value to append a right side one to the collection.
        /// </summary>
        /// <param name="left">Left hand side instance to be added to</param>
        /// <param name="right">Right hand side of the operation to add</param>
        public static AnomalyDetailCollection operator +(AnomalyDetailCollection left, IAnomalyDetail right)
        {
            // A null detail leaves left untouched, even when left is itself null, so the result
            // can be null.
            if (right == null) return left;
            // A null left starts a new collection, which lets "collection += detail" begin from
            // null.
            if (left == null) left = new AnomalyDetailCollection();

            // The left collection is changed in place and returned. It is not copied.
            left.Add(right);
            return left;
        }

        #endregion
    }
}
