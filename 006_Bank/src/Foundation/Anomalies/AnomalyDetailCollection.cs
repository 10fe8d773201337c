using System.Collections.Generic;
using Enterprise.Serialization;

namespace Foundation.Anomalies {
    /// <summary>
    /// A list of details with roll-up checks over informational, repairable and code values.
    /// </summary>
    [DataRoot("anomalies")]
    public class AnomalyDetailCollection : List<IAnomalyDetail>, IAnomalyDetailCollection {
        public AnomalyDetailCollection() : base() { }

        public AnomalyDetailCollection(int capacity) : base(capacity) { }

        public AnomalyDetailCollection(IEnumerable<IAnomalyDetail> collection) : base(collection) { }

        /// <summary>
        /// An empty list counts as informational, and null entries are ignored. With includeInner,
        /// a non-informational entry is excused only when its inner list exists and is fully
        /// informational.
        /// </summary>
        public virtual bool IsInformational(bool includeInner = false) {
            if (this.Count == 0) {
                return true;
            }
            foreach (var entry in this) {
                if (entry != null && entry.IsInformational != true) {
                    if (includeInner && entry.InnerAnomalies?.IsInformational(false) == true) {
                        continue;
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An empty list is not repairable, the opposite of IsInformational. With includeInner, an
        /// entry is excused only when its inner list exists and is fully repairable; a null inner
        /// list does not excuse it.
        /// </summary>
        public virtual bool IsRepairable(bool includeInner = false) {
            if (this.Count == 0) {
                return false;
            }
            foreach (var entry in this) {
                if (entry != null && entry.IsRepairable != true) {
                    // Inner lists are checked one level deep here, since the recursive call passes
                    // false.
                    if (includeInner && entry.InnerAnomalies?.IsRepairable(false) == true) {
                        continue;
                    }
                    return false;
                }
            }
            return true;
        }

        public virtual bool ContainsCode(string code, bool includeInner = false) {
            if (this.Count == 0) {
                return false;
            }
            // Both sides are trimmed and compared ordinally with case. " conflict" matches
            // "conflict", but "Conflict" does not.
            code = code.Trim();
            foreach (var entry in this) {
                if (entry != null) {
                    if (string.Equals(code, entry.Code?.Trim())) {
                        return true;
                    }
                    if (includeInner) {
                        // This recursion passes true, so codes are found at any nesting depth,
                        // unlike the roll-up checks.
                        var inner = entry.InnerAnomalies?.ContainsCode(code, true);
                        if (inner == true) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #region Copy methods

        /// <summary>
        /// Copies this instance and all children to the provided copy
        /// </summary>
        /// <returns>The newly copied instance and child instances</returns>
        public virtual IAnomalyDetailCollection Copy() {
            // Null entries are copied as null, so positions stay aligned with the source.
            var copy = new AnomalyDetailCollection(this.Count);
            this.CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Copies this instance (and all child instances) into the provided destination collection
        /// </summary>
        /// <param name="destination">The destination to copy to.</param>
        public virtual void CopyTo(ICollection<IAnomalyDetail> destination) {
            foreach (var entry in this) {
                destination.Add(entry?.Copy());
            }
        }

        #endregion Copy methods
        #region Operators

        /// <summary>
        /// Adds a child to the left list, or initializes a new list to the left and adds the child
        /// </summary>
        /// <param name="left">The left list</param>
        /// <param name="right">The right value</param>
        /// <returns>The combined collection</returns>
        public static AnomalyDetailCollection operator +(AnomalyDetailCollection left, IAnomalyDetail right) {
            // A null right returns left unchanged, even when left is null. Otherwise left is
            // created if needed and changed in place, so "a += d" is also seen through every other
            // reference to a.
            if (right == null) {
                return left;
            }
            if (left == null) {
                left = new AnomalyDetailCollection();
            }
            left.Add(right);
            return left;
        }

        #endregion Operators
    }
}
