using Enterprise.Serialization;

using System;
using System.Collections.Generic;

namespace Foundation.Anomalies {
    /// <summary>
    /// Represents the set of known anomaly actors that are able to be interpreted by the client
    /// </summary>
    [DataRoot("actors")]
    public class AnomalyActors : HashSet<string> {
        #region Values

        /// <summary>
        /// Gets the standard value associated to client actors
        /// </summary>
        public static readonly string Client = "client";

        /// <summary>
        /// Gets the standard value associated to service actors
        /// </summary>
        public static readonly string Service = "service";

        #endregion Values

        #region Constructors

        /// <summary>
        /// Constructs an instance overriding the comparator
        /// </summary>
        public AnomalyActors() : base(StringComparer.OrdinalIgnoreCase) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Parses a provided string into a set of actors
        /// </summary>
        public static AnomalyActors Parse(string value) {
            // The comparer ignores case, so "Client" and "client" are one member. A null input
            // gives an empty set, not null.
            var actors = new AnomalyActors();
            if (value == null) {
                return actors;
            }
            // Pieces are trimmed and blank ones dropped. For example, " client, ,SERVICE" yields
            // two actors, matching Client and Service.
            foreach (var entry in value.Split(',')) {
                if (!string.IsNullOrWhiteSpace(entry)) {
                    actors.Add(entry.Trim());
                }
            }
            return actors;
        }
        #endregion Methods
    }
}
